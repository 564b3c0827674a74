using System.IO.Compression;
using WinApp.Common;
using WinApp.Common.Tools;

namespace WinApp.Tests;

/// <summary>The app's cloud calls against stubs/CloudApi, which the ini's ApiBaseUrl points at.</summary>
[Collection("Engine")]
public class CloudTests {
    private readonly HttpUtils http = TestServices.Get<HttpUtils>();
    private readonly string dir = Directory.CreateTempSubdirectory("cloud").FullName;

    [Fact]
    public async Task UpdatePackageIsDownloadedAndUnpacked() {
        var zip = Path.Combine(dir, "app.zip");
        using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create)) {
            using var writer = new StreamWriter(archive.CreateEntry("WinApp.txt").Open());
            writer.Write("version 2");
        }
        await TestCloud.Http.PutAsync("/files/app.zip", new ByteArrayContent(File.ReadAllBytes(zip)));

        await HttpUtils.DownloadAndExtractZip(TestCloud.Url + "/files/app.zip", Path.Combine(dir, "unpacked"));
        Assert.Equal("version 2", File.ReadAllText(Path.Combine(dir, "unpacked", "WinApp.txt")));

        var progress = new List<double>();
        await HttpUtils.DownLoadFile(TestCloud.Url + "/files/app.zip", Path.Combine(dir, "copy.zip"), progress.Add);
        Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(Path.Combine(dir, "copy.zip")));
        Assert.Equal(100, progress[^1]);
    }

    [Fact]
    public async Task IconIsDownloadedIntoTheIconsFolder() {
        await TestCloud.Http.PutAsync("/files/icons/pear.png", new ByteArrayContent(new byte[] { 1, 2, 3 }));
        Directory.CreateDirectory(AppConstants.IconsPath);
        await http.DownloadIcon(TestCloud.Url + "/files/icons/pear.png", "pear.png");
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(AppConstants.IconsPath, "pear.png")));
    }

    [Fact]
    public async Task CallsWithTheClientIdHeaderAreNotSent() {
        // The common headers carry AppType.ClientId, which the vendor's asset library
        // (WinApp.Library.dll) sets. Without it the placeholder is not ASCII and .NET refuses to
        // send the request: each call logs it and returns null, and the cloud gets nothing.
        Assert.Null(await http.GetProduct(1, 10, SkuSourceType.Server, 0));
        Assert.Null(await HttpUtils.GetDownloadUrl());
        Assert.Null(await HttpUtils.GetErpInfo());
        await http.OprateInfoUploadAsync("price changed");
        Assert.Equal(System.Net.HttpStatusCode.NotFound, (await TestCloud.Http.GetAsync("/pos/OpsLog")).StatusCode);
    }

    [Fact]
    public async Task WithTheCloudDownDownloadsFailQuietly() {
        TestCloud.Stop();
        try {
            await http.DownloadIcon(TestCloud.Url + "/files/none.png", "none.png");
            Assert.False(File.Exists(Path.Combine(AppConstants.IconsPath, "none.png")));
            await HttpUtils.DownloadAndExtractZip(TestCloud.Url + "/files/none.zip", Path.Combine(dir, "none"));
            Assert.False(Directory.Exists(Path.Combine(dir, "none")));
        }
        finally {
            TestCloud.Start();
        }
    }
}

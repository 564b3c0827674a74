using System.IO.Compression;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.ViewModels;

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
            using (var writer = new StreamWriter(archive.CreateEntry("WinApp.txt").Open())) writer.Write("version 2");
            using var library = new StreamWriter(archive.CreateEntry("Lib/Model.txt").Open());
            library.Write("model 2");
        }
        await TestCloud.Http.PutAsync("/files/app.zip", new ByteArrayContent(File.ReadAllBytes(zip)));

        await HttpUtils.DownloadAndExtractZip(TestCloud.Url + "/files/app.zip", Path.Combine(dir, "unpacked"));
        Assert.Equal("version 2", File.ReadAllText(Path.Combine(dir, "unpacked", "WinApp.txt")));
        Assert.Equal("model 2", File.ReadAllText(Path.Combine(dir, "unpacked", "Lib", "Model.txt")));

        var progress = new List<double>();
        await HttpUtils.DownLoadFile(TestCloud.Url + "/files/app.zip", Path.Combine(dir, "copy.zip"), progress.Add);
        Assert.Equal(File.ReadAllBytes(zip), File.ReadAllBytes(Path.Combine(dir, "copy.zip")));
        Assert.Equal(100, progress[^1]);
    }

    [Fact]
    public async Task ASilentUpdateIsKeptForTheNextStartOnlyWhenItsMd5Matches() {
        var package = new byte[] { 7, 7, 7 };
        await TestCloud.Http.PutAsync("/files/silent.exe", new ByteArrayContent(package));
        var file = Path.Combine(AppConstants.InstallFolder, "9.0.0_posHD.exe");
        var user = TestServices.Get<UserInfoViewModel>();
        Settings.Instance.UpdateType = UpdateType.PopupUpdate;
        Directory.CreateDirectory(AppConstants.InstallFolder);
        File.WriteAllBytes(Path.Combine(AppConstants.InstallFolder, "8.0.0_posHD.exe"), [1]);

        await user.DownloadFileAsync(TestCloud.Url + "/files/silent.exe", "9.0.0", "not the md5", silent: true);
        Assert.Equal((false, UpdateType.PopupUpdate), (File.Exists(file), Settings.Instance.UpdateType));

        var md5 = Convert.ToHexStringLower(System.Security.Cryptography.MD5.HashData(package));
        await user.DownloadFileAsync(TestCloud.Url + "/files/silent.exe", "9.0.0", md5, silent: true);
        Assert.Equal(package, File.ReadAllBytes(file));
        Assert.Equal([file], Directory.GetFiles(AppConstants.InstallFolder, "*.exe"));
        Assert.Equal(UpdateType.SilentUpdate, Settings.Instance.UpdateType);
        Settings.Instance.UpdateType = UpdateType.None;
        File.Delete(file);
    }

    [Fact]
    public async Task IconIsDownloadedIntoTheIconsFolder() {
        await TestCloud.Http.PutAsync("/files/icons/pear.png", new ByteArrayContent(new byte[] { 1, 2, 3 }));
        Directory.CreateDirectory(AppConstants.IconsPath);
        await http.DownloadIcon(TestCloud.Url + "/files/icons/pear.png", "pear.png");
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(AppConstants.IconsPath, "pear.png")));
    }

    [Fact]
    public async Task CallsWithTheClientIdHeaderReachTheCloud() {
        // The common headers carry the brand library's client id (see TestEnvironment).
        await http.OprateInfoUploadAsync("price changed");
        Assert.Contains("price changed", await TestCloud.Http.GetStringAsync("/pos/OpsLog"));

        await TestCloud.Http.PostAsync("/pos/ErpInfo", new StringContent("""[{"ID":3,"Name":"till","CashList":[]}]"""));
        Assert.Equal((3, "till"), (await HttpUtils.GetErpInfo()).Select(e => (e.ID, e.Name)).Single());

        await TestCloud.Http.PostAsync("/applets/cashier/GetVersion", new StringContent("""{"updateType":1,"resources":[{"url":"/files/app.exe","version":"2.0.0","fileMd5":"m"}]}"""));
        var update = await HttpUtils.GetDownloadUrl();
        Assert.Equal((UpdateType.PopupUpdate, "2.0.0", "m"), (update.UpdateType, update.Resources[0].Version, update.Resources[0].FileMd5));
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

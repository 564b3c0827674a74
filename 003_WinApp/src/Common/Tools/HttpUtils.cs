/*
 * Wraps the app's HTTP traffic. Static helpers each create their own HttpClient for plain GET and
 * POST calls, status probes, file and icon downloads, update packages and exports. Instance
 * methods reach the cloud API through the injected HttpHelper for SKU paging, SKU upload,
 * operation logs and the OSS domain. Both paths share one static header dictionary, built when the
 * type is first initialized; several methods refill its device serial number when it is empty, and
 * every later request sees that change. Most failures are logged and turned into null or a
 * default, but DownLoadFile and SyncSkuFromUrl let exceptions reach the caller.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using JsonSerializer = System.Text.Json.JsonSerializer;
using NewtonsoftJson = Newtonsoft.Json;
using Newtonsoft.Json;
using Serilog;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Web;
using System.Windows;
using System.Windows.Threading;
using WinApp.Class;
using WinApp.Common.Extensions;
using WinApp.Extern.Transfer;
using WinApp.Models;
using WinApp.Models.Cloud;
using WinApp.Models.Http;
using WinApp.Service;
using WinApp.WebService.Domain;
using WinApp.WebService.Controller;
using WinApp.Common.Tools;

namespace WinApp.Common.Tools;
/// <summary>
/// Http工具集合:1.云端Http访问接口；2.本地http
/// </summary>
[Export]
public class HttpUtils
{
    /// <summary>
    /// 通用请求头
    /// </summary>
    static readonly Dictionary<string, string> _commonHeaders = new()
    {
        { StringTable.StringLookup.Decode(45600), StringTable.StringLookup.Decode(45610) },
        { XR.DeviceSN, Device.Instance.DeviceSN },
        { XR.Timestamp, $"{DateTimeOffset.UtcNow.ToUnixTimeSeconds()}" },
        { XR.displayDeviceType, $"{10402}" },
        { XR.appVersion, ApplicationInformation.Instance.Version?? "" },
        { XR.app, AppType.ClientId ?? "" },
        { XR.appClientId, AppType.ClientSecret ?? "" },
    };
    /// <summary>
    /// 云端http访问接口
    /// </summary>
    private readonly HttpHelper _helper;
    public HttpUtils(HttpHelper httpHelper)
    {
        // Only the instance methods that call the cloud API use this helper; the static methods
        // build their own HttpClient on each call.
        _helper = httpHelper;
    }
    /// <summary>
    /// GET方法
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static async Task<byte[]?> HttpGet(string url, int timeout = 5)
    {
        try
        {
            // Timeout is in seconds. GetByteArrayAsync throws on a non-success status, so an error
            // status, a timeout or a network failure all end in the catch below and return null.
            HttpClient client = new HttpClient()
            {
                Timeout = TimeSpan.FromSeconds(timeout)
            };
            return await client.GetByteArrayAsync(url);
        }
        catch (Exception ex)
        {
            Log.Error("方法HttpGet: " + ex.Message);
            return null;
        }
    }
    /// <summary>
    /// 获取服务器返回值
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static async Task<HttpStatusCode> HttpGetSateus(string url, double timeout = 1)
    {
        // The outer catch only covers setup, such as an invalid timeout value; request failures
        // are handled by the inner try.
        try
        {
            using HttpClient client = new HttpClient();
            client.Timeout = TimeSpan.FromSeconds(timeout);
            try
            {
                using HttpResponseMessage response = await client.GetAsync(url);
                // GetAsync does not throw on error statuses, so a 500 or 403 is returned as
                // received; only failures to get any response fall through to NotFound.
                return response.StatusCode;
            }
            catch (HttpRequestException ex)
            {
                Console.WriteLine("GetServerStatus方法HttpRequestException: " + ex.Message);
            }
            catch (Exception ex)
            {
                // A timeout shows up here as a cancellation exception rather than an
                // HttpRequestException, so it also ends as NotFound.
                Console.WriteLine("GetServerStatus方法Exception: " + ex.Message);
            }
            return HttpStatusCode.NotFound; // 默认为NotFound状态
        }
        catch (Exception ex)
        {
            Log.Error("方法HttpGetSateus: " + ex.Message);
            return HttpStatusCode.NotFound;
        }
    }
    static void ConfigCommonHeaders(HttpClient client)
    {
        // _commonHeaders is static, so a serial number refilled here is kept for every later
        // request, static or instance.
        var kvp = _commonHeaders.FirstOrDefault(x => x.Key == XR.DeviceSN);
        // If the serial number was empty when the static dictionary was built, it is read again
        // from Device.Instance on each call until a non-empty value is stored.
        if (string.IsNullOrEmpty(kvp.Value))
        {
            _commonHeaders[XR.DeviceSN] = Device.Instance.DeviceSN;
        }
        // Every common header is added to this client's default headers, so each request it sends
        // carries them.
        foreach (var header in _commonHeaders)
        {
            client.DefaultRequestHeaders.Add(header.Key, header.Value);
        }
    }
    /// <summary>
    /// GET方法
    /// </summary>
    /// <param name="url"></param>
    /// <param name="headers"></param>
    /// <param name="queryParams"></param>
    /// <returns></returns>
    public static async Task<string?> HttpGet(string url, Dictionary<string, string>? headers, Dictionary<string, string>? queryParams = null, int timeout = 10)
    {
        try
        {
            // The default timeout here is 10 seconds, twice the byte-array overload's default.
            HttpClient client = new HttpClient()
            {
                Timeout = TimeSpan.FromSeconds(timeout)
            };

            if (headers is { Count: >0 })
            {
                // The common headers are merged with the caller's; on a repeated key (the instance
                // calls pass the common headers themselves) the caller's value is sent.
                foreach (var header in _commonHeaders.Concat(headers).GroupBy(kvp => kvp.Key).ToDictionary(g => g.Key, g => g.Last().Value))
                {
                    client.DefaultRequestHeaders.Add(header.Key, header.Value);
                }
            }
            else
            {
                // With no caller headers, or an empty dictionary, only the common headers are
                // sent.
                ConfigCommonHeaders(client);
            }

            if (queryParams is { Count: > 0 })
            {

                // Query parameters are merged into any query already in the URL. For example,
                // "…/p?a=1" with {a:2, b:3} becomes a query of a=2&b=3, because existing keys are
                // overwritten.
                var uriBuilder = new UriBuilder(url);

                var queryString = HttpUtility.ParseQueryString(uriBuilder.Query);
                foreach (var param in queryParams)
                {
                    queryString[param.Key] = param.Value;
                }
                // The NameValueCollection from ParseQueryString URL-encodes the keys and values
                // when it is turned into a string.
                uriBuilder.Query = queryString.ToString();
                url = uriBuilder.ToString();
            }

            // GetStringAsync throws on a non-success status, so callers get null rather than an
            // error body.
            return await client.GetStringAsync(url);
        }
        catch (Exception ex)
        {
            Log.Error("方法HttpGet: " + ex.Message);
            return null;
        }
    }
    /// <summary>
    /// POST方法
    /// </summary>
    /// <param name="url"></param>
    /// <param name="headers"></param>
    /// <param name="body"></param>
    /// <returns></returns>
    public static async Task<string?> HttpPost(string url, Dictionary<string, string>? headers, string body)
    {
        try
        {
            // No timeout is set, so the HttpClient default applies.
            var client = new HttpClient();
            if (headers is { Count: > 0 })
            {
                // Same merge as in HttpGet.
                foreach (var header in _commonHeaders.Concat(headers).GroupBy(kvp => kvp.Key).ToDictionary(g => g.Key, g => g.Last().Value))
                {
                    client.DefaultRequestHeaders.Add(header.Key, header.Value);
                }
            }
            else
            {
                ConfigCommonHeaders(client);
            }
            // The body is sent as given, with the content type forced to application/json; the
            // caller must supply JSON text.
            var content = new StringContent(body);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            var response = await client.PostAsync(url, content);
            // There is no status check, so the body of an error response is returned like a
            // success body; callers must inspect its content.
            return await response.Content.ReadAsStringAsync();
        }
        catch (Exception exception)
        {
            Log.Error("方法HttpPost: " + exception.Message);
            return null;
        }
    }
    /// <summary>
    /// 下载文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="path"></param>
    /// <param name="percent"></param>
    /// <returns></returns>
    public static async Task DownLoadFile(string url, string path, Action<double>? percent = null)
    {
        // The elapsed time and URL are logged in finally, so each download writes one log line
        // whether it succeeds or fails.
        var timer = Stopwatch.StartNew();
        var content = "DownLoadFile: " + url;
        try
        {
            var client = new HttpClient();
            // ResponseHeadersRead returns once the headers arrive, letting the body be streamed to
            // disk in chunks instead of buffered in memory.
            using var response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            var httpContent = response.Content;
            if (httpContent == null)
                return;
            // ContentLength can be null, for example with chunked transfer; progress is then never
            // reported.
            var contentLength = httpContent.Headers.ContentLength;
            const int bufferSize = 8192;
            using var contentStream = await httpContent.ReadAsStreamAsync().ConfigureAwait(false);
            var buffer = new byte[bufferSize];
            var bytesRead = 0;
            // FileMode.Create truncates an existing file at the path.
            using var fileStream = new FileStream(path, FileMode.Create);
            var progress = 0;
            var total = (ulong)(contentLength ?? 0);

            while ((bytesRead = await contentStream.ReadAsync(buffer.AsMemory(0, bufferSize)).ConfigureAwait(false)) > 0)
            {
                await fileStream.WriteAsync(buffer.AsMemory(0, bytesRead));
                progress += bytesRead;
                // Example: with Content-Length 20000 and 8192 bytes read so far, percent receives
                // Math.Round(819200/20000) = 41.
                if (total > 0)
                    percent?.Invoke(Math.Round(progress * 100d / total));
            }
        }
        catch (Exception ex)
        {
            content += $" {ex.GetBaseException().Message}";
            // The exception is rethrown after its base message is added to the log line, so
            // callers see the failure.
            throw;
        }
        finally
        {
            content += $" {timer.ElapsedMilliseconds}";
            Log.Error(content);
        }
    }
    /// <summary>
    /// 下载商品图标
    /// </summary>
    internal async Task DownloadIcon(string url, string fileName)
    {
        try
        {
            // An empty file name means there is no icon to fetch, so the method returns quietly.
            if (string.IsNullOrEmpty(fileName))
                return;
            var iconPath = Path.Combine(AppConstants.IconsPath, fileName);
            // An icon already on disk is never downloaded again, even if the URL now points to a
            // different image.
            if (File.Exists(iconPath))
                return;
            var client = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            var response = await client.SendAsync(request);
            response.EnsureSuccessStatusCode();
            var bytes = await response.Content.ReadAsByteArrayAsync();
            // The file is written only after the whole body is read, so a failed request leaves no
            // file behind.
            File.WriteAllBytes(iconPath, bytes);
        }
        catch (Exception e)
        {
            Log.Error("方法DownloadIcon: " + e.Message + Environment.NewLine + url);
        }
    }
    /// <summary>
    /// 方法POST:上传敏感操作日志
    /// </summary>
    public async Task OprateInfoUploadAsync(string info)
    {
        try
        {
            // The URL is built from the current ApiBaseUrl on each call, so a change to Settings
            // takes effect on the next upload.
            string url = Settings.Instance.ApiBaseUrl + $"/pos/OpsLog";
            var newHttpHeader = _commonHeaders.FirstOrDefault(x => x.Key == XR.DeviceSN);
            if (string.IsNullOrEmpty(newHttpHeader.Value))
            {
                _commonHeaders[XR.DeviceSN] = Device.Instance.DeviceSN;

            }
            // The body is a JSON object with Info, Type and Level fields; Type and Level are
            // always 1 here.
            var body = JsonConvert.SerializeObject(new { Info = info, Type = 1, Level = 1 });
            // The server's reply is ignored; any exception is logged below and not rethrown.
            await _helper.HttpPostAsync(url, _commonHeaders, null, body, 30);
        }
        catch (Exception e)
        {
            Log.Error($"{e}");
        }
    }
    /// <summary>
    /// 方法POST:上传缓存在本地的sku数据
    /// </summary>
    public async Task UploadAllSku(List<SkuModel> skus)
    {
        try
        {
            if (skus is { Count: > 0 })
            {
                // Example: 6000 SKUs give Math.Ceiling(6000/2500.0) = 3 pages, covering items
                // 0–2499, 2500–4999 and 5000–5999.
                int pageSize = 2500;
                int page = (int)Math.Ceiling(skus.Count / (double)pageSize);
                for (int i = 0; i < page; i++)
                {
                    // UploadSku catches its own errors and returns null, so a failed page does not
                    // stop the later pages.
                    var request = await UploadSku(skus, pageSize, i);
                    if (request is { Code: 200 })
                    {
                        Log.Information("");
                    }
                }
            }

        }
        catch (Exception e)
        {
            Log.Error($"{e}");
        }
    }
    private async Task<UpdateInfo?> UploadSku(IEnumerable<SkuModel> skuModels, int pageSize, int pageNum)
    {
        try
        {
            // Each page is a separate POST to the same endpoint; the server gets no page number,
            // only the slice of records.
            string url = Settings.Instance.ApiBaseUrl + $"/pos/Upload";
            var skuItem = _commonHeaders.FirstOrDefault(x => x.Key == XR.DeviceSN);
            if (string.IsNullOrEmpty(skuItem.Value))
            {
                _commonHeaders[XR.DeviceSN] = Device.Instance.DeviceSN;

            }
            // Each SkuModel is mapped to a RecordsItem; Locked, OriginMemberPrice and Collected
            // are always sent as 0.
            var body = JsonConvert.SerializeObject(skuModels.Select(x => new RecordsItem()
            {
                SkuCode = x.SkuCode,
                SkuName = x.SkuName,
                ImageUrl = x.IconUrl,
                Price = x.Price,
                Shelved = (int)x.Status,
                Locked = 0,
                PriceUnit = x.PriceUnit,
                Tare = ViewModelLocator.PosWindowViewModel.PeelWeight,
                Barcode = x.SkuItemNo,
                Pinyin = x.Pinyin,
                Deleted = x.IsDeleted,
                SourceType = x.SourceType,
                MainVersion = x.MainVersion,
                PriceVersion = x.PriceVersion,
                IconVersion = x.IconVersion,
                UnitName = x.UnitName,
                OriginMemberPrice = 0,
                Collected = 0,
                DemoFlag = x.DemoFlag
            }).Skip(pageNum * pageSize).Take(pageSize).ToList());

            // A null reply is returned as null here; a reply that is not valid JSON throws during
            // deserialization and also becomes null through the catch.
            var result = await _helper.HttpPostAsync(url, _commonHeaders, null, body, 30);
            if (result == null)
                return null;
            return JsonConvert.DeserializeObject<UpdateInfo>(result);
        }
        catch (Exception e)
        {
            Log.Error($"{e}");
            return null;
        }
    }
    /// <summary>
    /// 方法GET:获取服务端Sku信息
    /// </summary>
    public async Task<WinApp.Models.Http.Data?> GetServerSku(SkuSourceType skuSourceType)
    {
        try
        {
            // Same page size as the upload path; page 1 is fetched first because its reply holds
            // the total count used to work out the rest.
            const int pageSize = 2500;
            var cloudMaxTime = Settings.Instance.SkuModelVersion;
            var response = await GetProduct(1, pageSize, skuSourceType, cloudMaxTime);
            if (response == null || response.Data == null || response.Data.Records == null)
                return null;

            var records = response.Data.Records;
            var total = response.TotalCount;
            // Example: a total of 6000 gives 3 pages, so the loop fetches pages 2 and 3 and
            // appends their records to page 1's list.
            int page = (int)Math.Ceiling(total / (double)pageSize);
            for (int i = 2; i <= page; i++)
            {
                var response2 = await GetProduct(i, pageSize, skuSourceType, cloudMaxTime);
                // A page that fails or comes back empty is skipped without error, so the merged
                // list can be short while the version still moves forward.
                if (!(response2 == null || response2.Data == null || response2.Data.Records == null))
                {
                    records.AddRange(response2.Data.Records);
                }
            }
            // The stored version comes from page 1's LastTime and is saved before the caller has
            // processed the records.
            Settings.Instance.SkuModelVersion = response.Data.LastTime;
            // records is the same list as response.Data.Records, extended in place by AddRange, so
            // this assignment keeps the same object.
            response.Data.Records = records;
            return response.Data!;
        }
        catch (Exception e)
        {
            Log.Error($"GetCloudSku {e}");
            return null;
        }
    }
    /// <summary>
    /// 方法GET:获取OSS域名
    /// </summary>
    public async Task GetDomain()
    {
        try
        {
            // Page 0 with size 0 asks for no products; the call is used only to read Domain from
            // the reply.
            var data = await HttpCloudProducts(0, 0, SkuSourceType.StartUp, Settings.Instance.SkuModelVersion);
            if (data != null && data.Data != null && data.Code == 200)
            {
                // The domain is stored in shared app state only when the reply reports code 200;
                // otherwise the previous value stays.
                AppVariables.OssDomain = data.Data.Domain;
            }
        }
        catch (Exception e)
        {
            Log.Error($"{e}");
        }
    }
    /// <summary>
    /// 方法GET:获取cloudSku 本质Skuitemmodel
    /// </summary>
    public async Task<Records?> GetProduct(int pageNum, int pageSize, SkuSourceType skuSourceType, long cloudMaxTime)
    {
        try
        {
            // Any reply whose code is not 200 is treated like a failed call and yields null.
            var data = await HttpCloudProducts(pageNum, pageSize, skuSourceType, cloudMaxTime);
            if (data != null && data.Data != null && data.Code == 200)
            {
                // The server's Total is carried beside the data so GetServerSku can compute the
                // page count.
                Records record = new(data.Data, data.Data.Total);
                return record;
            }
            return null;
        }
        catch (Exception e)
        {
            Log.Error($"GetCloudProduct {e}");
            return null;
        }
    }
    private async Task<HttpCloudProducts?> HttpCloudProducts(int pageNum, int pageSize, SkuSourceType skuSource, long cloudMaxTime)
    {
        try
        {
            // All paging and sync options go in the query string, while the common headers go with
            // the request.
            string url = Settings.Instance.ApiBaseUrl + $"/plat-service/product/code";
            var dic = new Dictionary<string, string>
            {
                { XR.PageNum,$"{pageNum}" },
                { XR.PageSize,$"{pageSize}" },
                { XR.skuSource,$"{(int)skuSource}" },
                { XR.requireTime,$"{cloudMaxTime}" },
                { XR.syncEnable, $"{Convert.ToInt32(Settings.Instance.SyncEnable)}" },
            };
            //添加主键
            var skuItem = _commonHeaders.FirstOrDefault(x => x.Key == XR.DeviceSN);
            if (string.IsNullOrEmpty(skuItem.Value))
            {
                _commonHeaders[XR.DeviceSN] = Device.Instance.DeviceSN;
            }

            var response = await _helper.HttpGetAsync(url, _commonHeaders, dic, 30);

            // A null response makes JsonConvert throw; the catch turns that into null.
            return JsonConvert.DeserializeObject<HttpCloudProducts>(response);
        }
        catch (Exception e)
        {
            Log.Error($"{e.Message}");
            return null;
        }

    }
    /// <summary>
    /// 方法GET:获取文件下载地址
    /// </summary>
    public static async Task<WinApp.Models.Cloud.Data?> GetDownloadUrl()
    {
        try
        {
            string url = Settings.Instance.ApiBaseUrl + $"/applets/cashier/GetVersion";
            // With null headers, HttpGet sends only the common headers and uses its 10-second
            // default timeout.
            var response = await HttpGet(url, null);

            // If HttpGet failed and returned null, DeserializeObject throws and the catch below
            // returns null.
            var cloudInfo = JsonConvert.DeserializeObject<UpdateInfo>(response);

            if (cloudInfo != null && cloudInfo.Code == 200)
            {
                return cloudInfo.Data;
            }
            return null;
        }
        catch (Exception ex)
        {
            Log.Error($"{ex}");
            return null;
        }
    }
    /// <summary>
    /// 下载更新包并解压
    /// </summary>
    public static async Task DownloadAndExtractZip(string zipUrl, string targetDirectory)
    {
        try
        {
            // Builds the list of SKU icon names that already exist in the icons folder; cached
            // SKUs whose icon is missing on disk are left out.
            var skuIconNames = new List<string>();
            foreach (var sku in SkuService.SkuCache.Values)
            {
                if (!string.IsNullOrEmpty(sku.IconName) && File.Exists(Path.Combine(AppConstants.IconsPath, sku.IconName)))
                {
                    skuIconNames.Add(sku.IconName);
                }
            }

            var directoryText = Newtonsoft.Json.JsonConvert.SerializeObject(skuIconNames);

            // The timeout is 600 seconds, since the whole package is downloaded within this single
            // request.
            using var httpClient = new HttpClient()
            {
                Timeout = TimeSpan.FromSeconds(600),
            };
            // 创建自定义请求对象
            var request = new HttpRequestMessage(HttpMethod.Get, zipUrl)
            {
                Content = new StringContent(directoryText, Encoding.UTF8, "application/json")  // 设置请求体内容
            };

            // 发送请求并获取响应
            using var response = await httpClient.SendAsync(request).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();

            var filestream = response.Content;
            // Only an explicit Content-Length of 0 stops here; an unknown length still goes on to
            // download.
            if (filestream == null || filestream.Headers.ContentLength == 0)
                return;

            using var contentStream = await filestream.ReadAsStreamAsync().ConfigureAwait(false);
            // The package is copied to a temporary file first, because ZipArchive needs a seekable
            // stream to read the central directory.
            using var tempFile = new TemporaryFile();
            var numBytesRead = 0;
            const int bufferSize = 8192;
            var buffer = new Byte[bufferSize];
            while ((numBytesRead = await contentStream.ReadAsync(buffer.AsMemory(0, bufferSize)).ConfigureAwait(false)) > 0)
            {
                await tempFile.Stream.WriteAsync(buffer.AsMemory(0, numBytesRead));
            }
            // The stream must be rewound after writing, or ZipArchive would start reading at the
            // end of the file.
            tempFile.Stream.Position = 0;
            // 解压下载的文件到目标目录
            using (ZipArchive archive = new ZipArchive(tempFile.Stream, ZipArchiveMode.Read))
            {
                targetDirectory.CreateDirectory();
                // An empty target directory resolves to the current working directory.
                var basePath = Path.GetFullPath(string.IsNullOrEmpty(targetDirectory) ? "." : targetDirectory);
                // The trailing separator keeps a sibling like "C:\app2" from matching a base of
                // "C:\app" in the prefix test.
                var basePrefix = Path.EndsInDirectorySeparator(basePath) ? basePath : basePath + Path.DirectorySeparatorChar;
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string destinationPath = Path.GetFullPath(Path.Combine(basePath, entry.FullName));
                    // Entries whose resolved path, for example via "../", falls outside the base
                    // directory are logged and skipped instead of extracted.
                    if (!destinationPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase))
                    {
                        Log.Warning($"DownloadAndExtractZip skipped entry outside target directory: {entry.FullName}");
                        continue;
                    }
                    // An entry with an empty Name is a directory entry (its FullName ends in a
                    // slash), so only the folder is created.
                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        Directory.CreateDirectory(destinationPath);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(destinationPath)!);
                    // Existing files are overwritten. Any error is only logged, so a partly
                    // extracted package can be left behind without the caller knowing.
                    entry.ExtractToFile(destinationPath, true);
                }
            }
        }
        catch (Exception e)
        {
            Log.Error($"{e}");
        }


    }
    /// <summary>
    /// 从地址获取商品并同步到本地
    /// </summary>
    internal static async Task SyncSkuFromUrl(string url, bool flag)
    {
        // There is no try block here: a failed HttpGet returns null, and DeserializeObject then
        // throws to the caller. The flag parameter is not read.
        var result = await HttpGet(url, null, null, 15);
        var skus = JsonConvert.DeserializeObject<WinApp.WebService.Domain.Result<List<SkuModel>>>(result).Data;
        // The downloaded SKUs are handed to TransferDatabase from the DI container, marked as
        // coming from the local network.
        await Ioc.Default.GetRequiredService<TransferDatabase>().SyncData(skus, AppDataSourceType.LocalNet);
    }
    /// <summary>
    /// 获取ERP信息
    /// </summary>
    /// <returns></returns>
    public static async Task<List<ErpInfo>?> GetErpInfo()
    {
        try
        {
            string url = Settings.Instance.ApiBaseUrl + $"/pos/ErpInfo";
            // Uses the common headers only, with HttpGet's 10-second default timeout.
            var result = await HttpGet(url, null);
            var root = JsonConvert.DeserializeObject<ErpInfoRoot>(result);
            // Any code other than 200, or a body that does not parse, yields null.
            if (root != null && root.Code == 200)
            {
                return root.Data;
            }
            return null;
        }
        catch (Exception e)
        {
            Log.Error($"{e}");
            return null;
        }
    }

    /// <summary>
    /// 下载导出文件
    /// </summary>
    /// <param name="url"></param>
    /// <param name="outputPath"></param>
    /// <param name="options"></param>
    /// <param name="timeout"></param>
    /// <returns></returns>
    internal static async Task DownloadExport(string url, string outputPath, ExportOptionsStruct options, int timeout)
    {
        // 使用 HttpClient 发送请求并下载文件
        using (HttpClient client = new HttpClient())
        {
            // Timeout is in seconds and is supplied by the caller.
            client.Timeout = TimeSpan.FromSeconds(timeout);  // 设置请求超时时间

            try
            {
                // 创建自定义请求对象
                var request = new HttpRequestMessage
                {
                    Method = HttpMethod.Get,
                    RequestUri = new Uri(url),
                    Content = new StringContent(JsonConvert.SerializeObject(options), Encoding.UTF8, "application/json")  // 设置请求体内容
                };

                // 发送请求并获取响应
                HttpResponseMessage response = await client.SendAsync(request);
                // An error status throws here and is only logged, so the caller gets no sign that
                // the export failed.
                response.EnsureSuccessStatusCode();  // 确保响应指示成功

                // 获取响应流
                using (Stream responseStream = await response.Content.ReadAsStreamAsync())
                {
                    // 创建文件流并将响应流内容写入文件
                    using (FileStream fileStream = new FileStream(outputPath, FileMode.Create, FileAccess.Write))
                    {
                        // The output file is created or truncated first; if copying fails midway,
                        // the partial file stays on disk.
                        await responseStream.CopyToAsync(fileStream);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Error downloading file: " + ex.Message);
            }
        }
    }
}

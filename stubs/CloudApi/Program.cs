// Stand-in for the vendor cloud API (not reachable here): a small HTTP service on 127.0.0.1 that
// keeps what is posted and answers from it, on the routes the app calls (HttpUtils, SkuIconSync's
// storage, the update download). Start: dotnet run --project stubs/CloudApi -- --port 16900, and
// set the ini value ApiBaseUrl to http://127.0.0.1:16900.
// - POST /pos/Upload keeps the SKUs by code (a device's upload); GET /plat-service/product/code
//   pages through them in code order, those with MainVersion above requireTime, as an
//   incremental sync, with Domain = <this server>/files.
// - POST /pos/OpsLog keeps the log lines.
// - POST /applets/cashier/GetVersion and /pos/ErpInfo publish the data that GET then answers.
// - GET on a POST route lists what was posted there (for a look from outside).
// - PUT of any other path stores the bytes (object storage: the OSS and Qiniu stand-ins upload
//   there, or a file is published for download); GET of that path returns them.
using System.Collections.Concurrent;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

public static class CloudApi
{
    private static readonly ConcurrentDictionary<string, JsonObject> Products = new();
    private static readonly ConcurrentDictionary<string, List<JsonNode>> Posted = new();
    private static readonly ConcurrentDictionary<string, JsonNode> Published = new();
    private static readonly ConcurrentDictionary<string, byte[]> Files = new();

    public static async Task Main(string[] args)
    {
        var index = Array.IndexOf(args, "--port");
        var port = index >= 0 ? int.Parse(args[index + 1]) : 16900;
        Start(port);
        Console.WriteLine($"CloudApi on http://127.0.0.1:{port}");
        await Task.Delay(Timeout.Infinite);
    }

    public static HttpListener Start(int port)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        listener.Start();
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                _ = Task.Run(() => Handle(context, port));
            }
        });
        return listener;
    }

    private static async Task Handle(HttpListenerContext context, int port)
    {
        var request = context.Request;
        var response = context.Response;
        try
        {
            // A base URL given with a trailing slash doubles the first one.
            var path = request.Url!.AbsolutePath.Replace("//", "/");
            using var body = new MemoryStream();
            await request.InputStream.CopyToAsync(body);
            JsonNode answer = null;
            switch (request.HttpMethod, path)
            {
                case ("POST", "/pos/Upload"):
                    foreach (var item in JsonNode.Parse(body.ToArray())!.AsArray())
                    {
                        Products[(string)item!["SkuCode"]!] = item.DeepClone().AsObject();
                    }
                    Keep(path, JsonNode.Parse(body.ToArray()));
                    answer = Reply(null);
                    break;
                case ("POST", "/pos/OpsLog"):
                    Keep(path, JsonNode.Parse(body.ToArray()));
                    answer = Reply(null);
                    break;
                case ("POST", "/applets/cashier/GetVersion"):
                case ("POST", "/pos/ErpInfo"):
                    Published[path] = JsonNode.Parse(body.ToArray());
                    answer = Reply(null);
                    break;
                case ("GET", "/applets/cashier/GetVersion"):
                case ("GET", "/pos/ErpInfo"):
                    answer = Published.TryGetValue(path, out var published) ? Reply(published.DeepClone()) : Reply(null, 404, "nothing published");
                    break;
                case ("GET", "/plat-service/product/code"):
                    answer = ProductPage(request.QueryString, port);
                    break;
                case ("GET", _) when Posted.TryGetValue(path, out var kept):
                    lock (kept) answer = new JsonArray(kept.Select(k => k.DeepClone()).ToArray());
                    break;
                case ("PUT", _):
                    Files[path] = body.ToArray();
                    break;
                case ("GET", _) when Files.TryGetValue(path, out var file):
                    response.ContentType = "application/octet-stream";
                    response.ContentLength64 = file.Length;
                    await response.OutputStream.WriteAsync(file);
                    return;
                default:
                    response.StatusCode = (int)HttpStatusCode.NotFound;
                    return;
            }
            if (answer != null)
            {
                var bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
                response.ContentType = "application/json";
                await response.OutputStream.WriteAsync(bytes);
            }
        }
        catch (Exception ex)
        {
            response.StatusCode = (int)HttpStatusCode.BadRequest;
            await response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(ex.Message));
        }
        finally
        {
            response.Close();
        }
    }

    private static void Keep(string path, JsonNode item)
    {
        var kept = Posted.GetOrAdd(path, _ => new List<JsonNode>());
        lock (kept) kept.Add(item);
    }

    private static JsonObject Reply(JsonNode data, int code = 200, string msg = "") =>
        new() { ["code"] = code, ["msg"] = msg, ["data"] = data };

    private static JsonObject ProductPage(System.Collections.Specialized.NameValueCollection query, int port)
    {
        var since = long.TryParse(query["requireTime"], out var time) ? time : 0;
        var pageNum = int.TryParse(query["pageNum"], out var num) ? num : 1;
        var pageSize = int.TryParse(query["pageSize"], out var size) ? size : 0;
        var newer = Products.Values.Where(p => (long?)p["MainVersion"] > since).OrderBy(p => (string)p["SkuCode"], StringComparer.Ordinal).ToList();
        var page = newer.Skip(Math.Max(0, pageNum - 1) * pageSize).Take(pageSize).Select(p => (JsonNode)p.DeepClone());
        var data = new JsonObject
        {
            ["Records"] = new JsonArray(page.ToArray()),
            ["Total"] = newer.Count,
            ["PageNum"] = pageNum,
            ["PageSize"] = pageSize.ToString(),
            ["Domain"] = $"http://127.0.0.1:{port}/files",
            ["SyncType"] = 1,
            ["LastTime"] = newer.Count == 0 ? since : newer.Max(p => (long)p["MainVersion"]),
        };
        return Reply(data);
    }
}

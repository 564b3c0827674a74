namespace WinApp.Common.Tools;

/// <summary>
/// 云端 http 访问：请求由 HttpUtils 的 HttpGet/HttpPost 发出
/// </summary>
[Export]
public class HttpHelper
{
    public Task<string?> HttpGetAsync(string url, Dictionary<string, string>? headers, Dictionary<string, string>? queryParams, int timeout)
        => HttpUtils.HttpGet(url, headers, queryParams, timeout);

    public Task<string?> HttpPostAsync(string url, Dictionary<string, string>? headers, Dictionary<string, string>? queryParams, string body, int timeout)
        => HttpUtils.HttpPost(url, headers, body);
}

/*
 * Web API endpoints that write a posted request body to the Serilog log, /info at information
 * level and /error at error level, each replying with an empty-string success result.
 */
using EmbedIO;
using EmbedIO.Routing;
using EmbedIO.WebApi;
using Serilog;
using WinApp.WebService.Domain;

namespace WinApp.WebService.Controller;

public class LogController : WebApiController
{
    /// <summary>
    ///     小票日志
    /// </summary>
    [Route(HttpVerbs.Post, "/info")]
    public async Task<Result<string>> Info()
    {
        // Body is read as raw text, not parsed.
        var body = await HttpContext.GetRequestBodyAsStringAsync();
        Log.Information("小票日志:" + body);
        return Result<string>.Success(string.Empty);
    }

    /// <summary>
    ///     错误日志小票
    /// </summary>
    [Route(HttpVerbs.Post, "/error")]
    public async Task<Result<string>> Error()
    {
        var body = await HttpContext.GetRequestBodyAsStringAsync();
        Log.Error("错误日志小票:" + body);
        return Result<string>.Success(string.Empty);
    }
}

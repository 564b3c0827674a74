/*
 * Builds, but does not start, an EmbedIO server on the given URL prefix. It first makes sure an
 * upload folder and a web folder exist. It then registers the API controller under /api/v1 and
 * /api, a log controller, two static folders and a catch-all error reply. Any failure is logged
 * and null is returned, so callers must check the result before running it.
 */
using EmbedIO.Actions;
using EmbedIO.WebApi;
using EmbedIO;
using Serilog;
using System;
using System.Linq;
using EmbedIO.Files;
using System.IO;
using WinApp.Common;
using WinApp.WebService.Domain;
using WinApp.WebService.Controller;

namespace WinApp.WebService
{
    public class Web
    {

        public static WebServer? CreateWebServer(string url)
        {
            try
            {
                var uploadPath = AppConstants.IconsPath + "/upfile";
                if (!Directory.Exists(uploadPath))
                {
                    Directory.CreateDirectory(uploadPath);
                }
                var workPath = AppConstants.WorkPath + "/web";
                if (!Directory.Exists(workPath))
                {
                    Directory.CreateDirectory(workPath);
                }
                var server = new WebServer(o => o.WithUrlPrefix(url).WithMode(HttpListenerMode.EmbedIO))
                    .WithLocalSessionManager()
                    .WithCors("*", "*", "*")
                    .WithModule(new WebApiModule("/api/v1", ResponseSerializer.Json).WithController<ApiController>())
                    // Sqlite1 calls the same controller under /api (/api/database/temp/..., /api/database/sync).
                    .WithModule(new WebApiModule("/api", ResponseSerializer.Json).WithController<ApiController>())
                    .WithModule(new WebApiModule("/log", ResponseSerializer.Json).WithController<LogController>())
                    .WithStaticFolder("/upfile", uploadPath, false)
                    .WithStaticFolder("/pk", workPath, true)
                    .WithModule(new ActionModule("/", HttpVerbs.Any, ctx => ctx.SendDataAsync(new BaseResponse<Object>() { code = 500, msg = "接口不存在" })));
                // Logs each state transition, such as listening or stopped.
                server.StateChanged += (s, e) => Log.Information($"WebServer New State - {e.NewState}");
                return server;
            }
            catch (Exception ex)
            {
                Log.Error("web服务发生异常：" + ex.Message);
            }
            return null;
        }
    }
}

/*
 * Exposes the desktop app's local state and actions over HTTP through EmbedIO routes: database
 * settings can be read, tested, saved and synced, the SKU cache and its icon files can be
 * downloaded, and posted notifications, sync times and temporary check results are passed on to
 * in-process services. Each route reads its JSON body with GetRequestDataAsync, delegates to a
 * static service, Settings.Instance or a service resolved from Ioc.Default, and wraps the outcome
 * in Result<T>. Most handlers catch exceptions and turn them into an error Result or a log line
 * instead of letting them escape. The /learndata, /appdata and /icons routes return Task and write
 * bytes straight to the response stream instead of returning an object.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using EmbedIO;
using EmbedIO.Routing;
using EmbedIO.WebApi;
using Newtonsoft.Json.Linq;
using Notifications;
using Serilog;
using SqlSugar;
using Swan;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using NORVANOR.SDK;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Extensions;
using WinApp.Common.Tools;
using WinApp.Extern.Transfer;
using WinApp.Extern.Transfer.Domain;
using WinApp.Extern.Transfer.Enums;
using WinApp.Helpers;
using WinApp.Models;
using WinApp.Models.Http;
using WinApp.Service;
using WinApp.WebService.Domain;
using WinApp.WebService.Service;

namespace WinApp.WebService.Controller
{
    /// <summary>
    /// Holds no instance fields; every handler reaches shared state through static services,
    /// Settings.Instance, AppVariables or Ioc.Default.
    /// </summary>
    public class ApiController : WebApiController
    {
        /// <summary>
        /// 数据库连接信息描述
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Get, "/database/description")]
        public Result<DatabaseDescription> GetDatabseDescription()
        {
            // There is no try/catch here, so an exception from DatabaseService propagates out of
            // the handler instead of becoming an error Result.
            return Result<DatabaseDescription>.Success(DatabaseService.GetDatabaseDescription());
        }


        /// <summary>
        /// 获取数据库设置
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Get, "/database/setting")]
        public Result<DatabaseSetting> GetDatabseSetting()
        {
            // Reads the stored setting through the static DatabaseService; the POST route on the
            // same path saves it instead.
            return Result<DatabaseSetting>.Success(DatabaseService.GetDatabaseSetting());
        }

        /// <summary>
        /// 检查数据库是否可连接
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Post, "/database/check")]
        public async Task<Result<string>> DatabaseCheck()
        {
            try
            {
                // The body is deserialized as a full DatabaseSetting, but only Source is used for
                // the connection test.
                var data = await this.HttpContext.GetRequestDataAsync<DatabaseSetting>();
                var db = DatabaseService.DatabaseCheck(data.Source);
                // DatabaseCheck returns a tuple: Item1 is the success flag and Item2 is the
                // failure message passed back to the caller.
                return db.Item1 ? Result<string>.Success("数据库连接成功") : Result<string>.Error(db.Item2);
            }
            catch (Exception ex)
            {
                // Exceptions, including a body that fails to deserialize, become an error Result
                // carrying the exception message instead of propagating.
                Log.Error("运行/database/check异常", ex);
                return Result<string>.Error($"连接数据库发生异常:{ex.Message}");
            }
        }

        /// <summary>
        /// 测试SQL执行
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Post, "/database/sqlexec")]
        public async Task<Result<IEnumerable<IDictionary<string, object>>>> GetSqlexec()
        {
            var result = new Result<IEnumerable<IDictionary<string, object>>>();
            try
            {
                var data = await this.HttpContext.GetRequestDataAsync<DatabaseSetting>();
                // Passes the posted Sql, the Source and the value 2 to GetTopItem; Item1 is the
                // success flag, Item2 the error message, and Item3 the row dictionaries returned
                // on success.
                var db = DatabaseService.GetTopItem(data.Source, data.Sql, 2);
                return db.Item1 ? Result<IEnumerable<IDictionary<string, object>>>.Success(db.Item3) : Result<IEnumerable<IDictionary<string, object>>>.Error(db.Item2);
            }
            catch (Exception ex)
            {
                Result.Error(result, "处理异常");
                Log.Error("运行/database/sqlexec异常", ex);
            }
            // Reached only after an exception, so the caller then gets an error Result with an
            // empty message.
            return Result<IEnumerable<IDictionary<string, object>>>.Error("");
        }

        /// <summary>
        /// 保存数据库配置
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Post, "/database/setting")]
        public async Task<Result<string>> SetDatabseSetting()
        {
            try
            {
                var data = await this.HttpContext.GetRequestDataAsync<DatabaseSetting>();
                // Unlike the static calls above, saving goes through the DatabaseService instance
                // resolved from Ioc.Default and is awaited; the success reply asks the user to
                // exit and log in again.
                var db = await Ioc.Default.GetRequiredService<DatabaseService>().SaveDatabaseSetting(data);
                return db.Item1 ? Result<string>.Success("记录保存成功，请退出系统后重新登入") : Result<string>.Error(db.Item2);
            }
            catch (Exception ex)
            {
                Log.Error("运行/database/setting异常", ex);
                return Result<string>.Error(ex.Message);
            }
        }

        /// <summary>
        /// 获取本地SKU数据以JSON格式返回
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Get, "/skus")]
        public async Task<Result<List<SkuModel>>?> GetSkus()
        {
            Log.Information($"调用了/skus");
            try
            {
                var skus = new List<SkuModel>();
                // Reads the in-memory SkuCache rather than the database, keeping only entries
                // whose IsDeleted is 0.
                foreach (var sku in SkuService.SkuCache.Values)
                {
                    if (sku.IsDeleted == 0)
                        skus.Add(sku);
                }
                // An empty list yields a null body instead of a Success with an empty list, and
                // exceptions also yield null, so the client sees both cases the same way.
                if (skus.Count == 0)
                    return null;
                else
                    return Result<List<SkuModel>>.Success(skus);
            }
            catch (Exception ex)
            {
                Log.Error($"运行/skus异常" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 收银机SKU提交通知
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Post, "/notify")]
        public async Task<Result<NotifyResult>> Notify()
        {
            try
            {
                Log.Information($"调用了/notify");
                // Deserializes as nullable so that a null body goes to the error branch rather
                // than into the queue.
                var notify = await this.HttpContext.GetRequestDataAsync<NotifyResult?>();
                if (notify != null)
                {
                    // The handler only adds the notification to CloudSyncWorker.notifications and
                    // echoes the posted object back as the Success payload.
                    Ioc.Default.GetRequiredService<CloudSyncWorker>().notifications.Add(notify);
                    return Result<NotifyResult>.Success(notify);
                }
                else
                {
                    return Result<NotifyResult>.Error("请求参数错误");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"运行/notify异常", ex);
                return Result<NotifyResult>.Error(ex.Message);
            }
        }


        /// <summary>
        /// 同步时间
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Post, "/synctime")]
        public async Task<Result<SyncTimeResult>> SyncTime()
        {
            try
            {
                Log.Information($"调用了/synctime");
                var data = await this.HttpContext.GetRequestDataAsync<SyncTimeResult?>();
                if (data != null)
                {
                    // Writes the time to Settings first, so the value is kept even when the main
                    // window has not loaded yet.
                    Settings.Instance.LastLearnDateSyncTime = data.datetime;

                    // The view model is updated only after the main window has loaded; before
                    // that, the setting written above is the only place the value is stored.
                    if (AppVariables.IsMainWindowLoaded)
                    {
                        ViewModelLocator.PosWindowViewModel.LastLearnDateSyncTime = data.datetime;
                    }

                    return Result<SyncTimeResult>.Success(data);
                }
                else
                {
                    return Result<SyncTimeResult>.Error("请求参数错误");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"运行/synctime异常", ex);
                return Result<SyncTimeResult>.Error(ex.Message);
            }
        }

        /// <summary>
        /// 强制卸载
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Get, "/uninstall")]
        public async Task Uninstall()
        {
            try
            {
                Log.Information($"调用了/uninstall");
                // GetService returns null when KeyboardHook is not registered; any exception
                // raised here is only logged, and the route sends no body in either case.
                Ioc.Default.GetService<KeyboardHook>().UninstallHook();
            }
            catch (Exception ex)
            {
                Log.Error($"运行/uninstall异常", ex);
            }
        }

        /// <summary>
        /// 同步数据库数据
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Post, "/database/sync")]
        public async Task<Result<string>> DatabaseSync()
        {
            var result = new Result<IEnumerable<IDictionary<string, object>>>();
            try
            {
                // The body is itself a Result wrapper; Data is synced only when Code is 200,
                // otherwise the code and message are logged and the request still gets Success.
                var data = await this.HttpContext.GetRequestDataAsync<Result<List<Dictionary<string, object>>>>();
                if (data.Code == 200)
                {
                    await Ioc.Default.GetRequiredService<DatabaseService>().Sync(data.Data);
                }
                else
                {
                    Log.Information($"同步数据 Code:{data.Code} message:{data.Message}");
                }
            }
            catch (Exception ex)
            {
                Result.Error(result, "处理异常");
                Log.Error("运行/database/sync异常", ex);
                return Result<string>.Error($"处理异常:{ex.Message}");
            }
            // Reached both after a sync and after a non-200 payload, so Success here does not by
            // itself mean data was written.
            return Result<string>.Success("");
        }

        /// <summary>
        /// 获取临时数据库设置
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Get, "/database/temp/setting")]
        public DatabaseSetting TmpDatabaseSetting()
        {
            // Falls back to the persisted Settings.Instance.DatabaseSetting when DatabaseService
            // holds no temporary setting; the object is returned directly, not wrapped in Result.
            return DatabaseService.TempDatabaseSetting ?? Settings.Instance.DatabaseSetting;
        }

        /// <summary>
        /// 接收临时数据库检查结果
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Post, "/database/temp/check")]
        public async Task<Result<string>> TmpDatabaseCheckAsync()
        {
            // There is no try/catch here, so a deserialization failure or a null body throws out
            // of the handler.
            var data = await this.HttpContext.GetRequestDataAsync<Result<List<Dictionary<string, object>>>>();

            // The result is handed to AutoResetEventSync under WEB_CHECK before Code is checked,
            // so failed checks are passed on too; the reply only reflects whether Code was 200.
            AutoResetEventSync.Recive(AutoResetTask.WEB_CHECK, data);
            Log.Information($"数据库检查结果 Code:{data.Code} message:{data.Message}");
            if (data.Code == 200)
            {
                return Result<string>.Success(null);
            }
            return Result<string>.Error("数据库连接失败");
        }

        /// <summary>
        /// 测试SQL
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Post, "/database/temp/sqlexec")]
        public async Task<Result<string>> TempGetSqlexec()
        {
            var result = new Result<IEnumerable<IDictionary<string, object>>>();
            try
            {
                var data = await this.HttpContext.GetRequestDataAsync<Result<List<Dictionary<string, object>>>>();

                // Same hand-off as the temporary check, but under WEB_SQLEXEC; the sender gets
                // Success unless deserialization or the hand-off throws.
                AutoResetEventSync.Recive(AutoResetTask.WEB_SQLEXEC, data);
                // Logs the whole payload serialized with Newtonsoft, so every returned row ends up
                // in the log.
                Log.Information("/database/temp/sqlexec接收结果：" + Newtonsoft.Json.JsonConvert.SerializeObject(data));
                return Result<string>.Success(null);
            }
            catch (Exception ex)
            {
                Result.Error(result, "处理异常");
                Log.Error("运行/database/temp/sqlexec异常", ex);
            }
            return Result<string>.Error("");
        }



        /// <summary>
        /// 导出学习数据
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Get, "/learndata")]
        public async Task LearnDataExport()
        {
            try
            {
                Log.Information($"调用了/learndata");
                // Asks AiGrpc.Instance for a Full learn-data export and awaits the reply before
                // anything is written to the response.
                var reply = await AiGrpc.Instance.LearnDataExportAsync(Solvinix.JalsaDexPb.LearnDataExportMode.Full);
                // Checks the success code and then both nested objects for null before Data_ is
                // read.
                if (reply.code == Solvinix.JalsaDexPb.StatusCode.Success && reply.reply != null && reply.reply.Data != null)
                {
                    Log.Information("学习数据导出成功");
                    // ToByteArray copies the payload into an array whose length becomes
                    // ContentLength64 before the bytes are written.
                    var data = reply.reply.Data.Data_.ToByteArray();
                    // 流返回前端
                    this.HttpContext.Response.ContentType = "application/json;charset=utf-8";
                    this.HttpContext.Response.ContentLength64 = data.Length;
                    await this.HttpContext.Response.OutputStream.WriteAsync(data);
                }
                else
                {
                    // On failure nothing is written, so the client receives an empty response
                    // rather than an error Result.
                    Log.Information($"学习数据导出失败 {reply.msg}");
                }
            }
            catch (Exception ex)
            {
                Log.Error($"运行/learndata异常", ex);
            }
        }

        /// <summary>
        /// 获取appdata.zip
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Get, "/appdata")]
        public async Task GetAppdata()
        {
            Log.Information($"调用了/appdata");
            try
            {
                // The deserialized options go unchanged to ReadyData together with the target
                // path.
                var requestData = await HttpContext.GetRequestDataAsync<ExportOptionsStruct>(); // 获取同步的参数
                using var temporaryFile = new TemporaryFile();
                // Removes any file already at the temporary path, so the export starts with no
                // existing file there.
                if (File.Exists(temporaryFile.Path))
                    File.Delete(temporaryFile.Path);
                // 压缩文件
                await ServiceLocator.GetRequiredService<ExportHelper>().ReadyData(requestData, temporaryFile.Path);
                var response = this.HttpContext.Response;
                response.ContentType = "application/octet-stream;charset=utf-8";
                response.Headers["attachment"] = "filename=appdata.zip";
                // The file is opened only after ReadyData has completed, and both the stream and
                // temporaryFile are disposed at the end of the method, after the copy.
                using var fileStream = new System.IO.FileStream(temporaryFile.Path, FileMode.Open, FileAccess.Read);
                await fileStream.CopyToAsync(response.OutputStream);
                Log.Information("发送数据完成");
            }
            catch (Exception ex)
            {
                // Errors are only logged; by then part of the response may already have been
                // written, and no error Result is sent.
                Log.Error("运行/appdata异常" + ex.Message);
            }
        }

        /// <summary>
        /// 获取icons.zip
        /// </summary>
        /// <returns></returns>
        [Route(HttpVerbs.Get, "/icons")]
        public async Task GetIconsAsZip()
        {
            Log.Information($"调用了/icons");
            try
            {
                // Icon names listed in the optional body are left out of the archive.
                var iconsNameFilter = await this.HttpContext.GetRequestDataAsync<List<string>>();   // 获取同步的参数
                if (iconsNameFilter == null)
                {
                    // A missing body means no filter, so every icon of a non-deleted SKU is
                    // included.
                    iconsNameFilter = new List<string>();
                }
                // 源文件路径
                var sourceFilePath = Path.Combine(Path.GetTempPath(), "images");
                // 创建用于存放的文件夹
                sourceFilePath.DeleteDirectory();
                // The shared temporary images folder is deleted and recreated on every call, so
                // files from earlier requests are not packed again.
                sourceFilePath.CreateDirectory();
                // 拷贝到文件夹中 比较名字来匹配
                foreach (var sku in SkuService.SkuCache.Values)
                {
                    // For example, with the filter ["a.png"], a live SKU with IconName a.png is
                    // skipped and one with b.png is copied; deleted SKUs and SKUs with an empty
                    // IconName are always skipped.
                    if (!string.IsNullOrEmpty(sku.IconName) && sku.IsDeleted == 0 && !iconsNameFilter.Contains(sku.IconName))
                    {
                        var srcFile = Path.Combine(AppConstants.IconsPath, sku.IconName);
                        var dstFile = Path.Combine(sourceFilePath, sku.IconName);
                        // Missing source icons are skipped without an error, so the archive can
                        // hold fewer files than matching SKUs; repeated IconName values overwrite
                        // the same destination file.
                        if (File.Exists(srcFile))
                        {
                            File.Copy(srcFile, dstFile, true);
                        }
                    }
                }

                using var temporaryFile = new TemporaryFile();
                if (File.Exists(temporaryFile.Path))
                    File.Delete(temporaryFile.Path);
                // 压缩文件
                ZipFile.CreateFromDirectory(sourceFilePath, temporaryFile.Path);
                var response = this.HttpContext.Response;
                response.ContentType = "application/octet-stream;charset=utf-8";
                response.Headers["attachment"] = "filename=icons.zip";
                using var fileStream = new System.IO.FileStream(temporaryFile.Path, FileMode.Open, FileAccess.Read);
                // Streams the archive without setting ContentLength64, unlike /learndata.
                await fileStream.CopyToAsync(response.OutputStream);
                Log.Information("发送数据完成");
            }
            catch (Exception ex)
            {
                Log.Error("运行/icons异常" + ex.Message);
            }

        }
    }
}

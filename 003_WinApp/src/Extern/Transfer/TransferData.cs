/*
 * Schedules and runs product (SKU) synchronization and applies the pulled data. Exec keeps one
 * static timer matched to the configured sync cycle and, on init, triggers startup pulls. PullData
 * picks a source by database type (a helper process, the server, or a database) and reports
 * failures as tips. SyncData treats the incoming list as the full set and marks cached SKUs
 * missing from it as deleted, while SyncDataIncremental marks only the entries flagged deleted;
 * both first call the virtual UpdateSkuData. DownloadImg normalizes a SKU's icon fields and
 * fetches the image when it is not stored locally.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Serilog;
using Solvinix.JalsaDexPb;
using Swan;
using System.IO;
using System.Timers;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Extern.Transfer.Domain;
using WinApp.Extern.Transfer.Enums;
using WinApp.Models;
using WinApp.Resource;
using WinApp.Service;

namespace WinApp.Extern.Transfer
{
    [Export]
    public class TransferData(SkuService skuService, HttpUtils httpUtils)
    {

        private readonly SkuService _skuService = skuService;
        private readonly HttpUtils _httpUtils = httpUtils;

        /// <summary>
        /// Shared by all instances. It is created on the first Exec that passes the settings check
        /// and is reconfigured by later calls.
        /// </summary>
        private static TransferDatabaseTimer databaseTimer;


        /// <summary>
        /// 从文件同步商品数据到数据库
        /// </summary>
        public static async Task Exec(bool init = false)
        {
            // Without a database setting nothing syncs, and the timer is never created or changed.
            if (Settings.Instance.DatabaseSetting is null)
                return;

            var cycleSetting = Settings.Instance.SyncCycle;
            //检查定时器状态
            if (databaseTimer != null)
            {
                //同步设置没更改，直接返回
                if (cycleSetting == databaseTimer.CycleSource)
                    return;

                //同步配置更改，暂停定时器
                databaseTimer.Stop();
                // The timer is stopped before it is reconfigured. Below it is restarted only for
                // periodic cycles and stays stopped for None or Start.
                databaseTimer.Enabled = false;
            }

            //启动定时器
            if (databaseTimer == null)
            {
                // The timer is created once, so the Elapsed handler is attached only once and
                // repeated Exec calls do not stack handlers.
                databaseTimer = new();
                databaseTimer.Elapsed += async (sender, e) =>
                {
                    // An async lambda on a timer event cannot be awaited by the timer. PullData
                    // catches its own exceptions so errors stay inside it.
                    await PullData(SkuSourceType.Scheduled);
                };
            }

            // Recording the cycle lets the next Exec call with an unchanged setting return early
            // at the comparison above.
            databaseTimer.CycleSource = cycleSetting;

            //未设置同步周期或周期为启动，不必开启定时器
            if (cycleSetting is SyncCycle.None or SyncCycle.Start)
            {
                //启动时同步 && 进入软件时同步(初始化时)
                if (cycleSetting == SyncCycle.Start && init)
                    await PullData(SkuSourceType.StartUp);
            }
            else
            {
                // Each periodic cycle must have an entry in Intervals. A missing key throws
                // KeyNotFoundException from the dictionary indexer.
                databaseTimer.Interval = SyncCycleClass.Intervals[cycleSetting];
                databaseTimer.Enabled = true;
                databaseTimer.Start();
            }
            //启动从后端同步数据
            if (init)
            {
                // For the Server type, the startup server sync runs here only when SyncEnable is
                // false. Other types always sync here.
                if (Settings.Instance.DatabaseSetting.Source.DbType == DbTypes.Server)
                {
                    //后端服务未开启，同步数据
                    if (!Settings.Instance.SyncEnable)
                        await Ioc.Default.GetRequiredService<TransferServer>().SyncDataFromServer(SkuSourceType.StartUp);
                }
                else
                {
                    // Non-server types also pull from the server on init, on top of any StartUp
                    // PullData run above.
                    await Ioc.Default.GetRequiredService<TransferServer>().SyncDataFromServer(SkuSourceType.StartUp);
                }
            }
        }

        /// <summary>
        /// 同步商品数据到提印
        /// </summary>
        /// <param name="skuSource"></param>
        public static async Task PullData(SkuSourceType skuSource)
        {
            try
            {
                // An inactive device or disabled sync returns silently, with no tip.
                if (!Device.Instance.IsActivated || !Settings.Instance.SyncEnable)
                    return;

                AppVariables.App.Tip("开始同步商品", MsgType.Info);

                //拉取数据
                var setting = Settings.Instance.DatabaseSetting;

                if (setting is null)
                {
                    Log.Error("商品数据源: null...");
                    AppVariables.App.Tip(Language.TipSyncDataError, MsgType.Warm);
                    return;
                }

                Log.Information($"{setting.Source}");
                switch (setting.Source.DbType)
                {
                    case DbTypes.CbsHand:
                    case DbTypes.CbsDisk:
                        {
                            try
                            {
                                // Both Cbs types launch a helper executable from the work path and
                                // pass it the app's HTTP server port. Errors here get their own
                                // Error tip and do not reach the outer catch.
                                var clipboardSync = Path.Combine(AppConstants.WorkPath, "ClipboardSyncData.exe");
                                var argument = "--source=clipboardsync-data";
                                ProcessUtil.RunProcess(clipboardSync, argument, $" --port={Settings.Instance.AppHttpServerPort}");
                            }
                            catch(Exception ex)
                            {
                                AppVariables.App.Tip($"被墙板同步数据发生错误: {ex.Message}", MsgType.Error);
                            }
                            break;
                        }
                    case DbTypes.Server:
                        {
                            await Ioc.Default.GetRequiredService<TransferServer>().SyncDataFromServer(skuSource);
                            break;
                        }
                    default:
                        {
                            // Any other database type goes to the database sync with the current
                            // setting and an empty collection.
                            await Ioc.Default.GetRequiredService<TransferDatabase>().SyncDataFromDatabase(setting, []);
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, not the stack trace.
                AppVariables.App.Tip(Language.TipSyncDataError, MsgType.Warm);
                Log.Error($"同步商品数据发生错误: {ex.Message}");
            }
        }

        /// <summary>
        /// 将商品数据同步到本地数据库, 会全量更新
        /// </summary>
        /// <param name="executeSqlData"></param>
        /// <returns></returns>
        public async Task SyncData(List<SkuModel> executeSqlData, AppDataSourceType type = AppDataSourceType.Database)
        {
            try
            {
                //只要进入到此方法就表示对数据进行了更改
                //如果此时上报了服务器，请求修改同步数据的请求将会被拒绝，因为[请求header中的时间戳小于数据时间戳]

                //大量数据，需要时间，放在其他线程
                Serilog.Log.Information($"高级模式数据相交{await UpdateSkuData(executeSqlData, type)}");
                // Example: the cache holds A, B and C and the incoming list holds A and B, so C is
                // marked deleted. Contains scans the list once for each cached key.
                var skuCodes = executeSqlData.Select(x => x.SkuCode).ToList();
                var exceptSkuCodes = SkuService.SkuCache.Keys.Where(x => !skuCodes.Contains(x)).ToList();
                {
                    var result = await MarkSkusDeleted(exceptSkuCodes);
                    Log.Information($"等于空代码总数:{result}");
                }
            }
            catch (Exception) { throw; }
        }

        /// <summary>
        /// 增量更新
        /// </summary>
        /// <returns></returns>
        public async Task SyncDataIncremental(List<SkuModel> executeSqlData, AppDataSourceType type)
        {
            try
            {
                //只要进入到此方法就表示对数据进行了更改
                //如果此时上报了服务器，请求修改同步数据的请求将会被拒绝，因为[请求header中的时间戳小于数据时间戳]
                Serilog.Log.Information($"高级模式数据相交{await UpdateSkuData(executeSqlData, type)}");
                // This is a lazy query, so it is enumerated twice: once by Any and again inside
                // MarkSkusDeleted.
                var delSkus = executeSqlData.Where(x => x.IsDeleted == DeleteState.ISDELETED).Select(x => x.SkuCode);
                if (delSkus.Any())
                {
                    var result = await MarkSkusDeleted(delSkus);
                    Log.Information($"等于空代码总数:{result}");
                }
            }
            catch (Exception) { throw; }
        }


        /// <summary>
        /// The base returns -1, and that value is logged as the count. A subclass overrides it to
        /// write the SKUs.
        /// </summary>
        public virtual Task<int> UpdateSkuData(List<SkuModel> executeSqlData, AppDataSourceType type) { return Task.FromResult(-1); }

        /// <summary>
        /// Codes that are not in the cache, or whose SKU is already deleted, are skipped and not
        /// counted. The return value is the number of SKUs changed.
        /// </summary>
        private async Task<int> MarkSkusDeleted(IEnumerable<string> exceptCodes)
        {
            var skuList = new List<SkuModel>();
            var updatedCounts = 0;
            foreach (var item in exceptCodes)
            {
                var sku = SkuService.GetSkuFromCache(item);
                if (sku is not null && sku.IsDeleted == DeleteState.UNDELETED)
                {
                    skuList.Add(sku);
                    sku.IsDeleted = DeleteState.ISDELETED;
                    sku.Status = SkuStatus.TemporaryLock;
                    // The version is set to the current Unix time in seconds, so the deletion
                    // counts as the newest change.
                    sku.MainVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                    updatedCounts += 1;
                    SkuService.SkuSyncToDB(sku, AppDataSourceType.Database);
                }
            }

            // This is called once after the loop with every changed SKU, even when the list is
            // empty.
            await SkuService.SetSkuAvailable(skuList);


            return updatedCounts;
        }

        /// <summary>
        /// Changes the passed SKU in place. It returns true or throws; it never returns false.
        /// </summary>
        public async Task<bool> DownloadImg(SkuModel skuQuery)
        {
            try
            {
                if (!string.IsNullOrEmpty(skuQuery.IconUrl))
                {
                    if (string.IsNullOrEmpty(AppVariables.OssDomain))
                    {
                        // The OSS domain is fetched only when it is missing, because relative icon
                        // paths below are prefixed with it.
                        await _httpUtils.GetDomain();
                    }
                    // Example: "img%2Fa.png" decodes to "img/a.png". That gives IconName "a.png",
                    // IconPath "Icons/a.png" and IconUrl OssDomain + "/img/a.png".
                    var decodedIconUrl = Uri.UnescapeDataString(skuQuery.IconUrl);
                    skuQuery.IconStatus = IconStatus.Configured;
                    skuQuery.IconUrl = decodedIconUrl.IsFullWebResourcePath() ? decodedIconUrl : AppVariables.OssDomain + "/" + decodedIconUrl;
                    skuQuery.IconName = Path.GetFileName(decodedIconUrl);
                    skuQuery.IconPath = "Icons/" + skuQuery.IconName;
                    // A nonzero version is kept; only zero is replaced with the current time.
                    skuQuery.IconVersion = skuQuery.IconVersion == 0 ? DateTimeOffset.UtcNow.ToUnixTimeSeconds() : skuQuery.IconVersion;

                    // Downloads only when no file with that name exists in IconsPath. An existing
                    // file is not refreshed, even if the version changed.
                    if (!File.Exists(Path.Combine(AppConstants.IconsPath, skuQuery.IconName)))
                    {
                        SkuService.ImageToLocal(skuQuery.IconUrl, skuQuery.IconName);
                    }
                }
                else
                {
                    var skuFromCache = SkuService.GetSkuFromCache(skuQuery.SkuCode);
                    // With no URL, a cached SKU keeps its icon status, an uncached one becomes
                    // Configured, and the icon fields are cleared.
                    skuQuery.IconStatus = skuFromCache == null ? IconStatus.Configured : skuFromCache.IconStatus;
                    skuQuery.IconUrl = string.Empty;
                    skuQuery.IconName = string.Empty;
                    skuQuery.IconPath = string.Empty;
                    skuQuery.IconVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                }
                return true;
            }
            catch (Exception) { throw; }
        }
    }
}

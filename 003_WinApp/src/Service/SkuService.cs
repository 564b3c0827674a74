/*
 * Keeps a product catalogue in step across the local database, the in-memory SkuCache dictionary,
 * a search index and the remote server and AI service. The constructor starts three background
 * consumers over static queues: imports, icon downloads and icon or SKU uploads. SkuSyncToDB
 * queues models for import. ImportSku collects them into batches of up to 2000 and writes each
 * full batch; when the queue runs empty, FlushImportBatch writes the remainder and rebuilds the
 * cache through LoadCache. SkuCache, the queues and SyncDataType are static, so every instance and
 * thread shares them.
 */
using EmbedIO;
using Serilog;
using Solvinix.JalsaDexPb;
using SkuSearch;
using SqlSugar;
using System.Collections;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using NORVANOR.SDK;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.DBDataAccess;
using WinApp.Models;
using WinApp.ViewModels;
using Path = System.IO.Path;
using WinApp.Class;

namespace WinApp.Service;

/// <summary>
/// 商品管理服务
/// </summary>
[Export]
public class SkuService
{
    /// <summary>
    /// Counts entries accepted in the current import round. It is decremented again when an entry
    /// is rejected, and FlushImportBatch reads it for the summary and then resets it.
    /// </summary>
    private int importUpdateCount;
    /// <summary>
    /// Counts entries flagged as deleted in the current round; the summary reports it only while
    /// AppVariables.DeleteMode is set.
    /// </summary>
    private int updateCount;

    /// <summary>
    /// The pending write batch. Only the ImportSku loop and FlushImportBatch, which that loop
    /// calls, touch it.
    /// </summary>
    private readonly List<SkuModel> UpdateSkus = new();
    private readonly DbContext _db;
    private readonly HttpUtils _httpUtils;

    /// <summary>
    /// Holds (download URL, icon name) pairs, in the order ImageToLocal receives them.
    /// </summary>
    private static readonly BlockingCollection<(string, string)> _iconChange = new();
    /// <summary>
    /// Holds SKUs whose icon exists locally but has no IconUrl yet; the third consumer in the
    /// constructor drains it.
    /// </summary>
    private static readonly BlockingCollection<SkuModel> _skuIconDone = new();

    /// <summary>
    /// Maps SkuCode to model. LoadCache replaces it as a whole rather than merging into it.
    /// </summary>
    internal static Dictionary<string, SkuModel> SkuCache = new();

    public SkuService(DbContext db, HttpUtils httpUtils)
    {
        _db = db;
        _httpUtils = httpUtils;

        // ImportSku blocks on GetConsumingEnumerable, so this consumer keeps waiting for queued
        // models rather than returning.
        _ = Task.Factory.StartNew(ImportSku, TaskCreationOptions.LongRunning);
        _ = Task.Factory.StartNew(async () =>
            {
                foreach (var item in _iconChange.GetConsumingEnumerable())
                {
                    try
                    {
                        // Item1 is the URL and Item2 the icon name, matching the argument order of
                        // ImageToLocal.
                        Log.Information($"current skuCode {item.Item2}");
                        await _httpUtils.DownloadIcon(item.Item1, item.Item2);
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"{ex}");
                    }

                    // After each download, success or logged failure, the loop waits 200 ms before
                    // taking the next pair.
                    await Task.Delay(200);
                }
            },
            TaskCreationOptions.LongRunning);
        Task.Factory.StartNew(async () =>
            {
                foreach (var item in _skuIconDone.GetConsumingEnumerable())
                {
                    // A SKU is dropped without re-queuing if the device is not activated or it
                    // already has an IconUrl. A SKU with no IconName skips the image step and is
                    // uploaded directly.
                    if (Device.Instance.IsActivated && string.IsNullOrEmpty(item.IconUrl))
                    {
                        if (!string.IsNullOrEmpty(item.IconName))
                        {
                            Log.Information("Uploading" + item.IconUrl + " ......");

                            await SkuIconSync.SyncSkuAsync(item);


                            // This check reads IconUrl on the same object after SyncSkuAsync. If
                            // it is still empty, a failure notice with code and name is sent and
                            // the SKU itself is not uploaded.
                            if (string.IsNullOrEmpty(item.IconUrl))
                            {
                                await _httpUtils.OprateInfoUploadAsync(item.SkuCode + " 商品名称" + item.SkuName + " 该商品上传图片失败 ");
                                continue;
                            }
                        }

                        await UploadSkuToServer(item);
                    }
                }
            },
            TaskCreationOptions.LongRunning);
    }

    /// <summary>
    /// Only queues the pair and returns at once; the background consumer downloads it later.
    /// </summary>
    public static void ImageToLocal(string realurl, string iconname)
    {
        _iconChange.Add((realurl, iconname));
    }


    /// <summary>
    /// Rebuilds the dictionary and the index, then publishes the count. The view model is updated
    /// only once the main window has loaded.
    /// </summary>
    public void LoadCache()
    {
        SkuCache = LoadSkuCache();
        AppVariables.ProductCount = SkuCache.Count;
        if (AppVariables.IsMainWindowLoaded) ViewModelLocator.PosWindowViewModel.ProductCount = AppVariables.ProductCount;
    }

    /// <summary>
    /// 加载所有商品到内存中
    /// </summary>
    private Dictionary<string, SkuModel> LoadSkuCache()
    {
        var removeSkus = new List<SkuModel>();
        var skuDic = new Dictionary<string, SkuModel>();
        // Locking the index singleton makes clear, re-index and commit one step for any other code
        // that locks the same object.
        lock (SkuSearchIndex.GetInstance())
        {
            //清空索引库
            SkuSearchIndex.GetInstance().ClearIndex();

            // Reads every row. Demo rows are kept only while demo mode is on.
            var skus = _db.CopyNew().Queryable<SkuModel>().ToList();
            if (!Settings.Instance.DemoModeSwitch)
                skus = skus.Where(x => x.DemoFlag == LocalDemoFlag.Normal).ToList();

            foreach (var sku in skus)
            {
                // Deleted rows never enter the cache or index. Those in TemporaryLock whose
                // UpdateTime, in Unix seconds, lies over 7 days back are passed to CleanSku. For
                // example, UpdateTime 1,000,000 plus 604,800 seconds gives 1,604,800; any time
                // after that selects the row.
                if (sku.IsDeleted == DeleteState.ISDELETED)
                {
                    if (sku.Status == SkuStatus.TemporaryLock)
                    {
                        var updateTime = DateTimeOffset.FromUnixTimeSeconds(sku.UpdateTime);
                        var now = DateTimeOffset.UtcNow;
                        if (updateTime.AddDays(7) < now)
                        {
                            removeSkus.Add(sku);
                        }
                    }
                }
                else
                {
                    // A live SKU with a local icon but no URL is queued for upload again, so each
                    // cache load retries pending icon uploads.
                    if (!string.IsNullOrEmpty(sku.IconPath) && string.IsNullOrEmpty(sku.IconUrl))
                    {
                        //改为添加后上传
                        _skuIconDone.Add(sku);
                    }

                    SkuSearchIndex.GetInstance().IndexSku(sku);
                    // SkuCode is treated as unique here, because Dictionary.Add throws on a
                    // repeated key.
                    skuDic.Add(sku.SkuCode, sku);
                }
            }

            //提交索引库更改
            SkuSearchIndex.GetInstance().CommitAndRefresh();

            // CleanSku only queues its rows through SkuSyncToDB. They are written later by the
            // import consumer, which then reloads the cache; as PermanentLock rows they are not
            // selected again.
            CleanSku(removeSkus);
            return skuDic;
        }
    }

    /// <summary>
    /// With an empty list nothing happens. Otherwise the AI service is told to clear features for
    /// every code, and each row is marked PermanentLock with a fresh MainVersion.
    /// </summary>
    private void CleanSku(List<SkuModel> removeSkus)
    {
        if (removeSkus.Count > 0)
        {
            var clr = new SkuFeatClearParams();
            clr.SkuList.AddRange(removeSkus.Select(x => new SkuInfo() { Code = x.SkuCode, Name = x.SkuName }));
            AiGrpc.Instance.SkuFeatClearList(clr);
            Log.Information("删除服务器标记 " + removeSkus.Count);
            foreach (var item in removeSkus)
            {
                item.Status = SkuStatus.PermanentLock;
                item.MainVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                SkuSyncToDB(item,AppDataSourceType.Database);
            }
        }
    }

    /// <summary>
    /// 根据编码获取查询内存
    /// </summary>
    public static SkuModel? GetSkuFromCache(string skuCode)
    {
        // Both an empty code and a code missing from the cache give null.
        if (string.IsNullOrEmpty(skuCode))
        {
            return null;
        }

        if (SkuCache.TryGetValue(skuCode, out var sku))
        {
            return sku;
        }

        return null;
    }

    /// <summary>
    /// 获取删除的商品
    /// </summary>
    public async Task<List<SkuModel>> GetDeleteCache()
    {
        // Reads from the database rather than SkuCache and applies no demo-flag filter.
        return await _db.CopyNew().Queryable<SkuModel>().Where(x => x.IsDeleted == DeleteState.ISDELETED)
            .ToListAsync();
    }

    public async Task UpdateSkuIcon(string skuCode, string iconName, string iconPath)
    {
        try
        {
            // If no row matches, the code below fails, and the catch logs the error instead of
            // throwing.
            SkuModel model = _db.CopyNew().Queryable<SkuModel>().First(x => x.SkuCode == skuCode)!;
            model.IconStatus = IconStatus.Configured;
            model.IconName = iconName;
            model.IconPath = iconPath;
            model.IconUrl = string.Empty;
            model.IconVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            // An empty icon name marks the icon as Manual; any other value marks it as Cloud.
            model.SourceType = string.IsNullOrEmpty(iconName) ? SourceType.Manual : SourceType.Cloud;
            // Clearing IconUrl above lets the upload consumer's empty-URL check pass. PushSkuIcon
            // saves the row and refreshes the cache before the model is queued.
            await PushSkuIcon(model);
            _skuIconDone.Add(model);
        }
        catch (Exception ex)
        {
            Log.Error("更新icon error " + ex.Message);
        }
    }

    /// <summary>
    /// Saves the row and cache through PushSkuIcon, then sends a one-item list. Errors are only
    /// logged, so callers cannot tell the upload failed.
    /// </summary>
    public async Task UploadSkuToServer(SkuModel model)
    {
        try
        {
            Log.Information("uploading icon " + model.IconName + " to server sku:" + model.SkuCode);
            await PushSkuIcon(model);
            await _httpUtils.UploadAllSku(new List<SkuModel>() { model });
        }
        catch (Exception? ex)
        {
            Log.Error("uploading icon to server error" + ex.Message);
        }
    }

    /// <summary>
    /// Updates database rows but not SkuCache, and enumerates skus twice.
    /// </summary>
    public async Task UploadSkusToServer(IEnumerable<SkuModel> skus)
    {
        try
        {
            await _db.CopyNew().Updateable<SkuModel>(skus).ExecuteCommandAsync();
            await _httpUtils.UploadAllSku(skus.ToList());
        }
        catch (Exception ex)
        {
            Log.Error("批量上传商品异常：" + ex.Message);
        }
    }

    /// <summary>
    /// Writes the whole row. The cache changes only for codes already cached: a live SKU replaces
    /// its entry, a deleted one is removed and the count republished. New codes are not added here.
    /// </summary>
    internal async Task PushSkuIcon(SkuModel model)
    {
        await _db.CopyNew().Updateable(model).ExecuteCommandAsync();
        if (SkuCache.GetValueOrDefault(model.SkuCode) != null)
        {
            if (model.IsDeleted == DeleteState.UNDELETED)
                SkuCache[model.SkuCode] = model;
            else
            {
                SkuCache.Remove(model.SkuCode);
                AppVariables.ProductCount = SkuCache.Count;
                if (AppVariables.IsMainWindowLoaded)
                    ViewModelLocator.PosWindowViewModel.ProductCount = AppVariables.ProductCount;
            }
        }
    }

    /// <summary>
    /// Acts only on a cached SKU whose status is not Normal. It resets the status, bumps
    /// MainVersion, uploads the SKU and then notifies the AI service.
    /// </summary>
    public async Task MarkSku(string skuCode)
    {
        try
        {
            if (SkuCache.ContainsKey(skuCode))
            {
                var skuOld = GetSkuFromCache(skuCode);
                if (skuOld is { Status: not SkuStatus.Normal })
                {
                    skuOld.Status = SkuStatus.Normal;
                    skuOld.MainVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

                    await UploadSkuToServer(skuOld);
                    await SetSkuAvailable(new List<SkuModel>(){skuOld});
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error($"{ex}");
        }
    }

    /// <summary>
    /// An empty SpuCode falls back to the SKU code, so SkuCode "A1" with SpuCode "" sends SpuCode
    /// "A1". If no SKU is passed, no call is made.
    /// </summary>
    public static async Task SetSkuAvailable(IEnumerable<SkuModel> skuList, SkuDataImportMode mode = default)
    {
        var skuFeatClear = skuList.Select(x => new SkuStatusInfo
        {
            Sku = new SkuInfo()
                { Code = x.SkuCode, Name = x.SkuName, SpuCode = string.IsNullOrEmpty(x.SpuCode) ? x.SkuCode : x.SpuCode },
            Status = x.Status
        });
        if (skuFeatClear.Any())
            await AiGrpc.Instance.SkuDataImport(skuFeatClear, mode);
    }

    /// <summary>
    /// Deletes every row, demo rows included. LoadCache then empties the cache and index and sets
    /// the count to zero.
    /// </summary>
    public async Task ClearData()
    {
        try
        {
            await _db.CopyNew().Deleteable<SkuModel>()
                .ExecuteCommandAsync();
            LoadCache();
        }
        catch (Exception ex)
        {
            Log.Error("清除商品信息异常：" + ex.Message);
        }
    }


    /// <summary>
    /// Features are cleared first. The SKU is then flagged deleted, its icon fields are wiped and
    /// both versions get one timestamp. UploadSkuToServer saves it and drops it from SkuCache.
    /// </summary>
    internal async Task DeleteSkuOnServer(SkuModel sku)
    {
        var StatusInfo = new List<SkuInfo>(1) { new() { Code = sku.SkuCode, Name = sku.SkuName } };
        AiGrpc.Instance.SkuFeatClear(StatusInfo);

        sku.IsDeleted = DeleteState.ISDELETED;
        sku.IconName = string.Empty;
        sku.IconPath = string.Empty;
        sku.IconUrl = string.Empty;
        sku.SourceType = SourceType.Cloud;
        sku.MainVersion = sku.IconVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        await UploadSkuToServer(sku);
    }

    internal List<SkuModel> GetRecentSkus()
    {
        // Loads all rows and filters them in memory: every live SKU, plus deleted ones whose
        // MainVersion lies within 30 days. With now at 10,000,000 the cutoff is 7,408,000, so a
        // deleted row at 8,000,000 is kept.
        return _db.CopyNew().Queryable<SkuModel>().ToList().Where(x => x.IsDeleted is DeleteState.UNDELETED ||
                                                                       (x.IsDeleted == DeleteState.ISDELETED &&
                                                                        x.MainVersion >
                                                                        DateTimeOffset.UtcNow
                                                                            .AddDays(-30).ToUnixTimeSeconds())).ToList();
    }

    /// <summary>
    /// Holds only the source of the latest SkuSyncToDB call, so the flush summary and the upload
    /// choice use that value for the whole batch.
    /// </summary>
    internal static AppDataSourceType SyncDataType = AppDataSourceType.Database;
    private static readonly BlockingCollection<SkuModel> _skuImportQueue = new();

    /// <summary>
    /// 保存商品信息到数据库
    /// </summary>
    public static void SkuSyncToDB(SkuModel model,AppDataSourceType updateType = AppDataSourceType.Database)
    {
        SyncDataType = updateType;
        if(model.SkuCode.Any(char.IsWhiteSpace))
            model.SkuCode = model.SkuCode.Trim();
        // Any enumerates a snapshot without removing items. If the same code is already waiting,
        // this model is not queued, and UpdateTime is stamped only on models that are queued.
        if (!_skuImportQueue.Any(x => x.SkuCode == model.SkuCode))
        {
            model.UpdateTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            _skuImportQueue.Add(model);
        }
        else
            Log.Information($"{model} 证实已存在，将在下一次导入更新");
    }

    /// <summary>
    /// 导入商品信息.
    /// </summary>
    public async Task ImportSku()
    {
        foreach (var model in _skuImportQueue.GetConsumingEnumerable())
        {
            try
            {
                if (model == null) continue;
                importUpdateCount++;
                Log.Debug($"--processDbData: {SyncDataType}" + model);
                // An entry without a code or name is rejected, and its count is undone.
                if (string.IsNullOrEmpty(model.SkuCode) || string.IsNullOrEmpty(model.SkuName))
                {
                    importUpdateCount--;
                    Log.Warning("skucode err ");
                    continue;
                }

                // Deleted entries are still written, so the stored row carries the deleted flag.
                if (model.IsDeleted == DeleteState.ISDELETED)
                {
                    updateCount++;
                    AppVariables.DeleteMode = true;
                    Log.Information("skucode " + model.SkuCode + " 标记删除");
                }

                // Trim removes only outer whitespace, so " A 1 " becomes "A 1" and is still
                // logged.
                if (model.SkuCode.Any(char.IsWhiteSpace))
                {
                    model.SkuCode = model.SkuCode.Trim();
                    Log.Warning("skucode " + model.SkuCode + " isWhiteSpace " + model.SkuName);
                }

                UpdateSkus.Add(model);
                Log.Debug($"{model.SkuCode}||{model.SkuName}||{model.Price}:{model.PriceUnit}");
                // For example, 4,500 queued entries give two writes of 2,000 here; the last 500
                // are written by the flush.
                if (UpdateSkus.Count >= 2000)
                {
                    var i = ImportSkusToDb(UpdateSkus);
                    Log.Information($"{i} 2000+的数据导入完成。");
                    UpdateSkus.Clear();
                }
            }
            catch (Exception ex)
            {
                Log.Error($"{ex}");
            }
            finally
            {
                // The finally block runs after continue or an error too. The flush waits until the
                // queue is empty at that moment.
                if (!_skuImportQueue.Any())
                {
                    try
                    {
                        await FlushImportBatch();
                    }
                    catch (Exception ex)
                    {
                        Log.Error($"{ex}");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rechecks the queue count, then writes the remainder, builds the summary, stamps the sync
    /// time, rebuilds the cache and resets the counters last.
    /// </summary>
    private async Task FlushImportBatch()
    {
        if (_skuImportQueue.Count == 0)
        {
            if (UpdateSkus.Count > 0)
            {
                var i = ImportSkusToDb(UpdateSkus);
                Log.Information($"{i} 最后不足2000条的数据导入完成。");
            }

            // importUpdateCount includes entries that ImportSkusToDb later merges as duplicates,
            // so it can exceed the number of rows written.
            var info = $"{SyncDataType.GetDisplayName<AppDataSourceType>()} 下发商品数据条数 {importUpdateCount}";
            if (AppVariables.DeleteMode && updateCount > 0)
            {
                info += $" 其中删除商品数量 {updateCount}";
                AppVariables.DeleteMode = false;
            }

            var handler = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss}";
            // The view model and Settings get the same local-time string.
            ViewModelLocator.PosWindowViewModel.LastUpdateTime = Settings.Instance.LastSyncTime = handler;
            LoadCache();

            // ScaleTransfer imports show no tip; instead the whole rebuilt cache is uploaded.
            if (SyncDataType != AppDataSourceType.ScaleTransfer)
                AppVariables.App.Tip(info, MsgType.Success);

            if (SyncDataType == AppDataSourceType.ScaleTransfer)
            {
                //同步至服务器
                await _httpUtils.UploadAllSku(SkuCache.Select(x => x.Value).ToList());
            }

            importUpdateCount = 0;
            updateCount = 0;
            UpdateSkus.Clear();
        }
    }

    private int ImportSkusToDb(List<SkuModel> skus)
    {
        // Only the last entry per code in a batch is kept, so if one batch holds the same code
        // twice, the later change wins.
        skus = skus.GroupBy(s => s.SkuCode)
            .Select(g => g.Last())
            .ToList();
        var sw = new Stopwatch();
        sw.Start();
        try
        {
            // Storageable inserts or updates each row by key. The return is the count after
            // merging, so a batch of 2,000 with three repeated codes gives 1,997.
            _db.CopyNew().Storageable(skus).ExecuteCommand();

            return skus.Count;
        }
        catch (Exception e)
        {
            Log.Error(@"导入2000个商品时出错：" + e.ToString());
            AppVariables.App.Tip("导入2000个商品时出错!", MsgType.Warm);
            // A failed batch returns 0 and is not retried, because the caller still clears it.
            return 0;
        }
        finally
        {
            sw.Stop();
            Log.Information($"2000条耗时{sw.ElapsedMilliseconds}ms");
        }
    }

    /// <summary>
    /// 根据关键字查询
    /// </summary>
    public static IEnumerable<string> Search(string key)
    {
        // An empty cache returns no results without querying the index.
        if (SkuCache.Count == 0)
        {
            return Array.Empty<string>();
        }

        // The key is lowercased before searching, and at most 50 results come back.
        key = key.ToLower();
        var resultDocs = SkuSearchIndex.GetInstance().SearchSkus(key, 50);
        return resultDocs;
    }

    /// <summary>
    /// Demo mode is switched on first so that LoadSkuCache keeps demo rows. Each demo item is
    /// forced live and Normal before the upsert.
    /// </summary>
    internal void LoadDemoData()
    {
        SetDemoMode(true);
        foreach (var item in AppVariables.DemoData)
        {
            item.IsDeleted = DeleteState.UNDELETED;
            item.Status = SkuStatus.Normal;
        }

        _db.CopyNew().Storageable(AppVariables.DemoData).ExecuteCommand();
        LoadCache();
    }


    internal void ClearDemoData()
    {
        try
        {
            // Rows are deleted and the cache reloaded only when demo rows are cached, but demo
            // mode is switched off in either case.
            if (SkuCache.Values.Any(x => x.DemoFlag == LocalDemoFlag.Demo))
            {
                _db.CopyNew().Deleteable<SkuModel>()
                    .Where(x => x.DemoFlag == LocalDemoFlag.Demo)
                    .ExecuteCommand();
                LoadCache();
            }

            SetDemoMode(false);
        }
        catch (Exception e)
        {
            Log.Error(e.Message);
        }
    }


    /// <summary>
    /// Updates the view model, Settings and the AI service in that order. A failure is only logged,
    /// so the steps already done stay applied.
    /// </summary>
    private static void SetDemoMode(bool demoModeType)
    {
        try
        {
            Log.Information("SetDemoMode " + demoModeType);
            if (AppVariables.IsMainWindowLoaded)
                ViewModelLocator.PosWindowViewModel.IsDemoType = demoModeType; //不同模式切换，以便刷新状态
            Settings.Instance.DemoModeSwitch = demoModeType;
            AiGrpc.Instance.AdvancedConfigSet<bool>(AdvancedConfigKey.DemoModeSwitch, demoModeType);
        }
        catch (Exception e)
        {
            Log.Error($"SetDemoMode {e}");
        }
    }
}

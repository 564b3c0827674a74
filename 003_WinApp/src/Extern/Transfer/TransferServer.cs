/*
 * Fetches SKU records from the server and converts each one to a SkuModel. During conversion it
 * trims codes, fills in pinyin and can strip leading zeros. It then hands the models to the
 * inherited incremental or full sync. The UpdateSkuData override merges incoming models with the
 * SKU cache using three version numbers. Price, icon and main versions each decide whether local
 * values are kept or the record is marked for writing. Only marked SKUs are written to the
 * database, but availability is set for the whole batch.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Serilog;
using WinApp.Common;
using WinApp.Models;
using WinApp.Models.Http;
using System.Collections.Generic;
using WinApp.Common.Tools;
using WinApp.Common.Extensions;
using WinApp.Service;

namespace WinApp.Extern.Transfer;

/// <summary>
/// 网络传输类
/// </summary>
[Export]
public class TransferServer : TransferData
{
    private readonly SkuService _skuService;
    private readonly HttpUtils _httpUtils;

    /// <summary>
    /// The same services go to the base class and are also kept here for this class's own calls.
    /// </summary>
    public TransferServer(SkuService skuService, HttpUtils httpUtils) : base(skuService, httpUtils)
    {
        this._skuService = skuService;
        this._httpUtils = httpUtils;
    }

    /// <summary>
    /// 同步服务器数据到本地
    /// </summary>
    /// <returns></returns>
    public async Task SyncDataFromServer(SkuSourceType skuSourceType)
    {
        // Errors from either the fetch or the sync are logged and swallowed, so callers never see
        // an exception.
        try
        {
            var data = await this._httpUtils.GetServerSku(skuSourceType);
            await SyncCloudData(data, NotifyType.Sku);
        }
        catch (Exception e)
        {
            Serilog.Log.Error($"SyncData 出现错误。{e}");
        }
    }

    /// <summary>
    /// 同步服务器数据到本地
    /// </summary>
    /// <returns></returns>
    public async Task SyncCloudData(Models.Http.Data data, NotifyType type)
    {
        // Null or empty data shows a success tip and returns before demo data is cleared.
        if (data == null || data.Records == null || data.Records.Count == 0)
        {
            AppVariables.App.Tip("无新数据同步！", MsgType.Success);
            Log.Information("无新数据同步");
            return;
        }

        Log.Information($"同步服务器数据到本地开始，条数为：{data.Records.Count}");
        // Demo data is cleared only once there is at least one record to sync, and before mapping
        // starts.
        ServiceLocator.GetRequiredService<SkuService>().ClearDemoData();

        var allSkuModels = SkuDataMapToSkuModel(data.Records, data.SyncType).ToList();

        // Icon notifications still map the records but start no sync.
        if (type != NotifyType.Icon)
        {
            //增量同步
            if (data.SyncType == SyncType.Incremental)
            {
                await SyncDataIncremental(allSkuModels, AppDataSourceType.Server);
            }
            //全量同步
            else
            {
                await SyncData(allSkuModels, AppDataSourceType.Server);
            }
        }
    }

    private IEnumerable<SkuModel> SkuDataMapToSkuModel(List<RecordsItem> recordsItems, SyncType type)
    {
        Log.Information($"{recordsItems.Count}");
        var list = new List<SkuModel>();

        foreach (var temp in recordsItems)
        {
            var skuModel = new SkuModel()
            {
                SkuCode = temp.SkuCode,
                SkuName = temp.SkuName,
                SkuItemNo = temp.Barcode,
                // 如果服务端没传拼音,本地计算一次
                Pinyin = string.IsNullOrEmpty(temp.Pinyin) ? Utils.GetPinyinString(temp.SkuName) : temp.Pinyin,
                IconUrl = temp.ImageUrl,
                Price = temp.Price,
                PriceUnit = temp.PriceUnit,
                UnitName = temp.UnitName,
                IsDeleted = temp.Deleted,
                Status = (Solvinix.JalsaDexPb.SkuStatus)temp.Shelved,
                SourceType = temp.SourceType,
                IconStrategy = temp.IconStrategy,
                MainVersion = temp.MainVersion,
                IconVersion = temp.IconVersion,
                PriceVersion = temp.PriceVersion
            };

            // Trim runs only when the code contains whitespace; interior spaces remain after Trim.
            if (skuModel.SkuCode.Any(char.IsWhiteSpace))
            {
                skuModel.SkuCode = skuModel.SkuCode.Trim();
            }

            if (skuModel.SkuItemNo.Any(char.IsWhiteSpace))
            {
                skuModel.SkuItemNo = skuModel.SkuItemNo.Trim();
            }

            // With the setting on, "00123" becomes "123" and "000" becomes an empty code.
            if (Class.Settings.Instance.IsZeroRemovedCode)
            {
                if (skuModel.SkuCode.StartsWith('0'))
                {
                    skuModel.SkuCode = skuModel.SkuCode.TrimStart('0');
                }
            }
            
            list.Add(skuModel);
        }

        // 仅全量同步需过滤已删除商品
        if (type == SyncType.Full)
        {
            // Incremental sync keeps deleted records in the list, while full sync drops them.
            list = list.Where(x => x.IsDeleted == DeleteState.UNDELETED).ToList();
        }

        return list;
    }

    /// <summary>
    /// 更新服务端商品数据
    /// </summary>
    /// <param name="executeSqlData">待更新的数据</param>
    /// <param name="type">数据来源</param>
    public override async Task<int> UpdateSkuData(List<SkuModel> executeSqlData, AppDataSourceType type)
    {
        // Collects the codes that must be written; the set removes duplicates across the three
        // passes below.
        var item = new HashSet<string>();

        for (var i = 0; i < executeSqlData.Count; i++)
        {
            // 价格版本: 仅当incoming比缓存新,或缺失时才更新
            var current = SkuService.GetSkuFromCache(executeSqlData[i].SkuCode);
            // Example: cached PriceVersion 5 with incoming 3 or 5 takes the cached price and
            // version and is not marked. Incoming 7 keeps its own price and is marked. Without a
            // cache entry, a version of 0 is stamped with the current Unix seconds.
            if (current != null && current.PriceVersion >= executeSqlData[i].PriceVersion)
            {
                executeSqlData[i].Price = current.Price;
                executeSqlData[i].PriceVersion = current.PriceVersion;
            }
            else
            {
                executeSqlData[i].PriceVersion = executeSqlData[i].PriceVersion != 0L
                    ? executeSqlData[i].PriceVersion
                    : DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                item.Add(executeSqlData[i].SkuCode);
            }
        }

        // The deleted cache is read once, before the per-SKU loop.
        var deletedItem = await _skuService.GetDeleteCache();

        foreach (var temp in executeSqlData)
        {
            var current = SkuService.GetSkuFromCache(temp.SkuCode);

            // 如果缓存中已经有更新的图标版本，则保留本地图标信息
            if (current != null)
            {
                // 图标版本: 不比本地新则保留本地
                if (current.IconVersion >= temp.IconVersion)
                {
                    CopyMaterialFields(temp, current);
                    continue;
                }

                // 本地优先场景: 保留本地来源
                if (temp.IconStrategy == ServerIconStrategy.LocalPriority && temp.SourceType == SourceType.Cloud &&
                    temp.SourceType > current.SourceType)
                {
                    CopyMaterialFields(temp, current);
                    continue;
                }
            }

            // Icon fields remembered on a deleted record are restored before the download check.
            var deletedSku = deletedItem.FirstOrDefault(x => x.SkuCode == temp.SkuCode);
            if (deletedSku != null)
            {
                // 本地已删除会记住图标,需要整体复制
                CopyMaterialFields(temp, deletedSku);
            }


            // A SKU is marked for writing only when DownloadImg returns true.
            bool needsUpdate = await DownloadImg(temp);
            if (needsUpdate)
            {
                item.Add(temp.SkuCode);
            }
        }

        //Ai Grpc Service
        var addAndUpdateSkus = await AiGrpcHelper.MatchUnconfigured(executeSqlData);
        addAndUpdateSkus.ForEach(x => item.Add(x));

        foreach (var temp in executeSqlData)
        {
            var current = SkuService.GetSkuFromCache(temp.SkuCode);
            // Example: cached MainVersion 10 and incoming 12 marks the SKU; incoming 10 does not
            // unless an earlier pass marked it.
            if (current == null || current.MainVersion < temp.MainVersion)
            {
                temp.MainVersion = temp.MainVersion != 0L ? temp.MainVersion : DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                item.Add(temp.SkuCode);
                Serilog.Log.Debug($"SkuData->{temp}");
            }
        }

        // Each marked SKU is written separately with the source type passed in.
        var skus = executeSqlData.Where(x => item.Contains(x.SkuCode)).ToList();

        skus.ForEach(x => SkuService.SkuSyncToDB(x, type));

        // Availability is set for every incoming SKU, including unchanged ones, in incremental
        // mode.
        await SkuService.SetSkuAvailable(executeSqlData, Solvinix.JalsaDexPb.SkuDataImportMode.Incr);

        // The return value counts SKUs written, not records received.
        return skus.Count;
    }

    /// <summary>
    /// 拷贝物料字段
    /// </summary>
    /// <param name="incoming">新的数据</param>
    /// <param name="current">已存在的数据</param>
    private static void CopyMaterialFields(SkuModel incoming, SkuModel current)
    {
        incoming.SourceType = current.SourceType;
        incoming.IconName = current.IconName;
        incoming.IconPath = current.IconPath;
        incoming.IconUrl = current.IconUrl;
        incoming.IconStatus = current.IconStatus;
        incoming.IconVersion = current.IconVersion;

        // A non-blank icon path overrides the copied status with Configured.
        if (!string.IsNullOrWhiteSpace(incoming.IconPath))
        {
            incoming.IconStatus = IconStatus.Configured;
        }
    }
}

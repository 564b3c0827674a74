/*
 * Pulls SKU rows from a configured external database and merges them into the local SKU store.
 * SyncDataFromDatabase either hands WXSqlite sources to a helper process or runs the configured
 * query itself, then passes the rows to SyncDatabase. SyncDatabase turns each row into a SkuModel
 * with ConvertToSkuModels and picks full or incremental sync from Settings. The UpdateSkuData
 * override copies icon details from the caches, writes only the SKUs that changed or were matched,
 * and then marks the whole incoming list as available.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Swan;
using WinApp.Common;
using WinApp.Common.Extensions;
using WinApp.Common.Tools;
using WinApp.DataAccess.Core;
using WinApp.Extern.Transfer.Domain;
using WinApp.Models;
using WinApp.Service;
using System;
using WinApp.Class;
using Serilog;
using Solvinix.JalsaDexPb;
namespace WinApp.Extern.Transfer;

[Export]
public class TransferDatabase : TransferData
{
    private readonly SkuService _skuService;
    private readonly HttpUtils _httpUtils;
    public TransferDatabase(SkuService skuService, HttpUtils httpUtils) : base(skuService, httpUtils)
    {
        _skuService = skuService;
        _httpUtils = httpUtils;
    }

    public async Task SyncDataFromDatabase(DatabaseSetting databaseSetting,params string[] parameters)
    {
        // For these two source types nothing is queried in this process.
        if (databaseSetting.Source.DbType is DbTypes.WXSqliteRC or DbTypes.WXSqlite)
        {
            // Sqlite1 reads the saved setting and posts the rows to /api/database/sync, which
            // passes them to SyncDatabase.
            ProcessUtil.RunProcess(WebService.Service.DatabaseService.Sqlite1Path, "--command sync", $"--port {Settings.Instance.AppHttpServerPort}");
            return;
        }
        // The using declaration keeps the connection open until SyncDatabase has been awaited, and
        // disposes it when the method ends.
        using var dbFactory = new DbFactory(databaseSetting.Source);
        Log.Information($"查询数据语句{databaseSetting.Source.DbType}：{databaseSetting.Sql}");
        var data = dbFactory.ExecuteQuery(databaseSetting.Sql, parameters);
        await SyncDatabase(databaseSetting, data);
    }

    public async Task SyncDatabase(DatabaseSetting databaseSetting, IEnumerable<IDictionary<string, object>> data)
    {
        // A null or empty result returns before ClearDemoData runs, so a query that finds nothing
        // leaves the current data, demo rows included, in place.
        if (data == null || !data.Any())
            return;
        ServiceLocator.GetRequiredService<SkuService>().ClearDemoData();
        Log.Information($"数据库返回的数据:{databaseSetting.Sql}");

        // ToList runs the lazy converter once, so the same models are used whichever sync path
        // follows.
        var skuDataList = ConvertToSkuModels(databaseSetting, data).ToList();
        if (Settings.Instance.IsSyncFullData)
        {
            await SyncData(skuDataList, AppDataSourceType.Database);

        }
        else
        {
            await SyncDataIncremental(skuDataList, AppDataSourceType.Database);
        }

    }

    /// <summary>
    /// 迭代器
    /// </summary>
    /// <param name="setting"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    private IEnumerable<SkuModel> ConvertToSkuModels(DatabaseSetting setting, IEnumerable<IDictionary<string, object>> data)
    {
        // Rows are converted lazily with yield return, so each row is mapped only when the caller
        // enumerates the result.
        foreach (var item in data)
        {
            var skuModel = new SkuModel
            {
                SkuCode = item.GetValueOrDefault(setting.Field.SkuCode ?? string.Empty, "")?.ToString(),
                SkuName = item.GetValueOrDefault(setting.Field.SkuName ?? string.Empty, "")?.ToString(),
                SkuItemNo = item.GetValueOrDefault(setting.Field.SkuItemNo ?? string.Empty, "")?.ToString(),
                Pinyin = item.GetValueOrDefault(setting.Field.Pinyin ?? string.Empty, "")?.ToString(),
                PriceUnit = PriceUnit.Weight,
                Status = SkuStatus.Normal,
                IsDeleted = DeleteState.UNDELETED
            };
            // An empty Pinyin column falls back to a pinyin string built from SkuName.
            skuModel.Pinyin = string.IsNullOrEmpty(skuModel.Pinyin) ? skuModel.SkuName.GetPinyinString() : skuModel.Pinyin;

            // Trim only removes leading and trailing whitespace. A code like " 12 3 " becomes "12
            // 3".
            if (skuModel.SkuCode.Any(char.IsWhiteSpace))
            {
                skuModel.SkuCode = skuModel.SkuCode.Trim();
            }
            if (skuModel.SkuItemNo.Any(char.IsWhiteSpace))
            {
                skuModel.SkuItemNo = skuModel.SkuItemNo.Trim();
            }
            // Leading zeros are stripped, for example "00123" becomes "123". A code made only of
            // zeros becomes an empty string.
            if (Settings.Instance.IsZeroRemovedCode && skuModel.SkuCode.StartsWith('0'))
            {
                skuModel.SkuCode = skuModel.SkuCode.TrimStart('0');
            }

            // A missing or unparsable price leaves price at 0.
            double.TryParse(item.GetValueOrDefault(setting.Field.Price ?? string.Empty, 0).ToString(), out var price);
            // When SaleUnit casts to 0 the value is scaled by 100, so 12.5 becomes 1250.
            price = (int)setting.SaleUnit == 0 ? price * 100 : price;
            // 判断单价单位
            var priceMethod = $",{item.GetValueOrDefault(setting.Field.PriceMethod ?? string.Empty, "")},";
            // The checks run in the order PCS, G500, G100, G, and the first match wins. A
            // count-priced item keeps its price unchanged.
            if (!string.IsNullOrWhiteSpace(setting.WeightUnitField.PCS) && $",{setting.WeightUnitField.PCS},".Contains(priceMethod))
            {
                skuModel.PriceUnit = PriceUnit.Count;
            }
            else if (!string.IsNullOrWhiteSpace(setting.WeightUnitField.G500) && $",{setting.WeightUnitField.G500},".Contains(priceMethod))
            {
                // The 500 g, 100 g and 1 g branches scale the price to a 1000 g basis. For
                // example, 600 per 500 g becomes 1200.
                price *= 2;
            }
            else if (!string.IsNullOrWhiteSpace(setting.WeightUnitField.G100) && $",{setting.WeightUnitField.G100},".Contains(priceMethod))
            {
                price *= 10;
            }
            else if (!string.IsNullOrWhiteSpace(setting.WeightUnitField.G) && $",{setting.WeightUnitField.G},".Contains(priceMethod))
            {
                price *= 1000;
            }

            // Rounding is away from zero, so 1234.5 becomes 1235.
            skuModel.Price = (int)Math.Round(price, MidpointRounding.AwayFromZero);
            yield return skuModel;
        }

    }

    /// <summary>
    /// 更新本地数据
    /// </summary>
    /// <param name="executeSqlData"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public override async Task<int> UpdateSkuData(List<SkuModel> executeSqlData, AppDataSourceType type)
    {
        var skuListDelete = new HashSet<string>();
        // SKUs in the delete cache that show up again can get their earlier icon data back.
        var deleteCacheList = await _skuService.GetDeleteCache();
        foreach (var item in executeSqlData)
        {
            // 更新图片信息 - 优先配置缓存图片
            var skuFromCache = SkuService.GetSkuFromCache(item.SkuCode);
            if (skuFromCache != null)
            {
                UpdateIconInfo(item, skuFromCache);
            }
            // The delete-cache copy runs after the live-cache copy, so its icon data wins when a
            // code is in both.
            var updateSku = deleteCacheList.FirstOrDefault(x => x.SkuCode == item.SkuCode);
            if (updateSku != null)
            {
                UpdateIconInfo(item, updateSku);
            }

        }

        // Codes returned by MatchUnconfigured are added to the set, so those SKUs are written even
        // if nothing else about them changed.
        var syncedSkuCodes = await WinApp.Common.AiGrpcHelper.MatchUnconfigured(executeSqlData);
        syncedSkuCodes.ForEach(x => skuListDelete.Add(x));

        foreach (var itemSku in executeSqlData)
        {
            var skucache = SkuService.GetSkuFromCache(itemSku.SkuCode);
            if (skucache != null)
            {
                // An item is skipped only when every compared field matches a cached entry that is
                // not deleted. Pinyin must also be empty or match ignoring case.
                if (string.Equals(itemSku.SkuCode, skucache.SkuCode, StringComparison.Ordinal) &&
                    string.Equals(itemSku.SkuName, skucache.SkuName, StringComparison.Ordinal) &&
                    string.Equals(itemSku.SkuItemNo, skucache.SkuItemNo, StringComparison.Ordinal) &&
                    skucache.IsDeleted == DeleteState.UNDELETED &&
                    object.Equals(itemSku.Price, skucache.Price) &&
                    object.Equals(itemSku.PriceUnit, skucache.PriceUnit))
                {
                    if (string.IsNullOrEmpty(itemSku.Pinyin) || string.Equals(itemSku.Pinyin, skucache.Pinyin, StringComparison.OrdinalIgnoreCase))
                    {
                        Log.Debug($"商品未更新,将跳过数据更新通知{itemSku}");
                        continue;
                    }
                    
                }
                // Changed items take their UnitName from the cached entry.
                itemSku.UnitName = skucache.UnitName;
            }

            // A nonzero version is kept. A zero version is stamped with the current Unix time in
            // seconds.
            itemSku.PriceVersion = itemSku.PriceVersion != 0
                ? itemSku.PriceVersion
                : DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            itemSku.MainVersion = itemSku.MainVersion != 0
                ? itemSku.MainVersion
                : DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            skuListDelete.Add(itemSku.SkuCode);
            Log.Debug($"更新sku到本地：{itemSku}");
        }
        
        // The filter keeps the input order. Duplicate codes in the input are each kept.
        var skuListAdd = executeSqlData.Where(x => skuListDelete.Contains(x.SkuCode)).ToList(); // 用于筛选需要push更新通知到客户端的数据

        //3.2 同步当前Sku到本地DB
        skuListAdd.ForEach(x => SkuService.SkuSyncToDB(x, type));
        //4. 全量更新
        await SkuService.SetSkuAvailable(executeSqlData, SkuDataImportMode.Full);

        // The return value counts only the SKUs written to the local DB.
        return skuListAdd.Count;
    }
    
    
    /// <summary>
    /// 更新SKU图片信息，缓存图片优先级最高
    /// </summary>
    /// <param name="targetSku">要更新的SKU</param>
    /// <param name="sourceSku">数据源SKU</param>
    private static void UpdateIconInfo(SkuModel targetSku, SkuModel sourceSku)
    {
        targetSku.IconName = sourceSku.IconName;
        targetSku.IconPath = sourceSku.IconPath;
        targetSku.IconUrl = sourceSku.IconUrl;
        targetSku.IconStatus = sourceSku.IconStatus;
        targetSku.IconVersion = sourceSku.IconVersion;

        // A non-blank IconPath marks the icon as Configured. Otherwise the source's IconStatus is
        // kept.
        if (!string.IsNullOrWhiteSpace(targetSku.IconPath))
        {
            targetSku.IconStatus = IconStatus.Configured;
        }
    }
}

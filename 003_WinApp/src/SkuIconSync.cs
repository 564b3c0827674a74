/*
 * Uploads a product's icon file to cloud storage and records the uploaded object key on the
 * product as IconUrl. SyncSkuAsync is the entry point: it checks a cached expiry time and either
 * reuses the stored configuration or fetches a new one through FetchStorageConfigAsync, then calls
 * UploadSkuIconAsync. The configuration and its expiry live in static fields, so all calls in the
 * process share one cached set of credentials. A failed upload leaves IconUrl empty rather than
 * pointing at an object that was never stored.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Aliyun.OSS;
using Aliyun.OSS.Common;
using Aliyun.OSS.Common.Authentication;
using Newtonsoft.Json;
using Qiniu.Http;
using Qiniu.IO;
using StringTable;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Tools;
using WinApp.Models;
using WinApp.Service;

internal class SkuIconSync
{
    /// <summary>
    /// Time after which the cached configuration must be fetched again. It stays null until the
    /// first successful fetch, so syncs keep fetching until one succeeds.
    /// </summary>
    private static DateTime? _configExpiresAt;

    /// <summary>
    /// Configuration read by UploadSkuIconAsync. Each fetch replaces it, and a failed fetch sets it
    /// to null.
    /// </summary>
    private static Data _storageConfig;

    /// <summary>
    /// Fetches new configuration and, only on success, marks it valid for 3000 seconds (50 minutes)
    /// and uploads the icon. On failure the expiry keeps its old value (null or already past), so
    /// this SKU is not uploaded and the next SyncSkuAsync call fetches again.
    /// </summary>
    private static async Task RefreshStorageConfigAsync(SkuModel skuModel)
    {
        _storageConfig = await FetchStorageConfigAsync();

        if (_storageConfig != null)
        {
            DateTime d = DateTime.Now;
            _configExpiresAt = d.AddSeconds(3000.0);

            await UploadSkuIconAsync(skuModel);
            Serilog.Log.Debug($"{StringLookup.Decode(~-736303963 ^ 736350388)}{_storageConfig}");
        }
        else
        {
            Serilog.Log.Information(StringLookup.Decode(233158318 ^ 233142968));
        }
    }

    /// <summary>
    /// Builds the object key from keyPrefix, the shop code, the SKU code and the current Unix time,
    /// stores it in IconUrl, then uploads the file from AppConstants.IconsPath. It needs
    /// _storageConfig to be set. If it is null, the reads below throw before objectKey is assigned,
    /// so the outer catch logs the error and leaves IconUrl unchanged.
    /// </summary>
    public static async Task UploadSkuIconAsync(SkuModel skuModel)
    {
        string objectKey = null;
        try
        {
            // With no icon name there is nothing to upload, and IconUrl keeps its current value.
            if (string.IsNullOrEmpty(skuModel.IconName))
            {
                Serilog.Log.Information($"{StringLookup.Decode(2043133571 ^ 2043114179)}{skuModel.SkuName}{StringLookup.Decode(843313970 ^ 843267920)}{skuModel.IconName}{StringLookup.Decode(-1960789622 ^ -1960806928)}");
                return;
            }
            string bucket = _storageConfig.bucket;
            string accessId = _storageConfig.accessId;
            string accessKey = _storageConfig.accessKey;
            string keyPrefix = _storageConfig.keyPrefix;
            string code = Device.Instance.ShopInfo.Code;
            string skuCode = skuModel.SkuCode;
            string token = _storageConfig.token;
            int storageType = _storageConfig.StorageType;
            string domain = _storageConfig.domain;
            string region = _storageConfig.region;
            DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(7, 4);
            defaultInterpolatedStringHandler.AppendFormatted(keyPrefix);
            defaultInterpolatedStringHandler.AppendLiteral(StringLookup.Decode(2043133571 ^ 2043126671));
            defaultInterpolatedStringHandler.AppendFormatted(code);
            defaultInterpolatedStringHandler.AppendLiteral(StringLookup.Decode(-1762189873 ^ -1189221461 ^ 803924840));
            defaultInterpolatedStringHandler.AppendFormatted(skuCode);
            defaultInterpolatedStringHandler.AppendLiteral(StringLookup.Decode(14919256 >> 4 ^ 917885));
            // Seconds since the Unix epoch, so uploads of the same SKU made in different seconds
            // get different keys.
            DateTimeOffset dateTimeOffset = DateTimeOffset.UtcNow;
            defaultInterpolatedStringHandler.AppendFormatted(dateTimeOffset.ToUnixTimeSeconds());
            defaultInterpolatedStringHandler.AppendLiteral(StringLookup.Decode(unchecked(-2126484535 - -170860314) ^ -1955611949));
            // The key is written to the product before the upload, so a failed upload must reset
            // IconUrl; an exception resets it as well.
            skuModel.IconUrl = (objectKey = defaultInterpolatedStringHandler.ToStringAndClear());
            string filePath = Path.Combine(AppConstants.IconsPath, skuModel.IconName);
            // StorageType 1 selects Qiniu, which authorizes with the token alone; any other value
            // falls through to Aliyun OSS.
            if (storageType == 1)
            {
                UploadManager uploadManager = new UploadManager(10485760L, false);
                HttpResult result = await uploadManager.UploadFileAsync(filePath, objectKey, token);
                // Only code 200 counts as success; any other code clears IconUrl.
                if (result.Code == 200)
                {
                    Serilog.Log.Information($"{StringLookup.Decode(288195219 ^ 288181777)}{skuModel.SkuName}{StringLookup.Decode(1659593716 ^ 1659580142)}{skuModel.SkuCode}{StringLookup.Decode(176037053 ^ 176082967)}");
                }
                else
                {
                    skuModel.IconUrl = string.Empty;
                    Serilog.Log.Information($"{StringLookup.Decode(-384125728 ^ -384141222)}{skuModel.SkuName}{StringLookup.Decode(unchecked(808300423 + -1908390469) ^ -1100105640)}{skuModel.SkuCode}{StringLookup.Decode(-1405174320 ^ -1405193940)}");
                }
                return;
            }
            // The token goes in as the OSS security token alongside the access id and key, and
            // domain serves as the client endpoint.
            DefaultCredentialsProvider credentialsProvider = new DefaultCredentialsProvider(new DefaultCredentials(accessId, accessKey, token));
            OssClient ossClient = new OssClient(domain, credentialsProvider, new ClientConfiguration());
            ossClient.SetRegion(region);
            // As with a non-OK status, an exception here clears IconUrl.
            try
            {
                // PutObject is synchronous and blocks this task until the request completes.
                if (ossClient.PutObject(bucket, objectKey, filePath).HttpStatusCode == HttpStatusCode.OK)
                {
                    Serilog.Log.Information($"{StringLookup.Decode(-874894391 ^ -874846523)}{skuModel.SkuName}{StringLookup.Decode(905508656 ^ 905493034)}{skuModel.SkuCode}{StringLookup.Decode(~-585881358 ^ 585833383)}");
                    return;
                }
                skuModel.IconUrl = string.Empty;
                Serilog.Log.Information($"{StringLookup.Decode(59281550 ^ 59268148)}{skuModel.SkuName}{StringLookup.Decode(-1831535547 ^ -1831554721)}{skuModel.SkuCode}{StringLookup.Decode(49617126 ^ 49665050)}");
            }
            catch (Exception e)
            {
                skuModel.IconUrl = string.Empty;
                Serilog.Log.Information($"{StringLookup.Decode(unchecked(-(-382584693)) ^ 382536271)}{e}");
            }
        }
        catch (Exception ex)
        {
            // objectKey is null only if the failure came before IconUrl was written, and in that
            // case the earlier value is kept.
            if (objectKey != null)
            {
                skuModel.IconUrl = string.Empty;
            }
            Serilog.Log.Error($"{StringLookup.Decode(-1588357981 ^ -1588373277)}{skuModel.SkuCode}{StringLookup.Decode(~1951129533 ^ -1951077074)}{ex}");
        }
    }

    /// <summary>
    /// Returns the payload only when the response status is 0. A non-zero status, a failed request
    /// or unparseable JSON all give null, and exceptions are logged. A body that deserializes to
    /// null also ends in the catch, because reading status then throws.
    /// </summary>
    public static async Task<Data> FetchStorageConfigAsync()
    {
        try
        {
            string response = await HttpUtils.HttpGet(Settings.Instance.ApiBaseUrl + StringLookup.Decode(unchecked(2108945353 + -1118775621) ^ 990118168), null, null, 10);
            Root obj = JsonConvert.DeserializeObject<Root>(response);
            return (obj.status == 0) ? obj.Payload : null;
        }
        catch (Exception e)
        {
            DefaultInterpolatedStringHandler defaultInterpolatedStringHandler = new DefaultInterpolatedStringHandler(10, 1);
            defaultInterpolatedStringHandler.AppendLiteral(StringLookup.Decode(-1067396112 ^ -1067444186));
            defaultInterpolatedStringHandler.AppendFormatted(e);
            Serilog.Log.Error(defaultInterpolatedStringHandler.ToStringAndClear());
            return null;
        }
    }

    /// <summary>
    /// Uses the cached configuration while it is fresh and fetches again otherwise. For example,
    /// after a fetch at time T, calls up to T plus 3000 seconds upload directly, and the first call
    /// after that fetches first. A call exactly at the expiry still uses the cache because the
    /// comparison is strictly greater.
    /// </summary>
    internal static async Task SyncSkuAsync(SkuModel sku)
    {
        if (_configExpiresAt.HasValue)
        {
            if (DateTime.Now > _configExpiresAt.Value)
            {
                await RefreshStorageConfigAsync(sku);
            }
            else
            {
                await UploadSkuIconAsync(sku);
            }
        }
        else
        {
            await RefreshStorageConfigAsync(sku);
        }
    }
}

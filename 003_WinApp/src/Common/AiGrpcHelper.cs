/*
 * Matches SKUs to icons through the SDK's gRPC engine and applies the first icon returned for
 * each. MatchUnconfigured keeps only unconfigured SKUs and passes them to IconMatch, which sends
 * each SKU's code and name. For every matched SKU it then sets the status, name, path, URL and
 * version, and fetches the image when no local copy exists. The SKU objects in the caller's list
 * are changed in place, and the codes of those updated are returned.
 */
using NORVANOR.SDK;
using Serilog;
using Solvinix.JalsaDexPb;
using System.IO;
using WinApp.Models;
using WinApp.Service;

namespace WinApp.Common
{
    public sealed class AiGrpcHelper
    {
        internal static async Task<IEnumerable<string>> MatchUnconfigured(List<SkuModel> list)
        {
            if (list.Count == 0)
            {
                // An empty input returns here before the filter and the engine call.
                return Array.Empty<string>();
            }
            list = list.Where(x => x.IconStatus == IconStatus.Unconfigured).ToList();
            return await IconMatch(list);
        }

        /// <summary>
        /// The scale transfer's new and changed SKUs go to the engine, which gives the icon name
        /// and link of each one still unconfigured.
        /// </summary>
        internal static Task<IEnumerable<string>> GetIconNameAndSetAsync(List<SkuModel> list) => MatchUnconfigured(list);

        public static async Task<IEnumerable<string>> IconMatch(List<SkuModel> skuList)
        {
            List<string> skuCodes = new List<string>();
            var skus = skuList.Select(x => new SkuInfo { Code = x.SkuCode, Name = x.SkuName, SpuCode = string.Empty });
            var (data, code, msg) = await NORVANOR.SDK.AiGrpc.Instance.SkuDataIconMatchAsync(skus);
            // Any other status code, or null data, yields an empty result.
            if (code == StatusCode.Success && data != null)
            {
                foreach (var item in data.Data.SkuIconList)
                {
                    Serilog.Log.Information($"大模型匹配结果:{item}");
                    if (item.Sku != null && item.IconList != null)
                    {
                        // Results are linked back by SkuCode; the first SKU with that code is
                        // updated.
                        var sku = skuList.FirstOrDefault(x => x.SkuCode == item.Sku.Code);
                        if (sku != null)
                        {
                            if (item.IconList.Count > 0)
                            {
                                // Only the first icon is used. For example, "a/b/x.png" gives name
                                // "x.png", path "Icons/x.png" and URL prefix + "/a/b/x.png".
                                var pic = item.IconList[0];
                                sku.IconStatus = IconStatus.Configured;
                                sku.IconName = Path.GetFileName(pic);
                                sku.IconPath = $"Icons/{sku.IconName}";
                                sku.IconUrl = data.Data.DownloadUrlPrefix + "/" + pic;
                                // An existing version is kept; only a default zero becomes the
                                // current Unix seconds.
                                sku.IconVersion = sku.IconVersion == default ? DateTimeOffset.UtcNow.ToUnixTimeSeconds() : sku.IconVersion;
                                var localImagePath = Path.Combine(AppConstants.IconsPath, sku.IconName);
                                // Any existing file with the same name counts as present, so it is
                                // not downloaded again.
                                if (!File.Exists(localImagePath))
                                {
                                    SkuService.ImageToLocal(sku.IconUrl, sku.IconName);
                                }
                                skuCodes.Add(sku.SkuCode);
                            }
                        }
                    }
                }
            }
            return skuCodes;
        }
    }
}

/*
 * Sits between the UI and the AI and SKU layers. It forwards scale weights to the AI gRPC client
 * and sends labeling requests after marking the SKU locally. It searches SKUs through SkuService
 * and its cache, and builds price barcodes. A barcode is built in steps. First the unit picks a
 * prefix and the 500 g and kilogram settings rescale weight or price. Then one to three configured
 * segments are formatted and zero-padded. Last, a check digit computed over everything before it
 * is appended. Only Mark needs an instance; the other members are static.
 */
using Serilog;
using Solvinix.JalsaDexPb;
using System.Security.Cryptography;
using System.Text;
using NORVANOR.Common.Enums;
using NORVANOR.SDK;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Common.Extensions;
using WinApp.Common.Setting;
using WinApp.Common.Tools;
using WinApp.Models;
using RetrievalMode = Solvinix.JalsaDexPb.LearningMode;
using WeightStatus = NORVANOR.Common.Enums.WeightStatus;

namespace WinApp.Service
{
    [Export]
    public class MatchingService
    {
        #region 依赖

        /// <summary>
        /// Used only by Mark; every other member reaches SkuService through its static members.
        /// </summary>
        private readonly SkuService _service;

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="service"></param>
        public MatchingService(SkuService service)
        {
            _service = service;
        }

        #endregion


        #region 接口

        /// <summary>
        ///     秒推重量(秒推不是强制匹配秒推)
        /// </summary>
        /// <param name="weight"></param>
        /// <param name="weightStatus"></param>
        /// <param name="forceMatching">强制匹配秒推,意思是跳过了秤的防抖动，直接跟AI推理的</param>
        public static StatusCode PushWeight(int weight, WeightStatus weightStatus, bool forceMatching = false)
        {
            // An inactive device returns an error before anything is sent to the AI client.
            if (!Device.Instance.IsActivated)
            {
                Log.Information("机器为激活终止匹配");
                return StatusCode.ErrDeviceNotActivate;
            }

            try
            {
                // Any exception from the push is logged and reported as ErrInputParam, whatever
                // its real cause.
                AiGrpc.Instance.AiPushWeight(weight, weightStatus.ToSDKStatus(), forceMatching);
                return StatusCode.Success;
            }
            catch (Exception e)
            {
                Log.Error($"{e}");
                return StatusCode.ErrInputParam;
            }
        }

        
        
        /// <summary>
        /// 标注菜品
        /// </summary>
        /// <param name="identifyID">识别记录ID</param>
        /// <param name="mode">学习模式</param>
        /// <param name="skuInfo">菜品信息</param>
        /// <param name="skuSaleInfo">菜品销售信息</param>
        /// <returns>操作结果</returns>
        public async Task<(StatusCode StatusCode, string Msg)> Mark(long identifyID, RetrievalMode mode, SkuInfo skuInfo,
            SkuSaleInfo skuSaleInfo)
        {
            // 设备未激活
            if (!Device.Instance.IsActivated)
                return (StatusCode.ErrDeviceNotActivate, "设备未激活");
            // The SKU is marked locally before the mode is adjusted and before the AI call. So it
            // stays marked even if learning fails.
            await _service.MarkSku(skuInfo.Code);
            // 碎菜按钮
            if (Utils.ContainsAnyKeyword(skuInfo.Name))
            {
                // A name that matches the keyword list forces Shortcut mode and tells the user so.
                mode = RetrievalMode.Shortcut;
                AppVariables.App.Tip("标注成功,标注模式设置为加入单意图", MsgType.Success);
            }

            // 是全局标注模式,使用加入单意图模式标注
            if (Settings.Instance.IsMarkEnabled)
                mode = RetrievalMode.Shortcut;
            // The global mark setting also forces Shortcut, without a tip. The caller's mode is
            // therefore used only when neither override applies.
            return await AiGrpc.Instance.AiLearningAsync(identifyID, mode, skuInfo, skuSaleInfo);
        }

        /// <summary>
        /// 搜索菜品
        /// </summary>
        /// <param name="key">搜索关键字</param>
        /// <returns>搜索结果集合</returns>
        public static IEnumerable<string> Search(string key)
        {
            return SkuService.Search(key);
        }

        /// <summary>
        ///     按单品码搜索菜品
        /// </summary>
        /// <param name="itemNo">单品码</param>
        /// <returns>菜品编码集合</returns>
        internal static IEnumerable<string> SearchByItemNo(string itemNo)
        {
            // Matches the item number exactly and may yield several SKU codes. The query is lazy
            // and reads the cache when it is enumerated.
            return SkuService.SkuCache.Values.Where(x => x.SkuItemNo == itemNo).Select(x => x.SkuCode);
        }

        /// <summary>
        ///     过滤出缓存中存在且未删除的菜品编码
        /// </summary>
        /// <param name="skuCodes">菜品编码集合</param>
        /// <returns>菜品编码集合</returns>
        internal static IEnumerable<string> FilterActiveSkuCodes(IEnumerable<string> skuCodes)
        {
            // Deferred iterator: codes run through the cache only as the result is enumerated.
            // Codes not in the cache, or whose IsDeleted is not the default, are skipped.
            foreach (var code in skuCodes)
            {
                var sku = SkuService.GetSkuFromCache(code);
                if (sku == null || sku.IsDeleted != default) continue;
                yield return sku.SkuCode;
            }
        }

        /// <summary>
        ///     条码生成
        /// </summary>
        /// <param name="unit">单位</param>
        /// <param name="weight">重量g</param>
        /// <param name="price">单价</param>
        /// <param name="totalPrice">总价</param>
        /// <param name="pluCode"></param>
        /// <param name="itemCode">单品码</param>
        /// <returns></returns>
        public static string GetBarCode(PriceUnit unit, int weight, int price, int totalPrice, string pluCode,
            string itemCode)
        {
            // A null item code becomes empty, so a CODE segment pads out to all zeros instead of
            // failing.
            if (string.IsNullOrEmpty(itemCode)) itemCode = string.Empty;
            try
            {
                var setting = Settings.Instance.Barcode;
                var barStr = new StringBuilder(unit == PriceUnit.Weight ? setting.WeightPrefix : setting.CountPrefix);

                if (unit == PriceUnit.Weight)
                {
                    // In 500 g mode without fixed kilogram output, price is halved with integer
                    // division (1999 becomes 999). With fixed kilogram output the weight is
                    // doubled instead (250 becomes 500). Count pricing is left untouched.
                    if ((Settings.Instance.WeightUnit & WeightUnit.EN_500G) == WeightUnit.EN_500G)
                    {
                        if (!Settings.Instance.IsFixedOutputInKG)
                            price /= 2;
                        else
                            weight *= 2;
                    }
                    else
                    {
                        // Outside 500 g mode, fixed kilogram output still doubles the weight.
                        if (Settings.Instance.IsFixedOutputInKG) weight *= 2;
                    }
                }

                // EAN8 uses only the first segment and EAN13 uses the first two. Every other type
                // appends three, so Segments must hold at least three entries for them.
                barStr.Append(GetCodeStr(setting, setting.Segments[0], unit, weight, price, totalPrice, pluCode, itemCode));
                if (setting.Eancode != Eancode.EAN8)
                {
                    barStr.Append(GetCodeStr(setting, setting.Segments[1], unit, weight, price, totalPrice, pluCode, itemCode));
                    if (setting.Eancode != Eancode.EAN13)
                        barStr.Append(GetCodeStr(setting, setting.Segments[2], unit, weight, price, totalPrice, pluCode, itemCode));
                }

                // The check digit is computed over prefix plus segments, then appended, and the
                // whole string is trimmed.
                var result = barStr.Append(GetBarCodeEncoding(barStr.ToString(), setting.CheckDigit)).ToString().Trim();
                Log.Debug($"条码字符串:" + result);
                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including a total price over its limit, is logged and turned into
                // an empty barcode.
                Log.Error("生成条码异常" + ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        ///     获取条码字符串
        /// </summary>
        /// <param name="setting">条码生成设置</param>
        /// <param name="segment">条码段位</param>
        /// <param name="unit">单位</param>
        /// <param name="weight">重量</param>
        /// <param name="price">单价</param>
        /// <param name="totalPrice">总价</param>
        /// <param name="pluCode"></param>
        /// <param name="itemCode">单品码</param>
        /// <returns></returns>
        private static string GetCodeStr(
            BarcodeSetting setting,
            BarcodeSetting.Segment segment,
            PriceUnit unit,
            int weight,
            int price,
            int totalPrice,
            string pluCode,
            string itemCode)
        {
            try
            {
                // An unknown segment type throws; the exception is logged here and rethrown to
                // GetBarCode.
                var str = segment.Type switch
                {
                    SegType.PLU => pluCode,
                    SegType.CODE => itemCode,
                    SegType.PRICE => price.ToString(),
                    SegType.TOTAL_PRICE => AdjustTotalPrice(setting, segment, totalPrice),
                    SegType.WEIGHT => AlignWeight(setting, unit, weight),
                    _ => throw new ArgumentOutOfRangeException()
                };

                // PadLeft only pads and never truncates. With width 5, "12" becomes "00012", but a
                // six-digit value stays six digits.
                str = str.PadLeft((int)segment.Value, '0');
                return str;
            }
            catch (Exception e)
            {
                Log.Error("生成条码错误" + e.Message);
                throw;
            }
        }

        /// <summary>
        ///     调整总价
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="segment"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string AdjustTotalPrice(BarcodeSetting setting, BarcodeSetting.Segment segment, int value)
        {
            var totalPrice = value.ToString();
            if (setting.AmountOffset > 0)
            {
                // Drops AmountOffset trailing digits: 12345 with offset 2 becomes "123". A value
                // shorter than the offset becomes empty.
                totalPrice = totalPrice.Length < setting.AmountOffset
                    ? string.Empty
                    : totalPrice[..^setting.AmountOffset];
            }

            // The trimmed price is checked against the segment width before use.
            if (!CheckTotalPrice(segment, totalPrice)) throw new Exception("总价过高超过限制,请联系上级管理员");

            return totalPrice;
        }

        /// <summary>
        ///     调整重量
        /// </summary>
        /// <param name="setting"></param>
        /// <param name="unit"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string AlignWeight(BarcodeSetting setting, PriceUnit unit, int value)
        {
            var weight = value.ToString();
            if (unit == PriceUnit.Weight && setting.WeightOffset > 0)
            {
                // Weight pricing drops trailing digits, so 1234 with offset 1 becomes "123". Count
                // pricing appends zeros instead, so 3 with offset 2 becomes "300".
                weight = weight.Length < setting.WeightOffset ? string.Empty : weight[..^setting.WeightOffset];
            }
            else if (unit != PriceUnit.Weight && setting.CountOffset > 0)
            {
                weight = weight.PadRight(weight.Length + setting.CountOffset, '0');
            }

            return weight;
        }

        /// <summary>
        ///     校验总价
        /// </summary>
        /// <returns></returns>
        private static bool CheckTotalPrice(BarcodeSetting.Segment segment, string value)
        {
            // An empty or unparsable value passes the check without a limit test.
            if (long.TryParse(value, out var price))
            {
                // Width 5 allows at most 99999.
                var maxTotalPrice = GetMaxTotalPrice((int)segment.Value);
                if (price > maxTotalPrice)
                {
                    AppVariables.App.Tip("checkoutcalcre Warning", MsgType.Error);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        ///     获取最大总价
        /// </summary>
        /// <param name="len"></param>
        /// <returns></returns>
        private static long GetMaxTotalPrice(int len)
        {
            // Largest number that fits in len decimal digits: 10^len - 1.
            return (long)Math.Pow(10, len) - 1;
        }

        /// <summary>
        ///     获取条码校验位
        /// </summary>
        /// <param name="barcode"></param>
        /// <param name="codeType"></param>
        /// <returns></returns>
        private static string GetBarCodeEncoding(string barcode, int codeType)
        {
            try
            {
                // A negative setting means no check digit is appended.
                if (codeType < 0) return string.Empty;
                var t = new int[2];
                // codeType picks which digit positions land in t[0], the sum weighted by 3.
                // Example "12" with codeType 0: t[0]=1, t[1]=2, 3+2=5, check digit (10-5)%10=5.
                // With codeType 1 the roles swap: 2*3+1=7, check digit 3.
                for (var i = 0; i < barcode.Length; i++)
                    t[(i + codeType) % 2] += int.Parse(barcode[i].ToString());
                var checkSum = (10 - (t[0] * 3 + t[1]) % 10) % 10;
                return checkSum.ToString();
            }
            catch (Exception ex)
            {
                // A non-digit character makes int.Parse throw, and the barcode then gets an empty
                // check digit.
                Log.Error($"生成条码检验位异常: {barcode}, {codeType}, {ex.Message}");
            }

            return string.Empty;
        }

        #endregion
    }
}

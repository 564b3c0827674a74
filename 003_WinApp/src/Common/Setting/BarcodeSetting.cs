/*
 * Holds the barcode layout options (EAN type, weight and count prefixes, segment list, check-digit
 * mode and value offsets) and moves them to and from JSON with Newtonsoft. LoadJson returns the
 * deserialized object when the JSON is non-empty and parses. Otherwise it builds a preset chosen
 * by product version, stores it in the shared settings instance and returns it.
 */
using Newtonsoft.Json;
using Serilog;
using System;
using WinApp.Class;
using WinApp.Common.Enums;

namespace WinApp.Common.Setting
{
    public class BarcodeSetting
    {
        // 金额起始位置（从0开始）
        public int AmountOffset
        {
            get => _amountOffset;
            set => _amountOffset = value;
        }

        // 重量起始位置（从0开始）
        public int WeightOffset
        {
            get => _weightOffset;
            set => _weightOffset = value;
        }

        // 件数起始位置（从0开始）
        public int CountOffset
        {
            get => _countOffset;
            set => _countOffset = value;
        }

        // EAN类型
        public Eancode Eancode
        {
            get => _eancode;
            set => _eancode = value;
        }

        // 重量前缀
        public string WeightPrefix
        {
            get => _weightPrefix;
            set => _weightPrefix = value;
        }

        // 数量前缀
        public string CountPrefix
        {
            get => _countPrefix;
            set => _countPrefix = value;
        }

        // 条码段定义
        public Segment[] Segments
        {
            get => _segments;
            set => _segments = value;
        }

        // 校验方式（0=不校验,1=奇偶校验,2=累计和校验）
        public int CheckDigit
        {
            get => _checkDigit;
            set => _checkDigit = value;
        }

        private Eancode _eancode = Eancode.EAN13;
        private string _weightPrefix = "22";
        private string _countPrefix = "23";
        /// <summary>
        /// These initializers act as defaults for any property the JSON leaves out, because
        /// deserialization only sets members that appear in the text.
        /// </summary>
        private Segment[] _segments =[
            new(SegType.PLU),
            new(SegType.TOTAL_PRICE),
            new(SegType.PLU),
        ];
        private int _checkDigit = 1;
        private int _amountOffset;
        private int _weightOffset;
        private int _countOffset;

        public static BarcodeSetting LoadJson(string json)
        {
            try
            {
                // A null or empty string, malformed JSON or a type mismatch all fall through to
                // the preset. The JSON literal null, however, returns null.
                if (!string.IsNullOrEmpty(json))
                    return JsonConvert.DeserializeObject<BarcodeSetting>(json);
            }
            catch (Exception)
            {
                //ignore, use default setting
            }

            // Snack gets a two-segment preset and other versions a three-segment one. Both use
            // offset 7 for amount, weight and count, and give segment Type and Value as enum
            // numbers.
            var defaultSetting = AppVariables.ProductVersion == ProductVersion.Snack 
                ? JsonConvert.DeserializeObject<BarcodeSetting>("{\"Eancode\":\"EAN13\",\"WeightPrefix\":\"22\",\"CountPrefix\":\"23\",\"Segments\":[{\"Type\":47,\"Value\":1},{\"Type\":77,\"Value\":2}],\"CheckDigit\":1,\"AmountOffset\":7,\"WeightOffset\":7,\"CountOffset\":7}")
                : JsonConvert.DeserializeObject<BarcodeSetting>("{\"Eancode\":\"EAN13\",\"WeightPrefix\":\"22\",\"CountPrefix\":\"23\",\"Segments\":[{\"Type\":47,\"Value\":5},{\"Type\":34,\"Value\":5},{\"Type\":47,\"Value\":5}],\"CheckDigit\":1,\"AmountOffset\":7,\"WeightOffset\":7,\"CountOffset\":7}");
            // Only this fallback path writes to the shared settings; a successfully parsed object
            // is returned without being stored there.
            Class.Settings.Instance.Barcode = defaultSetting;
               

            return defaultSetting;
        }

        public string ToString()
        {
            // This produces the same property-name shape that LoadJson reads back.
            return JsonConvert.SerializeObject(this);
        }

        /// <summary>
        /// Pairs a segment type with a SegValue.
        /// </summary>
        public class Segment
        {
            public SegType Type;
            public SegValue Value;

            public Segment(SegType? type)
            {
                // A null type leaves both fields at their zero enum defaults, and a given type
                // gets BIT5. During deserialization Newtonsoft calls this constructor with the
                // JSON Type and then sets Value from the JSON, so a stored Value overrides BIT5.
                if (type.HasValue)
                {
                    Type = type.Value;
                    Value = SegValue.BIT5;
                }
            }
        }
    }
}

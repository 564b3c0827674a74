/*
 * Supported electronic scale models, each with an explicit value and, for most, a label key
 * resolved on the Language resource class. Most makes start their block at a multiple of ten, and
 * several put a Double model one above its single one, e.g. LongFei 60 and LongFeiDouble 61, or
 * JuLong 260 and 261. Since every value is written out, moving a declaration renumbers nothing,
 * and no member is 0, so default(WeightEnums) names no model.
 */
using System.ComponentModel.DataAnnotations;
using WinApp.Resource;

namespace WinApp.Common.Enums
{
    /// <summary>
    /// 电子秤类型
    /// </summary>
    public enum WeightEnums
    {
        [Display(Name = "ScaleAclasOS2", ResourceType = typeof(Language))]
        AclasOS2Dll = 10,

        /// <summary>
        /// The Aclas block is split: 10, 11 and 15 to 23 here, with the OS2 compatible pair at 31
        /// and 32; no member takes 12 to 14 or 22.
        /// </summary>
        [Display(Name = "ScaleAclasCompatibleDoubleWeight", ResourceType = typeof(Language))]
        AclasOS2Double = 11,

        [Display(Name = "ScaleAclasDoubleWeight", ResourceType = typeof(Language))]
        AclasDouble = 15,

        [Display(Name = "ScaleAclasCompatible", ResourceType = typeof(Language))]
        AclasCompatible = 16,

        [Display(Name = "ScaleAclasCompatibleDouble", ResourceType = typeof(Language))]
        AclasCompatibleDouble = 17,

        [Display(Name = "ScaleAclasDoubleWeightV2", ResourceType = typeof(Language))]
        AclasDoubleV2 = 18,

        [Display(Name = "ScaleAclasPBX", ResourceType = typeof(Language))]
        AclasPBX = 19,

        [Display(Name = "ScaleAclasPBXDouble", ResourceType = typeof(Language))]
        AclasPBXDouble = 20,

        [Display(Name = "ScaleAclasPS1DoubleWeight", ResourceType = typeof(Language))]
        AclasPS1Double = 21,

        [Display(Name = "ScaleAclasPS1C2DoubleWeight", ResourceType = typeof(Language))]
        AclasPS1C2Double = 23,

        [Display(Name = "ScaleAclasOS2Compatible", ResourceType = typeof(Language))]
        AclasOS2Compatible = 31,

        [Display(Name = "ScaleAclasOS2CompatibleDouble", ResourceType = typeof(Language))]
        AclasOS2CompatibleDouble = 32,

        /// <summary>
        /// HiStone runs from 40 to 47 and starts with its Double model at 40 rather than a single
        /// one.
        /// </summary>
        [Display(Name = "ScaleHiStoneDoubleWeight", ResourceType = typeof(Language))]
        HiStoneDouble = 40,

        [Display(Name = "ScaleHiStoneHT528", ResourceType = typeof(Language))]
        HiStone528 = 41,

        [Display(Name = "ScaleHiStoneCompatible", ResourceType = typeof(Language))]
        HiStoneCompatible = 42,

        [Display(Name = "ScaleHiStone528E", ResourceType = typeof(Language))]
        HiStone528E = 43,

        [Display(Name = "ScaleHiStoneHT618", ResourceType = typeof(Language))]
        HiStone618 = 44,

        [Display(Name = "ScaleHiStoneHT618DoubleWeight", ResourceType = typeof(Language))]
        HiStone618Double = 45,

        [Display(Name = "ScaleHiStoneHT618DoubleV2Weight", ResourceType = typeof(Language))]
        HiStone618V2Double = 47,

        /// <summary>
        /// This member is valued 46 although it is declared after the 47 member. Enum.GetValues
        /// orders by value, so it lists this member before HiStone618V2Double. Its key starts with
        /// ScaleHAISHI rather than ScaleHiStone.
        /// </summary>
        [Display(Name = "ScaleHAISHIDoubleWeightCompatible", ResourceType = typeof(Language))]
        HiStoneCompatibleDouble = 46,

        [Display(Name = "ScaleLongFei", ResourceType = typeof(Language))]
        LongFei = 60,

        [Display(Name = "ScaleLongFeiDoubleWeight", ResourceType = typeof(Language))]
        LongFeiDouble = 61,

        [Display(Name = "ScaleAurora", ResourceType = typeof(Language))]
        Aurora = 70,

        [Display(Name = "ScaleAuroraDoubleWeight", ResourceType = typeof(Language))]
        AuroraDouble = 71,

        /// <summary>
        /// DaHua 80 is followed by two Acs variants, 81 and its Double at 82.
        /// </summary>
        [Display(Name = "ScaleDaHua", ResourceType = typeof(Language))]
        DaHua = 80,

        [Display(Name = "ScaleDaHuaAcs", ResourceType = typeof(Language))]
        DaHuaAcs = 81,

        [Display(Name = "ScaleDaHuaAcsDoubleWeight", ResourceType = typeof(Language))]
        DaHuaAcsDouble = 82,

        /// <summary>
        /// ZhongKe holds two pairs, 90/91 and the S60 pair 92/93, each with the Double one above
        /// its single model.
        /// </summary>
        [Display(Name = "ScaleZHONGKE", ResourceType = typeof(Language))]
        ZhongKe = 90,

        [Display(Name = "ScaleZHONGKEDoubleWeight", ResourceType = typeof(Language))]
        ZhongKeDouble = 91,

        [Display(Name = "ScaleZHONGKES60", ResourceType = typeof(Language))]
        ZhongKeS60 = 92,

        [Display(Name = "ScaleZHONGKES60DoubleWeight", ResourceType = typeof(Language))]
        ZhongKeS60Double = 93,

        [Display(Name = "ScaleOnePlusOne", ResourceType = typeof(Language))]
        OnePlusOne = 100,

        [Display(Name = "ScaleOnePlusOneDoubleWeight", ResourceType = typeof(Language))]
        OnePlusOneDouble = 101,

        /// <summary>
        /// HengDing (110) takes the key ScaleHengDingold and HengDing1 (111) takes ScaleHengDing,
        /// so label keys do not follow member names.
        /// </summary>
        [Display(Name = "ScaleHengDingold", ResourceType = typeof(Language))]
        HengDing = 110,

        [Display(Name = "ScaleHengDing", ResourceType = typeof(Language))]
        HengDing1 = 111,

        [Display(Name = "ScaleQiHua", ResourceType = typeof(Language))]
        QiHua = 120,

        [Display(Name = "ScaleQiHuaDoubleWeight", ResourceType = typeof(Language))]
        QiHuaDouble = 121,

        //上捷
        [Display(Name = "ScaleSHANGJIE", ResourceType = typeof(Language))]
        SHANGJIE = 130,

        [Display(Name = "ScaleSHANGHENG", ResourceType = typeof(Language))]
        SHANGHENG = 140,

        [Display(Name = "ScaleETSA", ResourceType = typeof(Language))]
        ETSA = 150,

        [Display(Name = "ScaleHuFeng", ResourceType = typeof(Language))]
        HuFeng = 160,

        [Display(Name = "ScaleSunmi", ResourceType = typeof(Language))]
        Sunmi = 170,

        /// <summary>
        /// The ZQ models take 180 to 182 in declaration order.
        /// </summary>
        [Display(Name = "ScaleZQEB", ResourceType = typeof(Language))]
        ZQEB = 180,

        [Display(Name = "ScaleZQDB", ResourceType = typeof(Language))]
        ZQDB = 181,

        [Display(Name = "ScaleZQv2DB", ResourceType = typeof(Language))]
        ZQv2DB = 182,

        [Display(Name = "ScaleABX", ResourceType = typeof(Language))]
        ABX = 190,

        [Display(Name = "ScaleLinLuo", ResourceType = typeof(Language))]
        LinLuo = 200,

        [Display(Name = "ScaleLinLuoDouble", ResourceType = typeof(Language))]
        LinLuoDouble = 201,

        /// <summary>
        /// ToledoFWP 208 and ToledoFBP 209 sit just below Ariva 210, whose key is ScaleToledoAriva;
        /// the member named Toledo is 280.
        /// </summary>
        [Display(Name = "ScaleToledoFWP", ResourceType = typeof(Language))]
        ToledoFWP = 208,

        [Display(Name = "ScaleToledoFBP", ResourceType = typeof(Language))]
        ToledoFBP = 209,

        [Display(Name = "ScaleToledoAriva", ResourceType = typeof(Language))]
        Ariva = 210,

        [Display(Name = "ScaleArivaDoubleWeightV2", ResourceType = typeof(Language))]
        ArivaDoubleV2 = 211,

        [Display(Name = "ScaleBplusWeight", ResourceType = typeof(Language))]
        Bplus = 220,

        [Display(Name = "ScaleChuWei", ResourceType = typeof(Language))]
        ChuWei = 230,

        [Display(Name = "ScaleSiGang", ResourceType = typeof(Language))]
        SiGang = 240,

        /// <summary>
        /// Keys keep their own spelling, e.g. ScaleRONGXING for RongXing, so search the Language
        /// resource by key, not by member name.
        /// </summary>
        [Display(Name = "ScaleRONGXING", ResourceType = typeof(Language))]
        RongXing = 250,

        [Display(Name = "ScaleJuLong", ResourceType = typeof(Language))]
        JuLong = 260,

        [Display(Name = "ScaleJuLongDouble", ResourceType = typeof(Language))]
        JuLongDouble = 261,

        [Display(Name = "ScaleNiKeSi", ResourceType = typeof(Language))]
        NiKeSi = 270,

        [Display(Name = "ScaleNiKeSiDouble", ResourceType = typeof(Language))]
        NiKeSiDouble = 271,

        /// <summary>
        /// Toledo and Ecl carry no Display attribute, so unlike every other member, no localized
        /// label is attached to them.
        /// </summary>
        Toledo = 280,

        Ecl = 290,
    }
}

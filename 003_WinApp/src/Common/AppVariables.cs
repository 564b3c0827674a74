/*
 * Holds the program's shared static state as one global store: mode flags, the application and
 * tip-window objects, the weight unit, the monitoring library, window handles, printer settings,
 * recognition results and a built-in list of demo SKUs. The static constructor fills the demo
 * list, the empty algorithm model list, the handles and the default printer name once, before any
 * member is first used. Every other value keeps its type's default until other code assigns it.
 * Nothing here validates or locks; readers see whatever was written last.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf.Collections;
using Solvinix.JalsaDexPb;
using StringTable;
using NORVANOR.Common.Enums;
using WinApp.LableEdit;
using WinApp.Models;
using WinApp.View;
using Monitor = Interop.hhdspmcLib.Monitoring;

namespace WinApp.Common;

/// <summary>
///     程序公共静态变量（仅限静态）区
/// </summary>
public static class AppVariables
{
    /// <summary>
    /// Backing field for a mode flag; false until set, and changed only through its property or
    /// from inside this class. The three fields below follow the same pattern.
    /// </summary>
    private static bool saveFourPoints;

    private static bool deleteMode;

    private static bool transMode;

    private static bool sendMessage;

    //Application对象
    private static App app;

    //TipWindow对象
    private static TipWindow tipWindow;

    //重量单位
    private static WeightType weightType;

    //监视库
    private static Monitor monitor;

    //算法模型列表
    private static readonly List<AlgorithmModel> algorithmModelList;
    /// <summary>
    /// Public and mutable, so any code may replace the list or edit its entries; the static
    /// constructor seeds it with eight demo items.
    /// </summary>
    public static List<SkuModel> DemoData;
    /// <summary>
    /// Window handle that stays IntPtr.Zero until another part of the program stores the real
    /// handle, so callers can test against Zero to see whether it has been set.
    /// </summary>
    public static IntPtr mainWindowHandle;
    public static IntPtr tipWindowHandle;
    /// <summary>
    /// Never assigned in this class, so it is null until other code stores a reply.
    /// </summary>
    public static AutoSyncGetSelfInfoReply.Types.Data AutoSyncInfo;
    /// <summary>
    /// Null until a printer object is assigned elsewhere; nothing here creates one.
    /// </summary>
    public static RawPrintBase printer;
    /// <summary>
    /// Starts as the decoded default name set in the static constructor and may be overwritten
    /// later.
    /// </summary>
    public static string printerName;
    /// <summary>
    /// Backing field for IsPressedAppZero; its setter is internal, so only this assembly can change
    /// it.
    /// </summary>
    private static bool isPressedAppZero;

    /// <summary>
    /// Null until OssDomain is assigned; read and written only through that property.
    /// </summary>
    private static string ossDomain;
    /// <summary>
    /// Fixed two-byte sequence shared by all callers; readonly fixes only the array reference, so
    /// the same array is returned on every access.
    /// </summary>
    public static readonly byte[] cut = { 0x1D, 0x0C };
    /// <summary>
    /// Backing field for DayCurTable; null until code in this assembly sets it.
    /// </summary>
    private static string dayCurTable;
    /// <summary>
    /// Backing field for TrueCurWeight; 0 until set. The unit is whatever the writer stores.
    /// </summary>
    private static int trueCurWeight;


    /// <summary>
    /// Runs once, before the first access to any member of the class, so DemoData, the model list
    /// and the printer name are ready before any caller reads them.
    /// </summary>
    static AppVariables()
    {
        // The only place the readonly list can be assigned. After this, callers change its
        // contents through AlgorithmModelList but cannot replace it.
        algorithmModelList = new List<AlgorithmModel>();
        // Eight demo entries. Each is flagged Demo, priced by weight and marked undeleted, and
        // each uses the same lookup key for SkuCode and SkuItemNo, so those two values are equal.
        DemoData = new List<SkuModel>
        {
            new()
            {
                // Strings come from the string table by key rather than being written inline; the
                // same pattern fills every text field below.
                SkuCode = StringLookup.Decode(0xA766),
                DemoFlag = LocalDemoFlag.Demo,
                SkuItemNo = StringLookup.Decode(0xA766),
                SkuName = StringLookup.Decode(0xA772),
                PriceUnit = PriceUnit.Weight,
                Price = 539,
                Pinyin = StringLookup.Decode(0xA77A),
                IsDeleted = DeleteState.UNDELETED,
                IconName = StringLookup.Decode(0xA782),
                IconPath = StringLookup.Decode(0xA79A)
            },
            new()
            {
                SkuCode = StringLookup.Decode(0xA7CA),
                DemoFlag = LocalDemoFlag.Demo,
                SkuItemNo = StringLookup.Decode(0xA7CA),
                SkuName = StringLookup.Decode(0xA7D6),
                PriceUnit = PriceUnit.Weight,
                Price = 799,
                Pinyin = StringLookup.Decode(0xA7E0),
                IsDeleted = DeleteState.UNDELETED,
                IconName = StringLookup.Decode(0xA7EA),
                IconPath = StringLookup.Decode(0xA802)
            },
            new()
            {
                SkuCode = StringLookup.Decode(0xA832),
                DemoFlag = LocalDemoFlag.Demo,
                SkuItemNo = StringLookup.Decode(0xA832),
                SkuName = StringLookup.Decode(0xA83E),
                PriceUnit = PriceUnit.Weight,
                Price = 397,
                Pinyin = StringLookup.Decode(0xA84C),
                IsDeleted = DeleteState.UNDELETED,
                IconName = StringLookup.Decode(0xA854),
                IconPath = StringLookup.Decode(0xA86A)
            },
            new()
            {
                SkuCode = StringLookup.Decode(0xA898),
                DemoFlag = LocalDemoFlag.Demo,
                SkuItemNo = StringLookup.Decode(0xA898),
                SkuName = StringLookup.Decode(0xA8A4),
                PriceUnit = PriceUnit.Weight,
                Price = 659,
                Pinyin = StringLookup.Decode(0xA8AC),
                IsDeleted = DeleteState.UNDELETED,
                IconName = StringLookup.Decode(0xA8B4),
                IconPath = StringLookup.Decode(0xA8CC)
            },
            new()
            {
                SkuCode = StringLookup.Decode(0xA8FC),
                DemoFlag = LocalDemoFlag.Demo,
                SkuItemNo = StringLookup.Decode(0xA8FC),
                SkuName = StringLookup.Decode(0xA908),
                PriceUnit = PriceUnit.Weight,
                Price = 199,
                Pinyin = StringLookup.Decode(0xA912),
                IsDeleted = DeleteState.UNDELETED,
                IconName = StringLookup.Decode(0xA91C),
                IconPath = StringLookup.Decode(0xA934)
            },
            new()
            {
                SkuCode = StringLookup.Decode(0xA964),
                DemoFlag = LocalDemoFlag.Demo,
                SkuItemNo = StringLookup.Decode(0xA964),
                SkuName = StringLookup.Decode(0xA970),
                PriceUnit = PriceUnit.Weight,
                Price = 599,
                Pinyin = StringLookup.Decode(0xA978),
                IsDeleted = DeleteState.UNDELETED,
                IconName = StringLookup.Decode(0xA980),
                IconPath = StringLookup.Decode(0xA998)
            },
            new()
            {
                SkuCode = StringLookup.Decode(0xA9C8),
                DemoFlag = LocalDemoFlag.Demo,
                SkuItemNo = StringLookup.Decode(0xA9C8),
                SkuName = StringLookup.Decode(0xA9D4),
                PriceUnit = PriceUnit.Weight,
                Price = 581,
                Pinyin = StringLookup.Decode(0xA9DC),
                IsDeleted = DeleteState.UNDELETED,
                IconName = StringLookup.Decode(0xA9E4),
                IconPath = StringLookup.Decode(0xAA06)
            },
            new()
            {
                SkuCode = StringLookup.Decode(0xAA40),
                DemoFlag = LocalDemoFlag.Demo,
                SkuItemNo = StringLookup.Decode(0xAA40),
                SkuName = StringLookup.Decode(0xAA4C),
                PriceUnit = PriceUnit.Weight,
                Price = 749,
                Pinyin = StringLookup.Decode(0xAA54),
                IsDeleted = DeleteState.UNDELETED,
                IconName = StringLookup.Decode(0xAA5C),
                IconPath = StringLookup.Decode(0xAA74)
            }
        };
        // Explicit reset to Zero, which is also the field's default value.
        mainWindowHandle = IntPtr.Zero;
        tipWindowHandle = IntPtr.Zero;
        // Default printer name; later assignments to printerName replace it.
        printerName = StringLookup.Decode(0xAAA4);
    }

    /// <summary>
    ///     是否保存4个识别点位（第4点位在图片最上，顺时针起）
    /// </summary>
    public static bool SaveFourPoints
    {
        get => saveFourPoints;
        set => saveFourPoints = value;
    }

    /// <summary>
    /// Plain get/set with no side effects; setting the flag only changes what later readers see.
    /// </summary>
    public static bool DeleteMode
    {
        get => deleteMode;
        set => deleteMode = value;
    }
    /// <summary>
    /// 配置传菜模式
    /// </summary>
    public static bool TransMode
    {
        get => transMode;
        set => transMode = value;
    }
    /// <summary>
    /// 是否要强制下发
    /// </summary>
    public static bool SendMessage
    {
        get => sendMessage;
        set => sendMessage = value;
    }
    /// <summary>
    ///     Application对象
    /// </summary>
    public static App App
    {
        get => app;
        set => app = value;
    }

    /// <summary>
    ///     TipWindow对象
    /// </summary>
    public static TipWindow TipWindow
    {
        get => tipWindow;
        set => tipWindow = value;
    }

    /// <summary>
    ///     重量单位
    /// </summary>
    public static WeightType WeightType
    {
        get => weightType;
        set => weightType = value;
    }

    /// <summary>
    ///     监视库
    /// </summary>
    public static Monitor Monitor
    {
        get => monitor;
        set => monitor = value;
    }

    /// <summary>
    ///     算法模型列表
    /// </summary>
    public static List<AlgorithmModel> AlgorithmModelList => algorithmModelList;

    /// <summary>
    ///     是否单重品称
    /// </summary>
    public static bool IsSingleWeight { get; internal set; }

    /// <summary>
    ///     是否已启动Jpos
    /// </summary>
    public static bool IsJposRunning { get; internal set; }

    /// <summary>
    ///     系统默认是否已初始化过SKU
    /// </summary>
    public static bool IsDemoDataDeleted { get; internal set; }

    /// <summary>
    ///     最后一次识别出的Sku
    /// </summary>
    public static RepeatedField<SkuInfo> LastRecognizedSku { get; internal set; }

    /// <summary>
    ///     智能录入是否打开
    /// </summary>
    public static bool IsIntelligentEntry { get; internal set; }

    /// <summary>
    ///     设备型号
    /// </summary>
    public static ProductVersion ProductVersion { get; internal set; }

    /// <summary>
    ///     主页面是否已加载
    /// </summary>
    public static bool IsMainWindowLoaded { get; internal set; }

    /// <summary>
    /// Compares only the major version number. For example, 10.0.19045 gives Major 10, so true;
    /// 6.3.9600 gives Major 6, so false.
    /// </summary>
    public static bool IsWin10 => Environment.OSVersion.Version.Major == 10;

    /// <summary>
    ///     产品单价数量
    /// </summary>
    public static int
        ProductCount { get; internal set; }

    /// <summary>
    /// Publicly readable, but only this assembly can write it.
    /// </summary>
    public static bool IsPressedAppZero
    {
        get => isPressedAppZero;
        internal set => isPressedAppZero = value;
    }

    /// <summary>
    /// Public setter with no checks, so any string, including null, is stored as given.
    /// </summary>
    public static string OssDomain
    {
        get => ossDomain;
        set => ossDomain = value;
    }

    /// <summary>
    /// Publicly readable and written only from inside this assembly; null until assigned.
    /// </summary>
    public static string DayCurTable
    {
        get => dayCurTable;
        internal set => dayCurTable = value;
    }

    /// <summary>
    /// 存储原始的重量值
    /// </summary>
    public static int TrueCurWeight
    {
        // Stored exactly as written, with no conversion.
        get => trueCurWeight;
        internal set => trueCurWeight = value;
    }
}

/*
 * Holds the application's persisted settings as one shared object whose properties load lazily
 * from an ini store and write straight back. Most properties keep a nullable backing field. The
 * first get reads the key named after the property, with a fallback default, and caches the
 * result. The setter updates the field and writes the entry in one expression. Storage comes
 * through IniFile's default section, a few named sections, or its caller-keyed helpers. Some
 * values are kept as JSON, AES-encrypted JSON, enum names or enum ints. A handful of properties
 * skip the cache and read on every get. DemoModeSwitch goes through a SettingsAccessor taken from
 * the IoC container instead. SyncEnable also pushes its value into the POS window view model.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using IniSettings;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;
using SettingsBridge;
using StringTable;
using System;
using System.Collections.Generic;
using System.Windows;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Common.Setting;
using WinApp.Common.Tools;
using WinApp.Extern.Transfer.Domain;
using WinApp.Extern.Transfer.Enums;
using WinApp.Models;
using WinApp.ViewModels;

namespace WinApp.Class
{
    /// <summary>
    /// No constructor is declared, so the implicit public one lets other instances be created. Each
    /// such instance has its own caches over the same ini entries, and values cached in one are not
    /// seen by another.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// Section names for the properties that use ReadFromSection and WriteToIniFile, resolved
        /// once through StringLookup when the type initialises. The cash-monitor, main-window and
        /// sync groups each use one of them.
        /// </summary>
        private static readonly string CashMonitorSection = StringLookup.Decode(35942);
        private static readonly string MainWindowSection = StringLookup.Decode(36084);
        private static readonly string SyncSection = StringLookup.Decode(36268);

        /// <summary>
        /// Shared instance that callers go through. Its setter is private, so outside code cannot
        /// replace it once the type has initialised.
        /// </summary>
        public static Settings Instance { get; private set; } = new Settings();

        private bool? barcodeIn;
        /// <summary>
        /// Pattern used by most properties below. The nullable field stays null until the first
        /// get, which reads the property-named key with false as the fallback. The setter assigns
        /// the field and writes inside one expression, so the cache and the ini get the same value.
        /// </summary>
        public bool BarcodeIn
        {
            get
            {
                barcodeIn ??= IniFile.ReadValue(nameof(BarcodeIn), false);
                return barcodeIn.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(BarcodeIn), (barcodeIn = value).Value);
            }
        }

        private string barcodeInNum;
        /// <summary>
        /// Strings use null as the not-loaded marker. With an empty-string fallback, a missing key
        /// is cached as empty and is not read again.
        /// </summary>
        public string BarcodeInNum
        {
            get
            {
                barcodeInNum ??= IniFile.ReadValue(nameof(BarcodeInNum), string.Empty);
                return barcodeInNum;
            }
            set
            {
                IniFile.WriteString(nameof(BarcodeInNum), barcodeInNum = value);
            }
        }

        /// <summary>
        /// 收银窗口自动关闭时间
        /// </summary>
        private int? hideWindowTime;
        /// <summary>
        /// The setter writes only when the value differs from the cache. Before any get the field
        /// is null, and null != value is true, so the first set always writes. For example, field
        /// null and value 50 writes 50, then setting 50 again writes nothing. The default is 50.
        /// </summary>
        public int HideWindowTime
        {
            get
            {
                hideWindowTime ??= IniFile.ReadValue(nameof(HideWindowTime), 50);
                return hideWindowTime.Value;
            }
            set
            {
                if (hideWindowTime != value)
                {
                    IniFile.WriteValue(nameof(HideWindowTime), (hideWindowTime = value).Value);
                }
            }
        }

        /// <summary>
        /// 最大称重范围
        /// </summary>
        private int? maxWeight;
        /// <summary>
        /// The default is 99999 when the key is missing. As with HideWindowTime, assigning the
        /// cached value again does not touch the ini.
        /// </summary>
        public int MaxWeight
        {
            get
            {
                maxWeight ??= IniFile.ReadValue(nameof(MaxWeight), 99999);
                return maxWeight.Value;
            }
            set
            {
                if (maxWeight != value)
                {
                    IniFile.WriteValue(nameof(MaxWeight), (maxWeight = value).Value);
                }
            }
        }

        /// <summary>
        /// 最小取重范围
        /// </summary>
        private int? minWeight;
        /// <summary>
        /// Unlike MaxWeight, this setter writes on every assignment, even when the value is
        /// unchanged. The default is 20, and nothing here checks it against MaxWeight.
        /// </summary>
        public int MinWeight
        {
            get
            {
                minWeight ??= IniFile.ReadValue(nameof(MinWeight), 20);
                return minWeight.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(MinWeight), (minWeight = value).Value);
            }
        }

        /// <summary>
        /// 单品核价模式
        /// </summary>
        private int? weightVerifyMode;
        /// <summary>
        /// The default is 0 when the key is missing. The int is cached and stored as given, with no
        /// range check in this class.
        /// </summary>
        public int WeightVerifyMode
        {
            get
            {
                weightVerifyMode ??= IniFile.ReadValue(nameof(WeightVerifyMode), 0);
                return weightVerifyMode.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(WeightVerifyMode), (weightVerifyMode = value).Value);
            }
        }
        /// <summary>
        /// 持续称重最小解析克重
        /// </summary>
        private int? appendMinDetectWeight;
        /// <summary>
        /// The default is 10 when the key is missing. Every assignment is written without comparing
        /// against the cache.
        /// </summary>
        public int AppendMinDetectWeight
        {
            get
            {
                appendMinDetectWeight ??= IniFile.ReadValue(nameof(AppendMinDetectWeight), 10);
                return appendMinDetectWeight.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(AppendMinDetectWeight), (appendMinDetectWeight = value).Value);
            }
        }

        /// <summary>
        /// 流量计算模块Http端口
        /// </summary>
        private int? appHttpServerPort;

        /// <summary>
        /// The default is 16890. The value is cached after the first read, so code that captured it
        /// earlier keeps the old number after a set.
        /// </summary>
        public int AppHttpServerPort
        {
            get
            {
                appHttpServerPort ??= IniFile.ReadValue(nameof(AppHttpServerPort), 16890);
                return appHttpServerPort.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(AppHttpServerPort), (appHttpServerPort = value).Value);
            }
        }

        private int? sdkGrpcServerPort;

        /// <summary>
        /// The default is 16891, one above AppHttpServerPort's default. The two ports are read and
        /// written independently, so nothing here keeps them apart.
        /// </summary>
        public int SdkGrpcServerPort
        {
            get
            {
                sdkGrpcServerPort ??= IniFile.ReadValue(nameof(SdkGrpcServerPort), 16891);
                return sdkGrpcServerPort.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(SdkGrpcServerPort), (sdkGrpcServerPort = value).Value);
            }
        }

        /// <summary>
        /// Api 主机Ip
        /// </summary>
        private string apiBaseUrl;

        /// <summary>
        /// Read-only. A null, empty or whitespace ini value falls back to
        /// AppConstants.BASIC_API_URL. The fallback is stored in the field, so later gets return it
        /// without going back to the ini.
        /// </summary>
        public string ApiBaseUrl
        {
            get
            {
                apiBaseUrl ??= IniFile.ReadString(nameof(ApiBaseUrl));
                if (string.IsNullOrWhiteSpace(apiBaseUrl))
                {
                    apiBaseUrl = AppConstants.BASIC_API_URL;
                }
                return apiBaseUrl;
            }
        }

        /// <summary>
        /// 被监听的客显窗口句柄
        /// </summary>
        private string cashMonitorHandle;
        /// <summary>
        /// Kept in the cash-monitor section, not the default one. The setter calls ToString on the
        /// assigned value, so assigning null throws before anything is written.
        /// </summary>
        public string CashMonitorHandle
        {
            get
            {
                cashMonitorHandle ??= IniFile.ReadFromSection(CashMonitorSection, nameof(CashMonitorHandle), string.Empty);
                return cashMonitorHandle;
            }
            set
            {
                IniFile.WriteToIniFile(CashMonitorSection, nameof(CashMonitorHandle), (cashMonitorHandle = value).ToString());
            }
        }

        /// <summary>
        /// 当前监听的客显窗口句柄
        /// </summary>
        private int? cashMonitorHandleIndex;
        /// <summary>
        /// Sits beside the handle in the cash-monitor section, with a default of 0. The setter
        /// writes on every assignment.
        /// </summary>
        public int CashMonitorHandleIndex
        {
            get
            {
                cashMonitorHandleIndex ??= IniFile.ReadFromSection(CashMonitorSection, nameof(CashMonitorHandleIndex), 0);
                return cashMonitorHandleIndex.Value;
            }
            set
            {
                IniFile.WriteToIniFile(CashMonitorSection, nameof(CashMonitorHandleIndex), (cashMonitorHandleIndex = value).Value);
            }
        }

        /// <summary>
        /// 被监听的客显窗口屏幕名
        /// </summary>
        private string cashMonitorScreen;
        /// <summary>
        /// Also kept in the cash-monitor section. Unlike CashMonitorHandle, the setter passes the
        /// string through directly, with no ToString call.
        /// </summary>
        public string CashMonitorScreen
        {
            get
            {
                cashMonitorScreen ??= IniFile.ReadFromSection(CashMonitorSection, nameof(CashMonitorScreen), string.Empty);
                return cashMonitorScreen;
            }
            set
            {
                IniFile.WriteToIniFile(CashMonitorSection, nameof(CashMonitorScreen), cashMonitorScreen = value);
            }
        }

        /// <summary>
        /// 窗口位置
        /// </summary>
        private Point? mainWindowPostision;
        /// <summary>
        /// 主窗口位置
        /// </summary>
        public Point MainWindowPostision
        {
            get
            {
                // The default puts the window at half the primary screen width on the top edge.
                // For example, a 1920-wide primary screen gives (960, 0). The value read is
                // cached.
                mainWindowPostision ??= IniFile.ReadFromSection(MainWindowSection, nameof(MainWindowPostision), new Point(SystemParameters.PrimaryScreenWidth / 2, 0));
                return mainWindowPostision.Value;
            }
            set
            {
                // Writes only when nothing is cached yet or when X or Y differs. Re-assigning the
                // same point leaves the ini alone. Coordinates use exact double equality, so any
                // fractional difference counts as a change.
                if (mainWindowPostision == null ||
                    !(mainWindowPostision.Value.X == value.X && mainWindowPostision.Value.Y == value.Y))
                {
                    IniFile.WriteToIniFile(MainWindowSection, nameof(MainWindowPostision), (mainWindowPostision = value).Value);
                }
            }
        }

        private Point? lockedMainWindowPostision;
        /// <summary>
        /// 主窗口锁定后位置位置
        /// </summary>
        public Point LockedMainWindowPostision
        {
            get
            {
                // The default is (0, 0) when the locked position was never saved. It shares the
                // main-window section with MainWindowPostision but under its own key.
                lockedMainWindowPostision ??= IniFile.ReadFromSection(MainWindowSection, nameof(LockedMainWindowPostision), new Point());
                return lockedMainWindowPostision.Value;
            }
            set
            {
                // Same change check as MainWindowPostision. The first set after start writes
                // because the field is still null.
                if (lockedMainWindowPostision == null ||
                    !(lockedMainWindowPostision.Value.X == value.X && lockedMainWindowPostision.Value.Y == value.Y))
                {
                    IniFile.WriteToIniFile(MainWindowSection, nameof(LockedMainWindowPostision), (lockedMainWindowPostision = value).Value);
                }
            }
        }


        private Size? mainWindowSize;
        /// <summary>
        /// 主窗口大小
        /// </summary>
        public Size MainWindowSize
        {
            get
            {
                // The default size comes from AppConstants.POS_MIN_WIDTH and POS_MIN_Height. It is
                // stored in the main-window section.
                mainWindowSize ??= IniFile.ReadFromSection(MainWindowSection, nameof(MainWindowSize), new Size(AppConstants.POS_MIN_WIDTH, AppConstants.POS_MIN_Height));
                return mainWindowSize.Value;
            }
            set
            {
                // Compares Width and Height exactly. An identical size skips the write, while a
                // first set with an empty cache always writes.
                if (mainWindowSize == null ||
                    !(mainWindowSize.Value.Width == value.Width && mainWindowSize.Value.Height == value.Height))
                {
                    IniFile.WriteToIniFile(MainWindowSection, nameof(MainWindowSize), (mainWindowSize = value).Value);
                }
            }
        }


        /// <summary>
        /// 提示窗口的位置
        /// </summary>
        private Point? tipWindowPostision;
        /// <summary>
        /// 提示窗口的位置
        /// </summary>
        public Point TipWindowPostision
        {
            get
            {
                // Uses the same default formula as the main window: half the primary screen width,
                // at Y 0. It is stored under its own key in the main-window section.
                tipWindowPostision ??= IniFile.ReadFromSection(MainWindowSection, nameof(TipWindowPostision), new Point(SystemParameters.PrimaryScreenWidth / 2, 0));
                return tipWindowPostision.Value;
            }
            set
            {
                // Same skip-if-unchanged rule as the window position setters.
                if (tipWindowPostision == null ||
                    !(tipWindowPostision.Value.X == value.X && tipWindowPostision.Value.Y == value.Y))
                {
                    IniFile.WriteToIniFile(MainWindowSection, nameof(TipWindowPostision), (tipWindowPostision = value).Value);
                }
            }
        }

        /// <summary>
        /// 无感支付是否开启
        /// </summary>
        private bool? syncEnable;
        public bool SyncEnable
        {
            get
            {
                // The value is read as text and parsed with bool.TryParse. A missing key, an empty
                // string or anything other than true or false in any letter case gives false.
                if (syncEnable == null)
                {
                    var s = IniFile.ReadFromSection(SyncSection, nameof(SyncEnable), "");
                    syncEnable = bool.TryParse(s, out var isinit1) ? isinit1 : false;
                }
                return syncEnable.Value;
            }
            set
            {
                // The chained assignment sets IsForeverChangePriceEnabled on the POS window view
                // model first, then caches the same value. ViewModelLocator.PosWindowViewModel
                // must therefore be usable before this setter runs. The ini then gets the bool's
                // text, which is the form the getter parses.
                syncEnable = ViewModelLocator.PosWindowViewModel.IsForeverChangePriceEnabled = value;
                IniFile.WriteToIniFile(SyncSection, nameof(SyncEnable), value.ToString());
            }
        }

        /// <summary>
        /// 数据同步周期
        /// </summary>
        private SyncCycle? syncCycle;
        public SyncCycle SyncCycle
        {
            get
            {
                // Stored in the sync section as an int and cast back without validation. An int
                // with no matching SyncCycle member comes back as that raw number. The default is
                // SyncCycle.Start.
                syncCycle ??= (SyncCycle)IniFile.ReadFromSection(SyncSection, nameof(SyncCycle), (int)SyncCycle.Start);
                return syncCycle.Value;
            }
            set
            {
                IniFile.WriteToIniFile(SyncSection, nameof(SyncCycle), (int)(syncCycle = value));
            }
        }

        /// <summary>
        /// SyncDatabaseSetting
        /// </summary>
        private DatabaseSetting databaseSetting;
        public DatabaseSetting DatabaseSetting
        {
            get
            {
                if (databaseSetting == null)
                {
                    // Stored as AES-encrypted JSON in the sync section, and an empty entry leaves
                    // the field null. If decryption or deserialisation throws, the exception is
                    // dropped, null is returned, and the next get reads the ini again.
                    var str = IniFile.ReadFromSection(SyncSection, nameof(DatabaseSetting), string.Empty);
                    if (!string.IsNullOrEmpty(str))
                    {
                        try
                        {
                            var json = Utils.AesDecrypt(str);
                            databaseSetting = JsonConvert.DeserializeObject<DatabaseSetting>(json)!;
                        }
                        catch (Exception)
                        { }
                    }
                }
                return databaseSetting;

            }
            set
            {
                // The cache is set before serialising. If encrypting or writing throws, later gets
                // in this run still return the new object while the ini keeps its old text.
                databaseSetting = value;
                try
                {
                    var str = JsonConvert.SerializeObject(value);
                    if (!string.IsNullOrEmpty(str))
                    {
                        var secret = Utils.AesEncrypt(str);
                        IniFile.WriteToIniFile(SyncSection, nameof(DatabaseSetting), secret);
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// LastSyncTimef
        /// </summary>
        private string lastSyncTime;
        public string LastSyncTime
        {
            get
            {
                // The same lazy read, written as one expression. The time is kept as the stored
                // text, with no date parsing here.
                return lastSyncTime ?? (lastSyncTime = IniFile.ReadFromSection(SyncSection, nameof(LastSyncTime), string.Empty));
            }
            set
            {
                // ToString on the assigned value means a null assignment throws before the write.
                IniFile.WriteToIniFile(SyncSection, nameof(LastSyncTime), (lastSyncTime = value).ToString());
            }
        }

        /// <summary>
        /// 上次学习日期
        /// </summary>
        private string lastLearnDateSyncTime;
        public string LastLearnDateSyncTime
        {
            get
            {
                // Same pattern as LastSyncTime, in the sync section with an empty-string fallback.
                return lastLearnDateSyncTime ?? (lastLearnDateSyncTime = IniFile.ReadFromSection(SyncSection, nameof(LastLearnDateSyncTime), string.Empty));
            }
            set
            {
                IniFile.WriteToIniFile(SyncSection, nameof(LastLearnDateSyncTime), (lastLearnDateSyncTime = value).ToString());
            }
        }

        /// <summary>
        /// 鼠标上次位置
        /// </summary>
        private Point cursorPoint = new Point(-1, -1);

        /// <summary>
        /// The field starts at (-1, -1), and an X of -1 marks it as not yet loaded, so the first
        /// get reads the ini.
        /// </summary>
        public Point CursorPoint
        {
            get
            {
                if (cursorPoint.X == -1)
                {
                    cursorPoint = new Point();
                    // The stored form is "X,Y". Text that does not split into exactly two parts
                    // leaves (0, 0). Each half that fails double.TryParse keeps 0, so "120,abc"
                    // gives (120, 0).
                    var items = IniFile.ReadString(nameof(CursorPoint)).Split(',');
                    if (items.Length == 2)
                    {
                        if (double.TryParse(items[0], out var x))
                        {
                            cursorPoint.X = x;
                        }
                        if (double.TryParse(items[1], out var y))
                        {
                            cursorPoint.Y = y;
                        }
                    }
                }
                return cursorPoint;
            }
            set
            {

                cursorPoint = value;
                // Written as interpolated "X,Y" text, the form the getter splits on the comma.
                IniFile.WriteString(nameof(CursorPoint), $"{value.X},{value.Y}");
            }
        }

        /// <summary>
        /// 码枪等待延迟毫秒 84
        /// </summary>
        private int? barcodeOutputBeforeDelay;
        public int BarcodeOutputBeforeDelay
        {
            get
            {
                // A missing value falls back to 350. Anything above 1000 is cut down on read, so a
                // stored 1500 is returned as 1000 and the field then holds 1000. The ini keeps
                // 1500 until the setter runs again.
                barcodeOutputBeforeDelay ??= IniFile.ReadIntOrDefault(nameof(BarcodeOutputBeforeDelay), 350);
                if (barcodeOutputBeforeDelay > 1000)
                {
                    barcodeOutputBeforeDelay = 1000;
                }
                return barcodeOutputBeforeDelay.Value;
            }
            set
            {
                // The setter does not clamp. A value over 1000 is written and cached as given, and
                // it is only reduced the next time the getter runs.
                IniFile.WriteValue(nameof(BarcodeOutputBeforeDelay), barcodeOutputBeforeDelay = value);
            }
        }

        /// <summary>
        /// 智能延迟
        /// </summary>
        private int? intelligentDelay;
        public int IntelligentDelay
        {
            get
            {
                // Read through ReadIntOrDefault with a fallback of 100, then cached.
                intelligentDelay ??= IniFile.ReadIntOrDefault(nameof(IntelligentDelay), 100);
                return intelligentDelay.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IntelligentDelay), (intelligentDelay = value).Value);
            }
        }

        /// <summary>
        /// 码枪输出双击
        /// </summary>
        private bool? barcodeOutputDoubleClick;
        public bool BarcodeOutputDoubleClick
        {
            get
            {
                // The default is false. The value is cached after the first read.
                barcodeOutputDoubleClick ??= IniFile.ReadValue(nameof(BarcodeOutputDoubleClick),false);
                return barcodeOutputDoubleClick.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(BarcodeOutputDoubleClick), (barcodeOutputDoubleClick = value).Value);
            }
        }



        /// <summary>
        /// 主动监听模式
        /// </summary>
        private ActiveMode? activeMode;
        public ActiveMode ActiveMode
        {
            get
            {
                // The enum is stored as its int in the default section, with ActiveMode.MouseClick
                // as the default. An int with no matching member is cast through unchanged.
                activeMode ??= (ActiveMode)IniFile.ReadIntOrDefault(nameof(ActiveMode), (int)ActiveMode.MouseClick);
                return activeMode.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(ActiveMode), (int)(activeMode = value));
            }
        }

        /// <summary>
        /// 码枪输出方式
        /// </summary>
        private BarcodeOutputModeEnums? barcodeOutputMode;
        public BarcodeOutputModeEnums BarcodeOutputMode
        {
            get
            {
                // Stored as an int, with BarcodeOutputModeEnums.Simulate as the default. The
                // setter writes the cast int of the newly cached value.
                barcodeOutputMode ??= (BarcodeOutputModeEnums)IniFile.ReadIntOrDefault(nameof(BarcodeOutputMode), (int)BarcodeOutputModeEnums.Simulate);
                return barcodeOutputMode.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(BarcodeOutputMode), (int)(barcodeOutputMode = value));
            }
        }

        /// <summary>
        /// 条码输出模拟输入间隔。 15
        /// </summary>
        private int? barcodeOutputSimulateInterval;
        public int BarcodeOutputSimulateInterval
        {
            get
            {
                // Read through the caller-keyed helper, which takes the default first and the key
                // name second. The default here is 0.
                barcodeOutputSimulateInterval ??= IniFile.ReadCallerInt(0, nameof(BarcodeOutputSimulateInterval));
                return barcodeOutputSimulateInterval.Value;
            }
            set
            {
                IniFile.WriteCallerValue((barcodeOutputSimulateInterval = value).Value, nameof(BarcodeOutputSimulateInterval));
            }
        }

        /// <summary>
        /// 底层粘贴输入间隔
        /// </summary>
        private int? barcodeOutputPasteInterval;
        public int BarcodeOutputPasteInterval
        {
            get
            {
                // The default is 0. The setter writes the int's text with WriteString rather than
                // WriteValue.
                barcodeOutputPasteInterval ??= IniFile.ReadIntOrDefault(nameof(BarcodeOutputPasteInterval), 0);
                return barcodeOutputPasteInterval.Value;
            }
            set
            {
                IniFile.WriteString(nameof(BarcodeOutputPasteInterval), (barcodeOutputPasteInterval = value).ToString());
            }
        }

        private BarcodeSetting barcode;

        public BarcodeSetting Barcode
        {
            get
            {
                // Stored as JSON under the lowercase key "barcode", the field name and not the
                // property name. BarcodeSetting.LoadJson builds the object from whatever text is
                // read.
                if (barcode == null)
                {
                    var json = IniFile.ReadString(nameof(barcode));
                    barcode = BarcodeSetting.LoadJson(json);
                }
                return barcode;
            }
            set
            {

                // Persists value.ToString(), so BarcodeSetting's ToString has to produce text that
                // LoadJson accepts. A null value throws before the write.
                IniFile.WriteString(nameof(barcode), (barcode = value).ToString());
            }
        }

        /// <summary>
        /// 条码测试
        /// </summary>
        private string barcodeTest;
        public string BarcodeTest
        {
            get
            {
                // Read-only and cached after the first ReadString call. With no setter, the value
                // can only change in the ini itself.
                barcodeTest ??= IniFile.ReadString(nameof(BarcodeTest));
                return barcodeTest;
            }
        }

        /// <summary>
        /// 请求设备名称
        /// </summary>
        public string DeviceName
        {
            get
            {
                // No backing field. Every get reads IniFile again with an empty-string default,
                // and every set writes straight through.
                return IniFile.ReadValue(nameof(DeviceName), string.Empty);
            }
            set
            {
                IniFile.WriteString(nameof(DeviceName), value);
            }
        }

        /// <summary>
        /// 按键音提示
        /// </summary>
        private bool? isKeySoundEnabled;
        public bool IsKeySoundEnabled
        {
            get
            {
                // The default is true when the key is missing. The value is cached after the first
                // read.
                isKeySoundEnabled ??= IniFile.ReadValue(nameof(IsKeySoundEnabled), true);
                return isKeySoundEnabled.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsKeySoundEnabled), (isKeySoundEnabled = value).Value);
            }
        }

     
        /// <summary>
        /// 语音播报商品价格
        /// </summary>
        private bool? voicePlayPrice;
        public bool VoicePlayPrice
        {
            get
            {
                // The default is true. Each assignment updates the cache and writes.
                voicePlayPrice ??= IniFile.ReadValue(nameof(VoicePlayPrice), true);
                return voicePlayPrice.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(VoicePlayPrice), (voicePlayPrice = value).Value);
            }

        }

        /// <summary>
        /// 语音播放商品名
        /// </summary>
        private bool? voicePlayName;
        public bool VoicePlayName
        {
            get
            {
                // The default is true, the same as VoicePlayPrice, and it is stored under its own
                // key.
                voicePlayName ??= IniFile.ReadValue(nameof(VoicePlayName), true);
                return voicePlayName.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(VoicePlayName), (voicePlayName = value).Value);
            }
        }

        /// <summary>
        /// 重量单位
        /// </summary>
        private WeightUnit? weightUnit;
        public WeightUnit WeightUnit
        {
            get
            {
                // Stored as an int, with WeightUnit.EN_KG as the default. Unknown ints are cast
                // through unchanged.
                weightUnit ??= (WeightUnit)IniFile.ReadIntOrDefault(nameof(WeightUnit), (int)WeightUnit.EN_KG);
                return weightUnit.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(WeightUnit), (int)(weightUnit = value));
            }
        }

        /// <summary>
        /// 传输重量单位
        /// </summary>
        public TransferWeightUnit TransferWeightUnit
        {
            get
            {
                // Not cached. The stored int is narrowed to a byte before the enum cast, so in the
                // default unchecked context only its low eight bits count. For example, 257 is
                // read as 1.
                return (TransferWeightUnit)(byte)IniFile.ReadIntOrDefault(nameof(TransferWeightUnit), (byte)TransferWeightUnit.EN_KG);
            }
            set
            {
                // Written as the enum's byte value, widened to int for WriteValue.
                IniFile.WriteValue<int>(nameof(TransferWeightUnit), (byte)value);
            }
        }
        /// <summary>
        /// 库存单位换算
        /// </summary>
        private WeightSetting? weightData;
        public WeightSetting WeightData
        {
            get
            {
                // The key is the field name "weightData", not the property name. As with Barcode,
                // the text is handed to LoadJson, and the setter writes value.ToString().
                if (weightData == null)
                {
                    var value = IniFile.ReadString(nameof(weightData));
                    weightData = WeightSetting.LoadJson(value);
                }
                return weightData;
            }
            set
            {
                IniFile.WriteString(nameof(weightData), (weightData = value).ToString());
            }
        }

        /// <summary>
        /// 输出个数
        /// </summary>
        private int? outputNum;

        public int OutputNum
        {
            get
            {
                // The default is 3 when the key is missing.
                outputNum ??= IniFile.ReadValue(nameof(OutputNum), 3);
                return outputNum.Value;
            }
            set
            {
                // The explicit cast turns the freshly assigned int? back into int for WriteValue.
                IniFile.WriteValue(nameof(OutputNum), (int)(outputNum = value));
            }
        }

        /// <summary>
        /// 价格和数量小数点类型
        /// </summary>
        private NumPointType? priceType;
        public NumPointType NumPointType
        {
            get
            {
                // Cached in the field priceType and stored as the enum's name. If Enum.TryParse
                // fails, including on a missing key, the value falls back to NumPointType.YXX.
                // Numeric text also parses, even to a number with no matching member.
                if (priceType == null)
                {
                    var value = IniFile.ReadString(nameof(NumPointType));
                    priceType = Enum.TryParse<NumPointType>(value, out var result) ? result : NumPointType.YXX;
                }
                return priceType.Value;
            }
            set
            {
                // Writes the enum's name, the form the getter parses.
                IniFile.WriteString(nameof(NumPointType), (priceType = value).ToString());
            }
        }

        /// <summary>
        /// 小数处理方式
        /// </summary>
        private RemType? remType;
        public RemType RemType
        {
            get
            {
                if (remType == null)
                {
                    var value = IniFile.ReadString(nameof(RemType));
                    // Same name-based storage as NumPointType. Text that does not parse falls back
                    // to RemType.SISHEWURU.
                    remType = Enum.TryParse<RemType>(value, out var result) ? result : RemType.SISHEWURU;
                }
                return remType.Value;
            }
            set
            {
                IniFile.WriteString(nameof(RemType), (remType = value).ToString());
            }
        }

        /// <summary>
        /// 是否打开过键盘
        /// </summary>
        private bool? isKeyboardOpen;
        public bool IsKeyboardOpen
        {
            get
            {
                // The default is false. The value is cached after the first read.
                isKeyboardOpen ??= IniFile.ReadValue(nameof(IsKeyboardOpen), false);
                return isKeyboardOpen.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsKeyboardOpen), (isKeyboardOpen = value).Value);
            }
        }

        private bool? isBootStartEnabled;
        public bool? IsBootStartEnabled
        {
            get
            {
                // Three states. The getter ignores the cache, reads the ini on every call with a
                // null default, and overwrites the field each time. Null comes back when IniFile
                // falls to that default, and the setter can store null as well.
                isBootStartEnabled = IniFile.ReadValue<bool?>(nameof(IsBootStartEnabled), null);
                return isBootStartEnabled;
            }
            set
            {
                IniFile.WriteValue(nameof(IsBootStartEnabled), isBootStartEnabled = value);
            }
        }

        /// <summary>
        /// 零双击打印
        /// </summary>
        private bool? isZeroPrint;
        public bool IsZeroPrint
        {
            get
            {
                // The default is false. The value is cached.
                isZeroPrint ??= IniFile.ReadValue(nameof(IsZeroPrint), false);
                return isZeroPrint.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsZeroPrint), (isZeroPrint = value).Value);
            }
        }

        /// <summary>
        /// 显示最新条码
        /// </summary>
        private bool? isShowBarcode;
        public bool IsShowBarcode
        {
            get {
                // The default is false. The value is cached.
                isShowBarcode ??= IniFile.ReadValue(nameof(IsShowBarcode), false);
                return isShowBarcode.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsShowBarcode), (isShowBarcode = value).Value);
            }
        }

        /// <summary>
        /// 提示信息是否显示
        /// </summary>
        private bool? isTipShow;
        public bool IsTipShow
        {
            get
            {
                // Parsed from text with bool.TryParse rather than read through ReadValue. A
                // missing or unparsable entry gives true.
                isTipShow ??= bool.TryParse(IniFile.ReadString(nameof(IsTipShow)), out var value) ? value : true;
                return isTipShow.Value;
            }
            set
            {
                // Writes the bool's text, the form the getter parses.
                IniFile.WriteString(nameof(IsTipShow), (isTipShow = value).ToString());
            }
        }

        /// <summary>
        /// 称重时间间隔。 80
        /// </summary>
        public int WeightTimeInterval
        {
            get
            {
                // Not cached. The default is 100, and each get goes back to IniFile.
                return IniFile.ReadIntOrDefault(nameof(WeightTimeInterval), 100);
            }
            set
            {
                IniFile.WriteValue(nameof(WeightTimeInterval), value);
            }
        }


        /// <summary>
        /// 去除条码中零
        /// </summary>
        public bool IsZeroRemovedCode
        {
            get
            {
                // Not cached. Each get reads the ini with false as the fallback.
                return IniFile.ReadValue(nameof(IsZeroRemovedCode), false);
            }
            set
            {
                IniFile.WriteValue(nameof(IsZeroRemovedCode), value);
            }
        }

        /// <summary>
        /// 固定输出重量单位为kg
        /// </summary>
        public bool IsFixedOutputInKG
        {
            get
            {
                // Not cached. Each get reads the ini with false as the fallback.
                return IniFile.ReadValue(nameof(IsFixedOutputInKG), false);
            }
            set
            {
                IniFile.WriteValue(nameof(IsFixedOutputInKG), value);
            }
        }

        /// <summary>
        /// 是否同步全量商品数据
        /// </summary>
        private bool? isSyncFullData;
        public bool IsSyncFullData
        {
            get
            {
                if (isSyncFullData == null)
                {
                    var s = IniFile.ReadString(nameof(IsSyncFullData));
                    // Parsed with bool.TryParse. A missing or unparsable entry gives true, unlike
                    // most flags here, which default to false.
                    isSyncFullData = bool.TryParse(s, out var result) ? result : true;
                }
                return isSyncFullData.Value;
            }
            set
            {
                IniFile.WriteString(nameof(IsSyncFullData), (isSyncFullData = value).ToString());
            }
        }

        /// <summary>
        /// 默认单位
        /// </summary>
        private string unitName;

        public string UnitName
        {
            get
            {
                if (unitName == null)
                {
                    unitName = IniFile.ReadString(nameof(UnitName));
                }
                return unitName;
            }
            set
            {
                // ToString on the assigned value means a null assignment throws before the write.
                IniFile.WriteString(nameof(UnitName), (unitName=value).ToString());
            }
        } 

        /// <summary>
        /// 远程采集服务器IP地址
        /// </summary>
        public string LearnDataServerIPAddress
        {
            get
            {
                // Not cached. Each get reads the ini with an empty-string fallback.
                return IniFile.ReadValue(nameof(LearnDataServerIPAddress), string.Empty);
            }
            set
            {
                IniFile.WriteString(nameof(LearnDataServerIPAddress), value);
            }
        }

        /// <summary>
        /// 称重+收银  模式下的判断条件
        /// </summary>
        private int erpHandlerType;

        public int ErpHandlerType
        {
            get
            {
                // Zero is both the not-loaded marker and the default. While the stored value is 0,
                // every get calls IniFile again. A nonzero value is cached after its first read.
                if (erpHandlerType == 0)
                {
                    erpHandlerType = IniFile.ReadCallerValue(0, nameof(ErpHandlerType));
                }
                return erpHandlerType;
            }
            set
            {
                // Writes on every assignment through the caller-keyed helper, after caching the
                // value.
                IniFile.WriteCallerValue(erpHandlerType = value, nameof(ErpHandlerType));
            }
        }

        /// <summary>
        /// Erp列表
        /// </summary>
        public List<ErpInfo> erpInfoList;
        public List<ErpInfo> ErpInfoList
        {
            get
            {
                try
                {
                    if (erpInfoList == null)
                    {
                        // When the key is missing, the fallback JSON comes from StringLookup. The
                        // read and the parse both sit in the try block. Any failure is logged
                        // through Serilog and a new empty list is returned without being cached,
                        // so the field stays null and the next get tries again.
                        var json = IniFile.ReadValue(nameof(ErpInfoList), StringLookup.Decode(37272));
                        erpInfoList = JsonConvert.DeserializeObject<List<ErpInfo>>(json);
                    }
                    return erpInfoList;
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error($"ErpInfoList:{ex}");
                    return new List<ErpInfo>();
                }
            }
            set
            {
                // A null assignment is ignored, so neither the cache nor the ini changes.
                // Otherwise the list is cached by reference and its JSON is written. In-place
                // edits made later reach the ini only if the list is assigned again.
                if (value != null)
                {
                    erpInfoList = value;
                    var json = JsonConvert.SerializeObject(value);
                    if (!string.IsNullOrEmpty(json))
                    {
                        IniFile.WriteString(nameof(ErpInfoList), json);
                    }
                }
            }
        }

        /// <summary>
        /// 窗口锁定状态
        /// </summary>
        public bool IsWindowLocked
        {
            get
            {
                // Not cached. Each get reads the ini with false as the fallback.
                return IniFile.ReadValue(nameof(IsWindowLocked), false);
            }
            set
            {
                IniFile.WriteValue(nameof(IsWindowLocked), value);
            }
        }

        /// <summary>
        /// 更新类型
        /// </summary>
        public UpdateType UpdateType
        {
            get
            {
                // Not cached. The enum is read as an int with UpdateType.PopupUpdate as the
                // default.
                return (UpdateType)IniFile.ReadIntOrDefault(nameof(UpdateType), (int)UpdateType.PopupUpdate);
            }
            set
            {
                IniFile.WriteValue(nameof(UpdateType), (int)value);
            }
        }


        /// <summary>
        /// 在满足连续时落地打印。 80
        /// </summary>
        private int? printAtStableNum;
        public int PrintAtStableNum
        {
            get
            {
                // The default is 0. The setter's null-forgiving operator only quiets the nullable
                // check on the value just assigned.
                printAtStableNum ??= IniFile.ReadValue(nameof(PrintAtStableNum), 0);
                return printAtStableNum.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(PrintAtStableNum), (printAtStableNum = value)!.Value);
            }
        }

        /// <summary>
        /// 标签设置
        /// </summary>
        private TemplateSetting? templateSetting;
        public TemplateSetting? TemplateSetting
        {
            get
            {
                // The ini is read on every get, but the object is parsed only once. After the
                // first non-null read, later reads only decide between returning null and
                // returning the cached object, so new text in the ini is not parsed again.
                var json = IniFile.ReadCallerValue(string.Empty, nameof(TemplateSetting));
                if (json ==null)
                {
                    return null;
                }
                templateSetting ??= TemplateSetting.LoadJson(json);
                return templateSetting;
            }
            set
            {
                // Null assignments are ignored, so this setter cannot clear a stored template.
                if (value == null)
                {
                    return;
                }
                // Persists value.ToString(), which TemplateSetting.LoadJson must be able to read
                // back.
                IniFile.WriteString(nameof(TemplateSetting), (templateSetting = value).ToString());
            }
        }

        /// <summary>
        /// 显示编辑按钮
        /// </summary>
        private bool? isShowEditButton;
        public bool IsShowEditButton
        {
            get
            {
                // The default is true. The value is cached.
                isShowEditButton ??= IniFile.ReadValue(nameof(IsShowEditButton), true);
                return isShowEditButton.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsShowEditButton), (isShowEditButton = value).Value);
            }
        }

        /// <summary>
        /// 一键换价格按钮
        /// </summary>
        private bool? isShowPriceButton;
        public bool IsShowPriceButton
        {
            get
            {
                // The default is true. The value is cached.
                isShowPriceButton ??= IniFile.ReadValue(nameof(IsShowPriceButton), true);
                return isShowPriceButton.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsShowPriceButton), (isShowPriceButton = value).Value);
            }
        }

        /// <summary>
        /// 一键清零按钮
        /// </summary>
        private bool? isShowDeleteButton;
        public bool IsShowDeleteButton
        {
            get
            {
                // The default is false, unlike the other button flags beside it.
                isShowDeleteButton ??= IniFile.ReadValue(nameof(IsShowDeleteButton), false);
                return isShowDeleteButton.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsShowDeleteButton), (isShowDeleteButton = value).Value);
            }
        }

        /// <summary>
        /// 显示去皮
        /// </summary>
        private bool? isShowPeeled;
        public bool IsShowPeeled
        {
            get
            {
                // The default is true. The value is cached.
                isShowPeeled ??= IniFile.ReadValue(nameof(IsShowPeeled), true);
                return isShowPeeled.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsShowPeeled), (isShowPeeled = value).Value);
            }
        }

        /// <summary>
        /// 一键去皮按钮
        /// </summary>
        private bool? isShowPeeledButton;
        public bool IsShowPeeledButton
        {
            get
            {
                // The default is true. The value is cached.
                isShowPeeledButton ??= IniFile.ReadValue(nameof(IsShowPeeledButton), true);
                return isShowPeeledButton.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsShowPeeledButton), (isShowPeeledButton = value).Value);
            }
        }

        /// <summary>
        /// 标签使用,  卸载模块无需处理
        /// </summary>
        private bool? isMarkEnabled;
        public bool IsMarkEnabled
        {
            get
            {
                // The default is false. The value is cached.
                isMarkEnabled ??= IniFile.ReadValue(nameof(IsMarkEnabled), false);
                return isMarkEnabled.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsMarkEnabled), (isMarkEnabled = value).Value);
            }
        }

        private HashSet<string> keywords;
        /// <summary>
        /// 标签使用,  卸载模块无需处理
        /// </summary>
        public HashSet<string> Keywords
        {
            get
            {
                // Stored as AES-encrypted JSON, like DatabaseSetting. A missing or empty entry
                // gives a new empty set. A decrypt or parse failure is dropped and leaves the
                // field null, so this getter can return null and will read the ini again on the
                // next get.
                if (keywords == null)
                {
                    var s = IniFile.ReadValue(nameof(Keywords), string.Empty);
                    if (string.IsNullOrEmpty(s))
                    {
                        keywords = new HashSet<string>();
                    }
                    else
                    {
                        try
                        {
                            var json = Utils.AesDecrypt(s);
                            keywords = JsonConvert.DeserializeObject<HashSet<string>>(json);
                        }
                        catch (Exception)
                        { }

                    }
                }
                return keywords;
            }
            set
            {
                // The cache is replaced before encrypting. If serialising, encrypting or writing
                // throws, the exception is dropped and the ini keeps its previous text.
                keywords = value;
                try
                {
                    var str = JsonConvert.SerializeObject(value);
                    if (!string.IsNullOrEmpty(str))
                    {
                        var secret = Utils.AesEncrypt(str);
                        IniFile.WriteString(nameof(Keywords), secret);
                    }
                }
                catch (Exception) { }
            }
        }



        /// <summary>
        /// 预加载称重盘, 
        /// ERP STYPE 16 盘封装 帐套  117
        /// </summary>
        private int? presetPeelWeight;
        public int PresetPeelWeight
        {
            get
            {
                // The default is 0. The value is cached and written on every assignment.
                presetPeelWeight ??= IniFile.ReadValue(nameof(PresetPeelWeight), 0);
                return presetPeelWeight.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(PresetPeelWeight), (presetPeelWeight = value).Value);
            }
        }

        /// <summary>
        /// 安装步骤已完成
        /// </summary>
        private bool? isInstallStepOvered;
        public bool IsInstallStepOvered
        {
            get {
                // The default is false. The value is cached.
                isInstallStepOvered ??= IniFile.ReadValue(nameof(IsInstallStepOvered), false);
                return isInstallStepOvered.Value;
            }
            set {
                IniFile.WriteValue(nameof(IsInstallStepOvered), (isInstallStepOvered = value).Value);
            }
        }

        /// <summary>
        /// 称重到拍照延迟
        /// </summary>
        private int? weightDetectCameraDelay;
        public int WeightDetectCameraDelay
        {
            get
            {
                // The default is 0. The value is cached.
                weightDetectCameraDelay ??= IniFile.ReadValue(nameof(WeightDetectCameraDelay), 0);
                return weightDetectCameraDelay.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(WeightDetectCameraDelay), (weightDetectCameraDelay = value).Value);
            }
        }
        /// <summary>
        /// 预拍照开关
        /// </summary>
        private bool? preLearnSwitch;
        public bool PreLearnSwitch
        {
            get {
                // The default is true. The value is cached.
                preLearnSwitch ??= IniFile.ReadValue(nameof(PreLearnSwitch), true);
                return preLearnSwitch.Value;
            }
            set {
                IniFile.WriteValue(nameof(PreLearnSwitch), (preLearnSwitch = value).Value);
            }
        }

        /// <summary>
        /// 当前打印模板名称。 模板 RP001.1 标准 66x38 水牌。 === 不同需求可以绑定不同的模板进行打印
        /// </summary>
        private string currentTemplate;

        public string CurrentTemplate
        {
            get
            {
                // Cached after the first ReadString call, which is also what a missing key yields.
                currentTemplate ??= IniFile.ReadString(nameof(CurrentTemplate));
                return currentTemplate;
            }
            set
            {
                // ToString on the assigned value means a null assignment throws before the write.
                IniFile.WriteString(nameof(CurrentTemplate), (currentTemplate = value).ToString());
            }
        }


        /// <summary>
        /// 键盘宽度500 高 220
        /// </summary>
        private double? keyboardHeight;
        public double KeyboardHeight
        {
            get
            {
                // The default scales AppConstants.POS_MIN_WIDTH by 439/1366 in double arithmetic,
                // since the d suffix avoids integer division. For example, a width of 1366 would
                // give 439, and 683 would give 219.5.
                keyboardHeight ??= IniFile.ReadValue(nameof(KeyboardHeight), AppConstants.POS_MIN_WIDTH * 439d / 1366);
                return keyboardHeight.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(KeyboardHeight), (keyboardHeight = value).Value);
            }
        }

        /// <summary>
        /// 虚拟磅秤端口号配置
        /// </summary>
        private string jposPort;
        public string JposPort
        {
            get
            {
                // The fallback text comes from StringLookup when the key is missing. It is then
                // cached like a read value.
                jposPort ??= IniFile.ReadValue(nameof(JposPort), StringLookup.Decode(41654));
                return jposPort;
            }
            set
            {
                IniFile.WriteString(nameof(JposPort), jposPort = value);
            }
        }


        /// <summary>
        /// 是否显示安装窗口
        /// </summary>
        private bool? showInstallWindow;
        public bool ShowInstallWindow
        {
            get
            {
                // The default is false. The value is cached.
                showInstallWindow ??= IniFile.ReadValue(nameof(ShowInstallWindow), false);
                return showInstallWindow.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(ShowInstallWindow), (showInstallWindow = value).Value);
            }
        }

        private int? clickDelay;
        public int ClickDelay
        {
            get
            {
                // The default is 200. The value is cached.
                clickDelay ??= IniFile.ReadValue(nameof(ClickDelay), 200);
                return clickDelay.Value;
            }
            set
            {
                // The early return skips the write when the value equals the cache. Before any get
                // the field is null, so the first set always writes.
                if (clickDelay == value)
                {
                    return;
                }
                IniFile.WriteValue(nameof(ClickDelay), (clickDelay = value).Value);
            }
        }

        /// <summary>
        /// 计数单位
        /// </summary>
        public CountPriceUnit? displayCountUnit;
        public CountPriceUnit DisplayCountUnit
        {
            get
            {
                // Read through the caller-keyed int helper, with CountPriceUnit.Default as the
                // fallback. The backing field is public, so outside code can bypass this cache.
                displayCountUnit ??= (CountPriceUnit)IniFile.ReadCallerInt((int)CountPriceUnit.Default, nameof(DisplayCountUnit));
                return displayCountUnit.Value;
            }
            set
            {
                IniFile.WriteCallerValue((int)(displayCountUnit = value), nameof(DisplayCountUnit));
            }
        }

        /// <summary>
        /// (电子摄像头)端口
        /// </summary>
        private string syPosPort;
        public string SyPosPort
        {
            get
            {
                // The fallback text comes from StringLookup and is passed as the caller helper's
                // default.
                syPosPort ??= IniFile.ReadCallerValue(StringLookup.Decode(41730), nameof(SyPosPort));
                return syPosPort;
            }
            set
            {
                IniFile.WriteCallerValue(syPosPort = value, nameof(SyPosPort));
            }
        }

        /// <summary>
        /// 自动同步到未知设备 auto_sync_device_info
        /// </summary>
        private string autoSyncDeviceInfo;
        public string AutoSyncDeviceInfo
        {
            get
            {
                // A plain cached string. The setter writes it without any ToString call.
                autoSyncDeviceInfo ??= IniFile.ReadString(nameof(AutoSyncDeviceInfo));
                return autoSyncDeviceInfo;
            }
            set
            {
                IniFile.WriteString(nameof(AutoSyncDeviceInfo), autoSyncDeviceInfo = value);
            }
        }

        /// <summary>
        /// 同步群ID
        /// </summary>
        private string syncGroupID;
        public string SyncGroupID
        {
            get
            {
                // A plain cached string, stored in the default section.
                syncGroupID ??= IniFile.ReadString(nameof(SyncGroupID));
                return syncGroupID;
            }
            set
            {
                IniFile.WriteString(nameof(SyncGroupID), syncGroupID = value);
            }
        }

        /// <summary>
        /// 是否有群设备
        /// </summary>
        private bool? isHaveSyncGroup;
        public bool IsHaveSyncGroup
        {
            get
            {
                // The default is false. The value is cached.
                isHaveSyncGroup ??= IniFile.ReadValue(nameof(IsHaveSyncGroup), false);
                return isHaveSyncGroup.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsHaveSyncGroup), (isHaveSyncGroup = value).Value);
            }
        }

        private AutoSyncCycle? autoSyncCycle;
        /// <summary>
        /// 同步配置
        /// </summary>
        public AutoSyncCycle AutoSyncCycle { 
            get
            {
                // Stored as an int in the sync section, with AutoSyncCycle.Every24H as the
                // default. It is separate from SyncCycle, which also lives in that section.
                autoSyncCycle ??= (AutoSyncCycle)IniFile.ReadFromSection(SyncSection, nameof(AutoSyncCycle), (int)AutoSyncCycle.Every24H);
                return autoSyncCycle.Value;
            }
            set
            {
                IniFile.WriteToIniFile(SyncSection, nameof(AutoSyncCycle), (int)(autoSyncCycle = value));
            }
        }

        /// <summary>
        /// 全屏台面
        /// </summary>
        private bool? isFreshDesktop;
        public bool IsFreshDesktop { 
            get
            {
                // The default is false. The value is cached.
                isFreshDesktop ??= IniFile.ReadValue(nameof(IsFreshDesktop), false);
                return isFreshDesktop.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsFreshDesktop), (isFreshDesktop = value).Value);
            }
        }

        /// <summary>
        /// 是否开启了价签追踪
        /// </summary>
        private bool? isPriceTagOpened;
        public bool IsPriceTagOpened
        {
            get {
                // The default is false. The value is cached.
                isPriceTagOpened ??= IniFile.ReadValue(nameof(IsPriceTagOpened), false);  
                return isPriceTagOpened.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsPriceTagOpened), (isPriceTagOpened = value).Value);
            }
        }
        /// <summary>
        /// 内网地址
        /// </summary>
        private string erpIpAddress;
        public string ErpIpAddress
        {
            get
            {
                // The fallback is AppConstants.BasicErpServerIp, which is cached when the key is
                // missing.
                erpIpAddress ??= IniFile.ReadValue(nameof(ErpIpAddress), AppConstants.BasicErpServerIp);
                return erpIpAddress;
            }
            set
            {
                IniFile.WriteString(nameof(ErpIpAddress), erpIpAddress = value);
            }
        }

        /// <summary>
        /// Resolved from Ioc.Default on every access. GetRequiredService throws
        /// InvalidOperationException when SettingsAccessor is not registered, so DemoModeSwitch
        /// only works once the container is set up.
        /// </summary>
        private static SettingsAccessor SettingsService => Ioc.Default.GetRequiredService<SettingsAccessor>();

        /// <summary>
        /// 演示模式开关
        /// </summary>
        private bool? demomodeswitch;
        public bool DemoModeSwitch
        {
            get
            {

                // The only setting routed through SettingsAccessor instead of IniFile. The default
                // is false, and the value is cached after the first read.
                demomodeswitch ??= SettingsService.Get(false, nameof(DemoModeSwitch));
                return demomodeswitch.Value;
            }
            set
            {
                SettingsService.Set(demomodeswitch = value, nameof(DemoModeSwitch));
            }
        }

        /// <summary>
        /// 标签打印开关
        /// </summary>
        private bool? isLablePrint;
        public bool IsLablePrint
        {
            get
            {
                // The default is false. The value is cached.
                isLablePrint ??= IniFile.ReadValue(nameof(IsLablePrint), false);
                return isLablePrint.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsLablePrint), (isLablePrint = value).Value);
            }
        }

        /// <summary>
        /// 标签保存根目录
        /// </summary>
        private string lableTemplate;
        public string LableTemplate
        {
            get
            {
                // Cached after the first ReadString call.
                lableTemplate ??= IniFile.ReadString(nameof(LableTemplate));
                return lableTemplate;
            }
            set
            {
                IniFile.WriteString(nameof(LableTemplate), lableTemplate = value);
            }
        }

        /// <summary>
        /// 主窗口是否显示
        /// </summary>
        private bool? isShowMainWindow;
        public bool IsShowMainWindow
        {
            get
            {
                // The default is true. The value is cached.
                isShowMainWindow ??= IniFile.ReadValue(nameof(IsShowMainWindow), true);
                return isShowMainWindow.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsShowMainWindow), (isShowMainWindow = value).Value);
            }
        }

        /// <summary>
        /// 不需要扫描快捷键
        /// </summary>
        private bool? isDisableShortcutKeys;
        public bool IsDisableShortcutKeys
        {
            get
            {
                // The default is false. The value is cached.
                isDisableShortcutKeys ??= IniFile.ReadValue(nameof(IsDisableShortcutKeys), false);
                return isDisableShortcutKeys.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsDisableShortcutKeys), (isDisableShortcutKeys = value).Value);
            }
        }

        /// <summary>
        /// 当前打印机
        /// </summary>
        private PrinterType? curPrinter;
        public PrinterType CurPrinter
        {
            get
            {
                // Stored as an int. The default is the PrinterType member named in this line, and
                // unknown ints are cast through unchanged.
                curPrinter ??= (PrinterType)IniFile.ReadIntOrDefault(nameof(CurPrinter), (int)PrinterType.PaiDa);
                return curPrinter.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(CurPrinter), (int)(curPrinter = value));
            }
        }

        /// <summary>
        /// 开启ERP无线传输
        /// </summary>
        private bool? isEnableErpWirelessTrans;
        public bool IsEnableErpWirelessTrans
        {
            get
            {
                // The default is false. The value is cached.
                isEnableErpWirelessTrans ??= IniFile.ReadValue(nameof(IsEnableErpWirelessTrans), false);
                return isEnableErpWirelessTrans.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsEnableErpWirelessTrans), (isEnableErpWirelessTrans = value).Value);
            }
        }


        /// <summary>
        /// ERP无线传输远程地址
        /// </summary>
        private string erpWirelessTransAddress;
        public string ErpWirelessTransAddress
        {
            get {
                // The default joins the ERP server IP constant with the suffix ":9978" into one
                // address string.
                erpWirelessTransAddress ??= IniFile.ReadValue(nameof(ErpWirelessTransAddress), AppConstants.BasicErpServerIp + ":9978");
                return erpWirelessTransAddress;
            }
            set
            {
                IniFile.WriteString(nameof(ErpWirelessTransAddress), erpWirelessTransAddress = value);
            }
        }
        /// <summary>
        /// 当前称重协议
        /// </summary>
        public WeightEnums? curWeightProtocol;
        public WeightEnums CurWeightProtocol
        {
            get {
                // Read through the caller-keyed int helper, with WeightEnums.Ecl as the default.
                // The backing field is public.
                curWeightProtocol ??= (WeightEnums)IniFile.ReadCallerInt((int)WeightEnums.Ecl, nameof(CurWeightProtocol));
                return curWeightProtocol.Value;
            }
            set
            {
                IniFile.WriteCallerValue((int)(curWeightProtocol = value), nameof(CurWeightProtocol));
            }
        }

        /// <summary>
        /// 是否使用虚拟串口
        /// false 物理串口
        /// true 虚拟串口
        /// </summary>
        private bool? isUsingVirtualSerialPort;
        public bool IsUsingVirtualSerialPort
        { 
            get
            {
                // The default is false, which selects the physical-port case described above.
                isUsingVirtualSerialPort ??= IniFile.ReadCallerValue(false, nameof(IsUsingVirtualSerialPort));
                return isUsingVirtualSerialPort.Value;
            }
            set
            {
                IniFile.WriteCallerValue((isUsingVirtualSerialPort = value).Value, nameof(IsUsingVirtualSerialPort));
            }
        }

        /// <summary>
        /// 允许全选
        /// </summary>
        private bool? isEnableSelectAll;
        public bool IsEnableSelectAll
        {
            get {
                // The default is true. The value is cached.
                isEnableSelectAll ??= IniFile.ReadValue(nameof(IsEnableSelectAll), true);
                return isEnableSelectAll.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsEnableSelectAll), (isEnableSelectAll = value).Value);
            }
        }

        /// <summary>
        /// 是否显示价格
        /// </summary>
        private bool? isShowPrice;
        public bool IsShowPrice
        {
            get
            {
                // The default is true. The value is cached.
                isShowPrice ??= IniFile.ReadValue(nameof(IsShowPrice), true);
                return isShowPrice.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(IsShowPrice), (isShowPrice = value).Value);
            }
        }

        private string lnkName;
        /// <summary>
        /// 调度中心启动程序的名
        /// </summary>
        public string LnkName
        {
            get
            {
                // Read through the caller-keyed helper with an empty-string default.
                lnkName ??= IniFile.ReadCallerValue(string.Empty, nameof(LnkName));
                return lnkName;
            }
            set
            {
                IniFile.WriteCallerValue(lnkName = value, nameof(LnkName));
            }
        }


        /// <summary>
        /// 最后修订时间 绑定的模板类型情况
        /// </summary>
        private long? skuModelVersion;
        public long SkuModelVersion
        {
            get {
                // The 0L default makes the generic read work on long values.
                skuModelVersion ??= IniFile.ReadValue(nameof(SkuModelVersion), 0L);
                return skuModelVersion.Value;
            }
            set
            {
                // Writes only when the value differs from the cache. The first set before any get
                // always writes.
                if (skuModelVersion != value)
                {
                    IniFile.WriteValue(nameof(SkuModelVersion), (skuModelVersion = value).Value);
                }
            }
        }

        private int countIntervalTime;

        public int CountIntervalTime
        {
            get
            {
                // Zero marks the value as not loaded, while the default is 100, so a missing key
                // yields 100 and is cached. A stored 0 is read again on every get.
                if (countIntervalTime == 0)
                {
                    countIntervalTime = IniFile.ReadCallerValue(100, nameof(CountIntervalTime));
                }
                return countIntervalTime;
            }
            set
            {
                // Skips the write when the value equals the current field.
                if (countIntervalTime != value)
                {
                    IniFile.WriteCallerValue(countIntervalTime = value, nameof(CountIntervalTime));
                }
            }
        }

        private string startWithSpecifyCode;
        /// <summary>
        /// 编码
        /// </summary>
        public string StartWithSpecifyCode
        {
            get
            {
                // Read through the caller-keyed helper with an empty-string default, then cached.
                startWithSpecifyCode ??= IniFile.ReadCallerValue(string.Empty, nameof(StartWithSpecifyCode));
                return startWithSpecifyCode;
            }
            set
            {
                // Compares against the field. Before any get the field is null, so a non-null
                // first assignment writes.
                if (startWithSpecifyCode != value)
                {
                    IniFile.WriteCallerValue(startWithSpecifyCode = value, nameof(StartWithSpecifyCode));
                }
            }
        }



        private string fixedLength;
        public string FixedLength
        {
            get
            {
                // The default is the literal pattern text on this line. The field caches whatever
                // string is read, and nothing here parses it.
                fixedLength ??= IniFile.ReadCallerValue("6/8-10/12-13", nameof(FixedLength));
                return fixedLength;
            }
            set
            {
                if (fixedLength != value)
                {
                    IniFile.WriteCallerValue(fixedLength = value, nameof(FixedLength));
                }
            }
        }

        private bool? isNormalOutput;
        /// <summary>
        /// 非固定输出模式
        /// </summary>
        public bool IsNormalOutput
        {
            get
            {
                // The default is true, read through the caller-keyed helper.
                isNormalOutput ??= IniFile.ReadCallerValue(true, nameof(IsNormalOutput));
                return isNormalOutput.Value;
            }
            set
            {
                IniFile.WriteCallerValue((isNormalOutput = value).Value, nameof(IsNormalOutput));
            }
        }



        /// <summary>
        /// sku获取模式
        /// </summary>
        public SkuGetType? skuGetType;
        public SkuGetType SkuGetType
        {
            get
            {
                // The default is the raw int 1 cast to SkuGetType, not a named member. The backing
                // field is public.
                skuGetType ??= (SkuGetType)IniFile.ReadCallerInt(1, nameof(SkuGetType));
                return skuGetType.Value;
            }
            set
            {
                IniFile.WriteCallerValue((int)(skuGetType = value), nameof(SkuGetType));
            }
        }

        private bool noPassWin32Message;
        /// <summary>
        /// 无需处理win32 消息
        /// </summary>
        public bool NoPassWin32Message
        {
            get
            {
                // False doubles as the not-loaded marker. While the setting is false, every get
                // reads IniFile again, and once true is read it stays cached.
                if (!noPassWin32Message)
                {
                    noPassWin32Message = IniFile.ReadCallerValue(false, nameof(NoPassWin32Message));
                }

                return noPassWin32Message;
            }
            set
            {
                if (noPassWin32Message != value)
                {
                    IniFile.WriteCallerValue(noPassWin32Message = value, nameof(NoPassWin32Message));
                }
            }
        }
        private bool isEnableScaleTransfer;
        /// <summary>
        /// 开启磅秤主动识别
        /// </summary>
        public bool IsEnableScaleTransfer
        {
            get
            {
                // Same false-as-unloaded scheme with a default of true. A missing key yields true
                // and is cached.
                if (!isEnableScaleTransfer)
                {
                    isEnableScaleTransfer = IniFile.ReadCallerValue(true, nameof(IsEnableScaleTransfer));
                }
                return isEnableScaleTransfer;
            }
            set
            {
                // Compared with the loaded value: false in the field only means "not loaded".
                if (IsEnableScaleTransfer != value)
                {
                    IniFile.WriteCallerValue(isEnableScaleTransfer = value, nameof(IsEnableScaleTransfer));
                }
            }
        }

        private List<int> historyTareList;
        /// <summary>
        /// 历史皮重
        /// </summary>
        public List<int> HistoryTareList
        {
            get {
                if (historyTareList == null)
                {
                    // Stored as a JSON int array under a literal key, with "[]" as the default. A
                    // null result from deserialising, as from the text "null", is replaced by an
                    // empty list.
                    historyTareList = JsonConvert.DeserializeObject<List<int>>(IniFile.ReadCallerValue("[]", "HistoryTareList"));
                    if (historyTareList == null)
                    {
                        historyTareList = new List<int>();
                    }
                }

                return historyTareList;
            }
            set
            {
                // Compares references only. Assigning the same list instance after editing it in
                // place skips the write, so a changed list has to arrive as a new instance to be
                // saved.
                if (historyTareList != value)
                {
                    historyTareList = value;
                    IniFile.WriteCallerValue(JsonConvert.SerializeObject(value), "HistoryTareList");
                }
            }
        }

        /// <summary>
        /// 重量显示的小数位数
        /// </summary>
        private int? weightDecimalDigits;
        public int WeightDecimalDigits
        {
            get
            {
                // The default is 2. The value is cached.
                weightDecimalDigits ??= IniFile.ReadValue(nameof(WeightDecimalDigits), 2);
                return weightDecimalDigits.Value;
            }
            set
            {
                IniFile.WriteValue(nameof(WeightDecimalDigits), (weightDecimalDigits = value).Value);
            }
        }

        /// <summary>
        /// F1-F3 快捷键对应的商品编码
        /// </summary>
        private string productShortcutKeyF1;
        public string ProductShortcutKeyF1
        {
            get
            {
                // Each shortcut key has its own cached string and key, with an empty-string
                // default.
                productShortcutKeyF1 ??= IniFile.ReadValue(nameof(ProductShortcutKeyF1), string.Empty);
                return productShortcutKeyF1;
            }
            set
            {
                IniFile.WriteString(nameof(ProductShortcutKeyF1), productShortcutKeyF1 = value);
            }
        }

        private string productShortcutKeyF2;
        public string ProductShortcutKeyF2
        {
            get
            {
                // Same pattern as ProductShortcutKeyF1, under its own key.
                productShortcutKeyF2 ??= IniFile.ReadValue(nameof(ProductShortcutKeyF2), string.Empty);
                return productShortcutKeyF2;
            }
            set
            {
                IniFile.WriteString(nameof(ProductShortcutKeyF2), productShortcutKeyF2 = value);
            }
        }

        private string productShortcutKeyF3;
        public string ProductShortcutKeyF3
        {
            get
            {
                // Same pattern as ProductShortcutKeyF1, under its own key.
                productShortcutKeyF3 ??= IniFile.ReadValue(nameof(ProductShortcutKeyF3), string.Empty);
                return productShortcutKeyF3;
            }
            set
            {
                IniFile.WriteString(nameof(ProductShortcutKeyF3), productShortcutKeyF3 = value);
            }
        }
    }
}

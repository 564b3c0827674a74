/*
 * Holds the state behind a settings screen as a CommunityToolkit MVVM view model, spanning scale
 * serial-port options, barcode and weight-unit choices, camera preview and alignment marks, ERP
 * sync, software installation steps and printer and device options. Every field marked
 * [ObservableProperty] is turned by the toolkit's source generator into a public property that
 * raises PropertyChanged, which is why the class is partial; the unmarked fields get no generated
 * property or notification. Initial values are set in the field initializers when an instance is
 * created. The one static field is shared by every instance.
 */
using Solvinix.JalsaDexPb;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO.Ports;
using System.Threading;
using System.Windows.Media;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Controls;
using WinApp.Models;
using WinApp.Service;
using CommunityToolkit.Mvvm.ComponentModel;

namespace WinApp.ViewModels
{
    [Export]
    public partial class SettingViewModel:ObservableObject
    {
        /// <summary>
        /// Readonly with no initializer, so it can only be assigned in a constructor and stays null
        /// otherwise.
        /// </summary>
        private readonly SkuService skuService;
        /// <summary>
        /// One token source is created with each instance and is shared by whatever work this view
        /// model starts through it.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new System.Threading.CancellationTokenSource();
        /// <summary>
        /// Initial values come from the primary monitor size in pixels, read once when the instance
        /// is created; on a 1920 by 1080 screen zoomLevel starts at 1920.
        /// </summary>
        [ObservableProperty]
        private double zoomLevel = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
        [ObservableProperty]
        private double offsetX = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height;
        /// <summary>
        /// With the same 1920 by 1080 screen, offsetY starts at 1080 - 200 = 880, while offsetX
        /// starts at the full 1080 height.
        /// </summary>
        [ObservableProperty]
        private double offsetY = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height - 200;
        [ObservableProperty]
        private bool isAutoSaveEnabled;
        [ObservableProperty]
        private bool isCalibrating;
        [ObservableProperty]
        private bool isLoadingSettings;

        /// <summary>
        /// Static, so the flag is shared by all SettingViewModel instances and keeps its value when
        /// a new instance is created.
        /// </summary>
        private static bool hasUnsavedChanges;

        /// <summary>
        /// Unlike the [ObservableProperty] fields, these plain string fields get no generated
        /// property and raise no change notification on their own.
        /// </summary>
        private string comPortName;
        private string baudRateText;
        /// <summary>
        /// Holds the same eight numbers as the baudRates array, but as strings and not in ascending
        /// order: 14400 and 4800 come last, so a list bound to this shows them in that order.
        /// </summary>
        private List<string> availablePorts = new()
        {
            "9600",
            "19200",
            "38400",
            "57600",
            "115200",
            "128000",
            "14400",
            "4800"
        };
        private string skuCode;
        private string encodeSelection;
        private string batchNumber;
        private string outputFolder;
        private string lastError;
        private string segValue2Selection;
        private string segType3Selection;
        private string licenseKey;

        private static readonly List<string> ResourceKeys;

        [ObservableProperty]
        private bool isDebugMode = true;
        [ObservableProperty]
        private bool isAlarmEnabled = true;
        [ObservableProperty]
        private bool isWeightStable = true;
        private readonly List<SegType> activeSegTypes = new();
        private string segmentLabel;
        private string countPrefixValue;
        /// <summary>
        /// Fixed three-entry list whose IDs are the strings "0", "1" and "2"; a choice is
        /// identified by that ID text, not by its position.
        /// </summary>
        private readonly List<ComBoxItemViewModel> checkDigitItems = new()
        {
            new() { ID = "0", Name = "不校验 (推荐)" },
            new() { ID = "1", Name = "增量校验" },
            new() { ID = "2", Name = "变量+增量校验" }
        };
        private string checkDigitSelection;
        private readonly List<ComBoxItemViewModel> weightOffsetItems;
        private string weightOffsetSelection;
        /// <summary>
        /// Each ID is the decimal text of the WeightUnit enum's integer value, so int.Parse on an
        /// ID followed by a cast back to WeightUnit recovers the unit.
        /// </summary>
        private readonly List<ComBoxItemViewModel> amountOffsetItems = new()
        {
            new ComBoxItemViewModel { ID = $"{(int)WeightUnit.EN_KG}", Name = "kg" },
            new ComBoxItemViewModel { ID = $"{(int)WeightUnit.EN_G}", Name = "g" },
            new ComBoxItemViewModel { ID = $"{(int)WeightUnit.CN_500G}", Name = "斤" },
        };
        private string amountOffsetSelection;
        /// <summary>
        /// The first three IDs follow the same integer scheme with TransferWeightUnit, but the last
        /// entry uses its display text as its ID, so code that parses these IDs as integers must
        /// handle that entry separately.
        /// </summary>
        private readonly List<ComBoxItemViewModel> countOffsetItems = new()
        {
            new ComBoxItemViewModel { ID = $"{(int)TransferWeightUnit.Default}", Name = "默认" },
            new ComBoxItemViewModel { ID = $"{(int)TransferWeightUnit.EN_G}", Name = "g" },
            new ComBoxItemViewModel { ID = $"{(int)TransferWeightUnit.EN_KG}", Name = "kg" },
            new ComBoxItemViewModel { ID = "斤", Name = "斤" },
        };
        private string countOffsetSelection;

        [ObservableProperty]
        private string cameraName;
        [ObservableProperty]
        private string cameraIp;

        /// <summary>
        /// These defaults, EN_KG and Default, are the units listed first in amountOffsetItems and
        /// countOffsetItems.
        /// </summary>
        [ObservableProperty]
        private WeightUnit weightUnit = WeightUnit.EN_KG;
        [ObservableProperty]
        private TransferWeightUnit transferWeightUnit = TransferWeightUnit.Default;
        private string lastValue = string.Empty;
        [ObservableProperty]
        private ObservableCollection<ComboBoxData> weightUnitItems = new();
        [ObservableProperty]
        private string selectedFpsText;
        [ObservableProperty]
        private ObservableCollection<FpsComboBoxData> fpsItems = new();
        [ObservableProperty]
        private string fpsLabel;
        [ObservableProperty]
        private FpsComboBoxData selectedFps;
        [ObservableProperty]
        private ObservableCollection<ComboBoxData> resolutionItems = new()
        {
            new ComboBoxData { ID = "150B2A01", Name = "温州电子秤" },
        };
        [ObservableProperty]
        private string selectedResolution;

        [ObservableProperty]
        private double markOffsetX;
        [ObservableProperty]
        private double markOffsetY;
        [ObservableProperty]
        private MarkLine alignmentGuide = new MarkLine();
        [ObservableProperty]
        private ImageSource previewImage;

        /// <summary>
        /// Holds no frame until one is assigned; it is null before that.
        /// </summary>
        private CameraFrameReply latestFrame;

        /// <summary>
        /// Fires every 200 ms once started; a System.Timers.Timer is created disabled, so nothing
        /// ticks until it is enabled or started, and its Elapsed event runs on a thread-pool thread
        /// rather than the UI thread.
        /// </summary>
        private readonly System.Timers.Timer autoSyncTimer = new System.Timers.Timer()
        {
            Interval = 200,
        };
        private int decodePixelWidth;
        private int decodePixelHeight;

        /// <summary>
        /// Timeouts in milliseconds as unsigned values: 700 ms for connecting and 500 ms for reads.
        /// </summary>
        private readonly uint connectTimeoutMs = 700;
        private readonly uint readTimeoutMs = 500;
        private bool isConnected;
        private System.Windows.Point dragStartPoint;
        private System.Windows.Point dragCurrentPoint;
        private System.Windows.Point bottomLeftPoint;
        private System.Windows.Point bottomRightPoint;

        [ObservableProperty]
        private string scanCode;
        [ObservableProperty]
        private string scanStatusText;
        [ObservableProperty]
        private bool? isConfirmed;

        [ObservableProperty]
        private bool isPrinting = true;
        [ObservableProperty]
        private bool isTicketPrinted = true;
        /// <summary>
        /// The list is built once when the instance is created, by projecting each entry of the
        /// shared settings' ErpInfoList into an item with its ID as text; later changes to
        /// ErpInfoList do not reach this collection unless it is rebuilt.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<ComBoxItemViewModel> erpHandlerTypeList = new(Class.Settings.Instance.ErpInfoList.Select(p => new ComBoxItemViewModel { ID = p.ID.ToString(), Name = p.Name }));
        [ObservableProperty]
        private string erpStatusText;
        [ObservableProperty]
        private bool isErpSyncing;

        [ObservableProperty]
        private ProductVersion installedVersion;
        [ObservableProperty]
        private ObservableCollection<AlgorithmModel> algorithmItems = new();
        private readonly List<ComBoxItemViewModel> languageOptions = new()
        {
            new() { ID = "", Name = "" },
            new() { ID = "", Name = "" }
        };
        [ObservableProperty]
        private int selectedIndex;

        [ObservableProperty]
        private bool isUpdateAvailable;
        [ObservableProperty]
        private bool isDownloading;
        [ObservableProperty]
        private int downloadProgress;
        [ObservableProperty]
        private int totalFileCount;
        [ObservableProperty]
        private int completedFileCount;
        [ObservableProperty]
        private int failedFileCount = 3;
        [ObservableProperty]
        private bool isInstalling;
        [ObservableProperty]
        private bool isUninstalling;
        [ObservableProperty]
        private bool isRestartRequired;
        [ObservableProperty]
        private bool isLicenseValid;
        [ObservableProperty]
        private bool isTrialMode;
        [ObservableProperty]
        private int currentStepIndex;
        /// <summary>
        /// The installer steps start with the first three marked AlreadySet, the fourth Active and
        /// the fifth NotSet, while currentStepIndex starts at 0.
        /// </summary>
        [ObservableProperty]
        private InstallStepState step1 = InstallStepState.AlreadySet;
        [ObservableProperty]
        private InstallStepState step2 = InstallStepState.AlreadySet;
        [ObservableProperty]
        private InstallStepState step3 = InstallStepState.AlreadySet;
        [ObservableProperty]
        private InstallStepState step4 = InstallStepState.Active;
        [ObservableProperty]
        private InstallStepState step5 = InstallStepState.NotSet;
        [ObservableProperty]
        private string installPath = string.Empty;
        [ObservableProperty]
        private string installLog = string.Empty;
        [ObservableProperty]
        private object selectedItem;
        [ObservableProperty]
        private Dictionary<RemType, string> remTypeLabels;

        [ObservableProperty]
        private object selectedValue;
        [ObservableProperty]
        private Dictionary<NumPointType, string> decimalPointLabels = new()
        {
            { NumPointType.Y, "" },
            { NumPointType.YX, "" },
            { NumPointType.YXX, "" }
        };
        [ObservableProperty]
        private string lastScannedValue = string.Empty;
        /// <summary>
        /// Stays null until a port object is assigned, so any member that uses it must check for
        /// null first.
        /// </summary>
        private SerialPort scalePort;
        /// <summary>
        /// The same eight rates as the string list above, here as integers in ascending order from
        /// 4800 to 128000.
        /// </summary>
        private readonly int[] baudRates = new int[] { 4800, 9600, 14400, 19200, 38400, 57600, 115200, 128000 };
        [ObservableProperty]
        private bool isScaleOnline;
        /// <summary>
        /// These sync flags all start true, so a view bound to them shows sync as running,
        /// completed and paused together until they are changed.
        /// </summary>
        [ObservableProperty]
        private bool isSyncRunning = true;
        private SyncDataType syncDataType;
        [ObservableProperty]
        private bool isSyncCompleted = true;
        [ObservableProperty]
        private bool isSyncPaused = true;
        [ObservableProperty]
        private bool isAutoSyncEnabled = true;
        [ObservableProperty]
        private string syncStatusText;
        [ObservableProperty]
        private bool isOfflineMode;
        [ObservableProperty]
        private int pollIntervalSeconds;
        [ObservableProperty]
        private int pollTimeoutSeconds;
        /// <summary>
        /// A plain field with no change notification that starts as an empty string rather than
        /// null, so it can be appended to without a null check.
        /// </summary>
        private string KeboardInputString = string.Empty;
        [ObservableProperty]
        private int pendingOrderCount;
        [ObservableProperty]
        private bool isKeyboardInputEnabled;
        [ObservableProperty]
        private bool isBarcodeScanEnabled;
        [ObservableProperty]
        private bool isPrintPreviewVisible;
        [ObservableProperty]
        private bool isLabelPrintEnabled;
        [ObservableProperty]
        private bool isCustomerDisplayOn;
        [ObservableProperty]
        private bool isCashDrawerOpen;
        [ObservableProperty]
        private bool isTareLocked;
        [ObservableProperty]
        private int displayDecimals;
        [ObservableProperty]
        private CountPriceUnit countPriceUnit;
        [ObservableProperty]
        private bool isRoundingEnabled;
        [ObservableProperty]
        private bool isZeroTracking;
        [ObservableProperty]
        private string printerName;
        [ObservableProperty]
        private string printerPort;
        /// <summary>
        /// Declared without an initializer, so the collection is null until assigned.
        /// </summary>
        private ObservableCollection<AutoSyncDevice> autoSyncDevices;
        [ObservableProperty]
        private bool isDeviceListLoaded;
        [ObservableProperty]
        private string deviceSerial;
        [ObservableProperty]
        private bool isNetworkReachable;
        [ObservableProperty]
        private string deviceStatusText;
        /// <summary>
        /// A plain instance field, separate from the static hasUnsavedChanges, so each instance
        /// tracks its own value and no PropertyChanged is raised when it changes.
        /// </summary>
        private bool isSettingsDirty;
        [ObservableProperty]
        private bool isLablePrintEnabled;
        [ObservableProperty]
        private int curPrinterIndex;
        [ObservableProperty]
        private bool isAdminUser;
        /// <summary>
        /// A plain string field with no initializer; it is null until set and has no generated
        /// property.
        /// </summary>
        private string erpWirelessTransAddress;
    }
}

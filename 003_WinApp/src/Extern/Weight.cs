/*
 * Wraps the configured electronic scale behind a lazily created singleton and turns its readings
 * into net weights for the UI. InitElectronicScale picks an AbsWeight implementation from the
 * configured scale type, fills in a missing serial port and baud rate, then connects. Single
 * scales connect by port and baud rate and are polled by a DispatcherTimer. Other scales connect
 * through the serial monitor's matching device and push readings through Scale.WeightEvent. Both
 * paths end in ProgressWeightData, which subtracts the peel weight, classifies the result and
 * raises WeightEvent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Interop.hhdspmcLib;
using Serilog;
using NORVANOR.Common.Enums;
using WinApp.Common;
using WinApp.Common.Enums;

namespace WinApp.Extern;

/// <summary>
/// Callers reach the one shared object through Instance; StopTimer detaches both reading paths and
/// Zero/Tare/Clear forward to the active Scale.
/// </summary>
public class Weight
{
    /// <summary>
    ///     单例模式
    /// </summary>
    public static Weight Instance => Nested.Instance.Value;

    /// <summary>
    ///     电子称接口
    /// </summary>
    internal AbsWeight Scale;

    /// <summary>
    ///     电子称状态
    /// </summary>
    private WeightStatus _mWeightStatus = WeightStatus.Stable;


    /// <summary>
    ///     读取称重的定时器
    /// </summary>
    private readonly DispatcherTimer _readWeightTimer;

    /// <summary>
    ///     电子称
    /// </summary>
    private readonly SerialMonitor _serialMonitor;

    /// <summary>
    ///     实际称重数据
    /// </summary>
    private int _trueWeight;

    /// <summary>
    /// Last value filled by Scale.Read on the polling path; passed by ref so the driver writes into
    /// it directly.
    /// </summary>
    private int _weightDataValue;

    /// <summary>
    /// The timer is created without an explicit dispatcher, so it ticks on the thread that first
    /// touches Instance; that thread needs a running dispatcher.
    /// </summary>
    public Weight()
    {
        // Any failure here is only logged, so the object can exist with a null timer or Scale and
        // later calls would throw.
        try
        {
            _readWeightTimer = new DispatcherTimer
            {
                Interval = TimeSpan.FromMilliseconds(WinApp.Class.Settings.Instance.WeightTimeInterval)
            };
            _readWeightTimer.Tick += ReadWeightTimerTick;

            // The monitor is needed only by scales that are not single; a failure inside leaves
            // the field null.
            CreateSerialPortMonitor(ref _serialMonitor);

            InitElectronicScale();
        }
        catch (Exception e)
        {
            Log.Error(e.Message);
        }
    }

    /// <summary>
    ///     建立串口监听对象
    /// </summary>
    private void CreateSerialPortMonitor(ref SerialMonitor monitor)
    {
        try
        {
            // Creates the COM monitor only when none exists yet, so repeated calls keep the first
            // instance.
            monitor ??= new SerialMonitorClass();
        }
        catch (Exception)
        {
            Log.Error("初始化串口监听对象失败！");
        }
    }


    /// <summary>
    ///     初始化电子称
    /// </summary>
    public void InitElectronicScale()
    {
        Log.Information("电子称---初始化开始！");
        try
        {
            // Closes the previous driver before a new one replaces it, so re-initialising after a
            // settings change does not leave two drivers on the port.
            Scale?.Exit();

            var electronScaleType = WinApp.Class.Settings.Instance.WeightData.Type;
            InitializeElectronicScaleInterface(type: electronScaleType);

            // The switch always assigns a value, so this return matters only if a constructor
            // yields nothing usable.
            if (Scale is null) return;

            var electronScaleTypeName =
                WinApp.Common.Tools.Utils.GetDisplayName<WeightEnums>(enumValue: electronScaleType);
            var curPort = WinApp.Class.Settings.Instance.WeightData.SerialPort;

            // Whether the driver reports Single decides both the UI flags below and which connect
            // path runs at the end.
            var isSingleWeight = Scale.GetWeightType() == WeightType.Single;
            AppVariables.IsSingleWeight = isSingleWeight;
            var isShowScale = isSingleWeight;
            // View models are touched only after the main window has loaded; before that only
            // AppVariables.IsSingleWeight is updated.
            if (AppVariables.IsMainWindowLoaded)
            {
                ViewModelLocator.PosWindowViewModel.IsSingleWeightShow = isShowScale;
                WinApp.Class.Settings.Instance.IsShowPeeled =
                    ViewModelLocator.PosWindowViewModel.IsShowPeeledButton =
                        isShowScale && ViewModelLocator.SettingViewModel.IsShowPeeledButton;
            }

            // When the type matches CurWeightProtocol, an empty or unfound port ends
            // initialisation here, with the new Scale created but not connected. In that case the
            // automatic port pick below is never reached.
            if (WinApp.Class.Settings.Instance.WeightData.Type ==
                WinApp.Class.Settings.Instance.CurWeightProtocol)
            {
                if (string.IsNullOrEmpty(value: curPort))
                {
                    return;
                }

                var comMonitor = SerialPortHelper.GetSpecifySerialPort(portId: curPort);
                if (comMonitor is null)
                {
                    return;
                }
            }

            var weightData = WinApp.Class.Settings.Instance.WeightData;
            // With no port configured, the first usable port found is written into the local copy
            // and into settings, so the same port is used next time.
            if (string.IsNullOrEmpty(value: WinApp.Class.Settings.Instance.WeightData.SerialPort))
            {
                var useableSerialPort = SerialPortHelper.GetUsingSerialPort();
                if (useableSerialPort is not null)
                    curPort = weightData.SerialPort = WinApp.Class.Settings.Instance.WeightData.SerialPort =
                        useableSerialPort;
            }

            if (isShowScale)
            {
                // An unparsable baud rate falls back to 9600. For example, an empty string becomes
                // 9600, and that value is saved back to settings.
                if (!int.TryParse(s: WinApp.Class.Settings.Instance.WeightData.BaudRate, result: out var baudRate))
                {
                    baudRate = 9600;
                    WinApp.Class.Settings.Instance.WeightData.BaudRate = baudRate.ToString();
                    WinApp.Class.Settings.Instance.WeightData = weightData;
                }

                // Single scales are polled, so the timer starts before Connect; a failed connect
                // is only logged and polling still runs.
                _readWeightTimer.Start();
                var success = Scale.Connect(Port: curPort, Baudrate: baudRate);
                Log.Information(
                    messageTemplate:
                    $"电子称：制式---{electronScaleTypeName}，串口---{curPort}，波特率---{baudRate}，连接结果---{success}");
            }
            else
            {
                if (_serialMonitor is null) return;
                // Only the first device whose port equals the configured port is connected; with
                // no match, nothing connects and the timer state is left unchanged.
                foreach (Device device in _serialMonitor.Devices)
                    if (device.Port == WinApp.Class.Settings.Instance.WeightData.SerialPort)
                    {
                        // Polling stops because these drivers deliver readings through WeightEvent
                        // instead.
                        _readWeightTimer.Stop();
                        var success = Scale.Connect(sm: _serialMonitor, device: device);
                        Log.Information(
                            messageTemplate:
                            $"双屏设备：制式---{electronScaleTypeName}，串口---{curPort}，波特率---{WinApp.Class.Settings.Instance.WeightData.BaudRate}，连接结果---{success}");
                        break;
                    }
            }
        }
        catch (Exception e)
        {
            Log.Error(messageTemplate: $"电子称---初始化失败---{e}");
        }
    }

    /// <summary>
    ///     初始化电子称接口
    /// </summary>
    /// <param name="type">电子称制式</param>
    private void InitializeElectronicScaleInterface(WeightEnums type)
    {
        // Several scale types share one driver class, for example HengDing and RongXing both use
        // AclasOS2Compatible. Any type not listed falls back to AclasOS2Dll.
        Scale = type switch
        {
            WeightEnums.AclasOS2Dll => new AclasOS2Dll(),
            WeightEnums.AclasOS2Double => new LegacyWeightReader(),
            WeightEnums.AclasCompatible
                or WeightEnums.AclasOS2Compatible
                or WeightEnums.HengDing
                or WeightEnums.SHANGJIE
                or WeightEnums.HuFeng
                or WeightEnums.RongXing => new AclasOS2Compatible(),
            WeightEnums.AclasPBX => new AclasPBX(),
            WeightEnums.AclasPBXDouble => new AclasPBXDouble(),
            WeightEnums.AclasOS2CompatibleDouble => new AclasOS2CompatibleDouble(),
            WeightEnums.AclasCompatibleDouble => new Scales.BufferedParser.BufferedWeightReader(),
            WeightEnums.AclasDouble => new Scales.SyncParser.SyncWeightReader(),
            WeightEnums.AclasDoubleV2 => new Scales.ShortFrameParser.ShortFrameWeightReader(),
            WeightEnums.AclasPS1Double => new ScaleProtocolB.FrameBufferScale(),
            WeightEnums.LongFei => new LongFeiImpl(),
            WeightEnums.LongFeiDouble => new LongFeiDouble(),
            WeightEnums.ZQEB => new ZQEBImpl(),
            WeightEnums.ZQDB => new ZQEBImplDouble(),
            WeightEnums.ZQv2DB => new ZQEBImplV2Double(),
            WeightEnums.OnePlusOne => new OnePlusOneImpl(),
            WeightEnums.OnePlusOneDouble => new OnePlusOneImplDouble(),
            WeightEnums.ZhongKe => new ZhongKeImpl(),
            WeightEnums.ZhongKeDouble => new ZhongKeDouble(),
            WeightEnums.QiHua => new QiHuaImpl(),
            WeightEnums.QiHuaDouble => new QiHuaDouble(),
            WeightEnums.ToledoFWP => new ToledoImplFWP(),
            WeightEnums.ToledoFBP => new ToledoImplFBP(),
            WeightEnums.Ariva => new ArivaImpl(),
            WeightEnums.ArivaDoubleV2 => new ArivaDouble(),
            WeightEnums.JuLong => new JuLongImpl(),
            WeightEnums.JuLongDouble => new JuLongDouble(),
            WeightEnums.Aurora => new AuroraImpl(),
            WeightEnums.AuroraDouble => new AuroraDouble(),
            WeightEnums.NiKeSi => new NiKeSiImpl(),
            WeightEnums.NiKeSiDouble => new NiKeSiDouble(),
            WeightEnums.HiStone528 => new LongFeiImpl(),
            WeightEnums.HiStone528E => new EtsaImpl(),
            WeightEnums.HiStoneCompatible => new HiStoneWeight(),
            WeightEnums.HiStoneCompatibleDouble => new HiStoneWeightDouble(),
            WeightEnums.HiStone618 => new HiStone618(),
            WeightEnums.HiStone618Double => new HiStone618Double(),
            WeightEnums.HiStone618V2Double => new HiStone618V2Double(),
            WeightEnums.HiStoneDouble => new LongFeiDouble(),
            WeightEnums.DaHua => new DaHuaImpl(),
            WeightEnums.DaHuaAcs => new DaHuaAcs(),
            WeightEnums.DaHuaAcsDouble => new DaHuaAcsDouble(),
            WeightEnums.ZhongKeS60 => new ZhongKeS60(),
            WeightEnums.ZhongKeS60Double => new ZhongKeS60Double(),
            WeightEnums.AclasPS1C2Double => new ScaleProtocolA.ShortFrameScale(),
            WeightEnums.ETSA => new EtsaImpl(),
            WeightEnums.Sunmi => new SunMiImpl(),
            WeightEnums.ABX => new AclasOS2Dll(),
            WeightEnums.LinLuo => new LinLuoImpl(),
            WeightEnums.LinLuoDouble => new LinLuoDouble(),
            WeightEnums.Bplus => new BplusImpl(),
            WeightEnums.SiGang => new SiGangImpl(),
            WeightEnums.SHANGHENG
                or WeightEnums.ChuWei => new AclasOS2Dll(),
            WeightEnums.HengDing1 => new HengDing1Impl(),
            _ => new AclasOS2Dll()
        };

        // Disconnects the shared monitor held in AppVariables before the new driver is wired up.
        AppVariables.Monitor?.Disconnect();
        // Removing the handler before adding it keeps DoReadWeight from being attached twice to
        // the same driver instance.
        Scale.WeightEvent -= DoReadWeight;
        Scale.WeightEvent += DoReadWeight;
    }


    /// <summary>
    ///     定时器 读取称重数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ReadWeightTimerTick(object? sender, EventArgs? e)
    {
        // Disabling the timer keeps ticks from piling up while a slow Read runs; the finally block
        // turns it back on even when Read throws.
        _readWeightTimer.IsEnabled = false;
        try
        {
            // Read fills status and value through ref. Only a true result is processed, and the
            // processed status is kept for the next read.
            if (Scale.Read(stable: ref _mWeightStatus, g: ref _weightDataValue))
                _mWeightStatus = ProgressWeightData(weightData: _weightDataValue, itemStatus: _mWeightStatus);
        }
        catch (Exception postException)
        {
            Log.Warning(messageTemplate: "读取秤重数据出错！" + postException.Message);
        }
        finally
        {
            _readWeightTimer.IsEnabled = true;
        }
    }

    /// <summary>
    ///     委托 读取称重数据
    /// </summary>
    /// <param name="data">称重数据</param>
    /// <param name="itemStatus">称重状态</param>
    private void DoReadWeight(int data, WeightStatus itemStatus)
    {
        // Entry point for drivers that push readings; it may be raised off the UI thread.
        try
        {
            // Keeps the raw pushed value before the peel weight is subtracted.
            _trueWeight = data;
            // Invoke is synchronous, so processing and WeightEvent subscribers run on the UI
            // thread before the driver's callback returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                itemStatus = ProgressWeightData(weightData: data, itemStatus: itemStatus);
            });
        }
        catch (Exception e)
        {
            Log.Error(messageTemplate: $"DoReadWeight error: {e}");
        }
    }


    /// <summary>
    ///     处理称重数据
    /// </summary>
    /// <param name="weightData">称重数据</param>
    /// <param name="itemStatus">称重状态</param>
    /// <returns>称重状态</returns>
    private WeightStatus ProgressWeightData(int weightData, WeightStatus itemStatus)
    {
        // The raw reading is published before the activation check, so TrueCurWeight updates even
        // on an unactivated device.
        AppVariables.TrueCurWeight = weightData;
        // On an unactivated device no event is raised and Under is returned.
        if (!WinApp.Models.Device.Instance.IsActivated) return WeightStatus.Under;
        // Net weight is the raw reading minus the peel weight, for example 1250 with a peel of 200
        // gives 1050.
        if (ViewModelLocator.PosWindowViewModel.PeelWeight != 0)
            weightData -= ViewModelLocator.PosWindowViewModel.PeelWeight;

        // Overflow and Under are applied only when someone listens; otherwise the driver's status
        // is returned unchanged.
        if (WeightEvent is not null)
        {
            // With the 1050 net value and a MaxWeight of 1000, the status becomes Overflow; any
            // negative net value, such as 150 raw minus 200 peel, becomes Under.
            if (weightData > WinApp.Class.Settings.Instance.MaxWeight) itemStatus = WeightStatus.Overflow;

            if (weightData < 0) itemStatus = WeightStatus.Under;

            WeightEvent(weight: weightData, weightState: itemStatus);
        }

        return itemStatus;
    }


    /// <summary>
    ///     停止定时器
    /// </summary>
    public void StopTimer()
    {
        // Stops both reading paths: polling and pushed readings.
        _readWeightTimer.Stop();
        Scale.WeightEvent -= DoReadWeight;
    }

    /// <summary>
    ///     电子称置零
    /// </summary>
    public void Zero()
    {
        // After a hardware zero the software peel is reset, so later net weights equal raw
        // readings.
        Scale.Zero();
        AppVariables.IsPressedAppZero = true;
        ViewModelLocator.PosWindowViewModel.PeelWeight = 0;
    }

    /// <summary>
    ///     电子称去皮
    /// </summary>
    public void Tare()
    {
        Scale.Tare();
    }

    /// <summary>
    ///     电子称去皮清零
    /// </summary>
    public void Clear()
    {
        Scale.Clear();
    }

    /// <summary>
    ///     单例模式 内部静态类
    /// </summary>
    private sealed class Nested
    {
        /// <summary>
        /// Lazy's default mode runs the constructor at most once, even if Instance is first read
        /// from several threads.
        /// </summary>
        internal static readonly Lazy<Weight> Instance = new(valueFactory: () => new Weight());
    }

    /// <summary>
    ///     称重更新委托
    /// </summary>
    public event WeightDelegate? WeightEvent;

    /// <summary>
    ///     电子秤、
    /// </summary>
    private static readonly HashSet<WeightEnums> DoubleWeightSet = new()
    {
        WeightEnums.LongFeiDouble,
        WeightEnums.ZQDB,
        WeightEnums.OnePlusOneDouble,
        WeightEnums.ZhongKeDouble,
        WeightEnums.QiHuaDouble,
        WeightEnums.ArivaDoubleV2,
        WeightEnums.AclasOS2Double,
        WeightEnums.AclasDouble,
        WeightEnums.AclasDoubleV2,
        WeightEnums.AclasPS1Double
    };
}

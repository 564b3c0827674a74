using AduSkin.Controls.Metro;

using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;

using Google.Protobuf.Collections;

using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Enums;
using WinApp.Common.Extensions;
using WinApp.Common.Tools;
using WinApp.Extern;
using WinApp.Extern.Transfer;
using WinApp.Models;
using WinApp.Service;
using WinApp.Service.Cash;
using WinApp.View.Message;
using WinApp.View.Report;
using WinApp.ViewModels;

using Serilog;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

using NORVANOR.Common.Enums;

using NORVANOR.SDK;

using Solvinix.JalsaDexPb;
using WeightStatus = NORVANOR.Common.Enums.WeightStatus;

namespace WinApp.View
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private const int WM_CLOSE = 0x0010;
        private const int WM_HOTKEY = 0x0312;

        private readonly MainWindowBase _mainWindowBase;

        private readonly MatchingService _matchingService;

        private readonly TransferData _transferData;

        private readonly KeyboardHook _keyboardHook;

        private readonly PosWindowViewModel2 posWindowViewModel;

        private readonly Dictionary<string, ushort> shortcutDict = new();




        private bool isCashing = false;
        private bool isWeightInfo = false;

        /// <summary>
        /// 检测静态操作检测数量值
        /// </summary>
        private int curWeightNumber = 0;
        /// <summary>
        /// 最后一次体重
        /// </summary>
        private int lastweight_g = 0;

        //拖动
        private Point mouseStartPosition;
        private Size mouseSratSize;


        private readonly List<ushort> HotKeys = new();

        private int autoCount = 0;
        //扫码枪变量空值
        private long lastBarcodeTime = 0;
        private readonly StringBuilder barcodeSb = new();
        private Point mouseDownPosition;



        //录入状态
        private bool IsEditChecked = false;

        private readonly string barcodeSend = string.Empty;

        private readonly AutoResetEvent waitHandle = new(false);



        //save
        private static SkuModel? skuModelSave;
        private static int countSave = 0;
        private static decimal amountSave = 0;
        private static int weightSave = 0;
        private DateTime tipTime = DateTime.Now;

        private PeeledWindow? peeledWindow;


        public MainWindow(MainWindowBase mainWindowBase, MatchingService matchingService, TransferData transferData,KeyboardHook keyboardHook)
        {
            this.InitializeComponent();
            if (Settings.Instance.NoPassWin32Message)
            {
                this.SourceInitialized += this.Window_SourceInitialized;
            }

            this.posWindowViewModel = ViewModelLocator.PosWindowViewModel;




            this.DataContext = this.posWindowViewModel;



            this.Loaded += this.Window_Loaded;
            Weight.Instance.WeightEvent += this.Weight_Listener;
            CashService.Instance.CashEvent += this.Instance_CashEvent;
            this._mainWindowBase = mainWindowBase;
            this._matchingService = matchingService;
            this._transferData = transferData;
            this._keyboardHook = keyboardHook;
        }




        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            AppVariables.IsMainWindowLoaded = true;

            this.posWindowViewModel!.ProductCount = AppVariables.ProductCount;


            //位置和大小
            this.mouseStartPosition = Settings.Instance.MainWindowPostision;
            this.Left = this.mouseStartPosition.X;
            this.Top = this.mouseStartPosition.Y;
            this.mouseSratSize = Settings.Instance.MainWindowSize;
            this.Width = this.mouseSratSize.Width;
            this.Height = this.mouseSratSize.Height;

            // The minimum height includes the keyboard strip when it was left open.
            this.MinHeight = Settings.Instance.IsKeyboardOpen ?
                 AppConstants.POS_MIN_Height + AppConstants.POS_Keyboard_Height : AppConstants.POS_MIN_Height;

            ViewModelLocator.PosWindowViewModel.IsSingleWeightShow = AppVariables.IsSingleWeight;

            AppVariables.mainWindowHandle = new WindowInteropHelper(this).Handle;

            if (!Settings.Instance.IsDisableShortcutKeys)
            {
                InitKeyBlock();
            }

            //注册事件
            AiGrpc.Instance.listenAiResultReplyDelegate += this.ListenAiResultReplyDelegate_Listener;

            this._keyboardHook.KeyPress += this.KeyboardKeyPress;
            // The hook is installed after the handler is attached, so no key is missed in between.
            _keyboardHook.InstallHook();

            this.SizeChanged += this.Window_SizeChanged;

        }

       

        /// <summary>
        /// 初始化快捷键
        /// </summary>
        private void InitKeyBlock()
        {
            // 添加消息钩子
            var windowSource = HwndSource.FromHwnd(AppVariables.mainWindowHandle!);
            windowSource?.AddHook(WndProc);
            shortcutDict.Add(nameof(Settings.Instance.ProductShortcutKeyF1), Win32Interop.NativeMethods.AddAtom("WinApp_HotKey_F1"));
            shortcutDict.Add(nameof(Settings.Instance.ProductShortcutKeyF2), Win32Interop.NativeMethods.AddAtom("WinApp_HotKey_F2"));
            shortcutDict.Add(nameof(Settings.Instance.ProductShortcutKeyF3), Win32Interop.NativeMethods.AddAtom("WinApp_HotKey_F3"));
            // The order here fixes the F1 to F3 to card index mapping that WndProc relies on.
            HotKeys.AddRange([
                shortcutDict[nameof(Settings.Instance.ProductShortcutKeyF1)],
                shortcutDict[nameof(Settings.Instance.ProductShortcutKeyF2)],
               shortcutDict[nameof(Settings.Instance.ProductShortcutKeyF3)]
           ]);



        }


        private nint WndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
        {
            switch (msg)
            {

                case WM_HOTKEY:
                    // For WM_HOTKEY, wParam carries the id passed to RegisterHotKey, which here is
                    // the F1/F2/F3 atom. Its position in HotKeys selects the first, second or
                    // third card on the current page.
                    var index = this.HotKeys.IndexOf((ushort)wParam.ToInt32());
                    // A hotkey for a slot with no card, for example F3 when only two cards show,
                    // is still marked handled but does nothing.
                    if (index > -1 && this.posWindowViewModel.CurProductCards.Count > index)
                    {
                        this.CodeAction(this.posWindowViewModel.CurProductCards[index].Code);
                        this.closeAction();
                        this.CloseWindow();
                    }
                    handled = true;
                    break;
                default:
                    break;

            }
            return IntPtr.Zero;
        }

        private void Window_SourceInitialized(object? sender, EventArgs e)
        {
            // SourceInitialized can fire before Loaded has stored the handle, so the handle is
            // read here if it is still unset.
            if (AppVariables.mainWindowHandle == IntPtr.Zero)
                AppVariables.mainWindowHandle = new WindowInteropHelper(this).Handle;

            HwndSource objSource = HwndSource.FromHwnd(AppVariables.mainWindowHandle);
            objSource.AddHook(new HwndSourceHook(WndWinProc));
        }

        private IntPtr WndWinProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            //拦截关闭消息
            if (msg == WM_CLOSE)
            {
                handled = true;
                return IntPtr.Zero;
            }
            return IntPtr.Zero;
        }




        private void Instance_CashEvent(bool state)
        {
            this.SetTopWindow();

            // Only the first cash start while the window is shown hides it; later events just
            // bring the right window to the top again.
            if (state && this.isCashing == false)
            {
                this.isCashing = true;
                this.Dispatcher.Invoke(this.Window_HideWindow);
            }
        }

        /// <summary>
        /// 设置置顶窗口
        /// </summary>
        private void SetTopWindow()
        {
            // 前台窗口句柄
            var foreground = WindowsApi.GetForegroundWindow();
            _ = GetThreadAndPorcessId(foreground);
            // The till in front is kept for the barcode output, which runs after WinApp is raised.
            BarcodeHelper.KeepErpWindow(foreground);
            // The shown window is raised: the main window when visible, otherwise the tip window.
            Utils.SetTopCustomBar(this.IsVisible
                ? AppVariables.mainWindowHandle
                : AppVariables.tipWindowHandle, false);
        }

        /// <summary>
        /// 获取窗口线程ID与进程ID
        /// </summary>
        private static (uint pid, uint tid) GetThreadAndPorcessId(nint currentHandle)
        {
            // 获取进程ID  
            uint cwTid = WindowsApi.GetWindowThreadProcessId(currentHandle, out uint cwPid);
            return (cwPid, cwTid);
        }




        /// <summary>
        /// 称重监听
        /// </summary>
        /// <param name="weight_g"></param>
        /// <param name="weightStatus"></param>
        private void Weight_Listener(int weight_g, WeightStatus weightStatus)
        {
            if (this.posWindowViewModel.IsPause)
            {
                return;
            }

            this.posWindowViewModel.weight_g = this.curWeightNumber = weight_g;
            this.posWindowViewModel.CurWeightStatusString = Utils.GetDescription(weightStatus);
            this.posWindowViewModel.CurWeightStatus = weightStatus;
            // States above Stable, when the tare plus the raw weight is below zero, show "----"
            // together with the state text in place of a unit.
            if (weightStatus > WeightStatus.Stable)
            {
                if (this.posWindowViewModel.PeelWeight + this.posWindowViewModel.weight_g < 0)
                {
                    this.posWindowViewModel.CurWeight = "----";
                    this.posWindowViewModel.CurWeightUnit = Utils.GetDescription(weightStatus);
                }
                else
                {
                    this.posWindowViewModel.CurWeight = Utils.GetWeight(weight_g).ToString("N3");
                    this.posWindowViewModel.CurWeightUnit = Utils.GetDescription(Settings.Instance.WeightUnit);
                }
            }
            else
            {
                this.posWindowViewModel.CurWeight = Utils.GetWeight(weight_g).ToString("N3");
                this.posWindowViewModel.CurWeightUnit = Utils.GetDescription(Settings.Instance.WeightUnit);
            }

            Ioc.Default.GetRequiredService<SettingViewModel>().CurWeight = this.posWindowViewModel.CurWeight;



            // Auto output counts consecutive stable readings while a product is waiting. Example:
            // with PrintAtStableNum 3, the third stable reading in a row prices and outputs, and
            // any non-stable reading resets the count to 0.
            if (Settings.Instance.PrintAtStableNum > 0 && weightStatus == WeightStatus.Stable && this.isWeightInfo)
            {
                autoCount++;
                Log.Debug($"触发自动退出_{autoCount}当前重量{weight_g}");

                if (Settings.Instance.PrintAtStableNum == autoCount)
                {
                    autoCount = 0;
                    this.isWeightInfo = false;


                    // The waiting flag is cleared before this check, so a missing product ends the
                    // wait without output.
                    if (skuModelSave == null)
                        return;


                    // The price is computed from the stable weight at this moment, not from the
                    // weight at the time of the click.
                    this.ComputeSkuTotal(skuModelSave, ref countSave, ref amountSave, weight_g);



                    this._mainWindowBase.OutBarcode();

                    this.CloseWindow();
                }
            }
            else
            {
                autoCount = 0;
            }




            // Falling to MinWeight or below, from above it, counts as the item being removed: the
            // cards are cleared and the window hides after HideWindowTime.
            if (this.lastweight_g > Settings.Instance.MinWeight && weight_g <= Settings.Instance.MinWeight)
            {
                this.posWindowViewModel.learningMode = LearningMode.Output;
                if (this.posWindowViewModel.CurProductCards.Count > 0)
                {
                    this.closeAction();
                }

                _ = this.Dispatcher.BeginInvoke(this.Window_HideWindow2);
            }


            if (Settings.Instance.IsShowMainWindow == false)
            {
                // lastweight_g must be updated on this early return as well; otherwise the next
                // reading would see a stale previous weight and fire a false rise or fall.
                this.lastweight_g = weight_g;
                return;
            }

            //hide状态 要轻放 或者需要一览领取类型
            if (this.lastweight_g < Settings.Instance.MinWeight && weight_g > Settings.Instance.MinWeight)
            {
                if (CashService.Instance.IsCashing || this.posWindowViewModel.IsPause)
                {
                    return;
                }

                ShowWindow();

            }
            this.lastweight_g = weight_g;

            MatchingService.PushWeight(
               weight_g,
               weightStatus,
               false);
        }

        /// <summary>
        /// 接受ai服务返回的消息
        /// </summary>
        /// <param name="reply"></param>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        private void ListenAiResultReplyDelegate_Listener(AiListenResultReply reply, StatusCode code, string msg)
        {
            try
            {
                // Anything other than C02, or a reply without data, is shown as a warning, and the
                // current cards are left unchanged.
                if (code != StatusCode.Success || reply.Data is null)
                {
                    string? eMsg = AiGrpc.GetErrorPrompt(code);
                    var str = $"{eMsg}{Environment.NewLine}{msg}";
                    AppVariables.App.Tip(str, MsgType.Warm);


                    return;
                }


                //录入后  
                this.posWindowViewModel.IsEditChecked = false;
                Log.Information("ListenAiResultReplyDelegate_Listener:" + string.Join(",", reply.Data.SkuList));
                if (CashService.Instance.IsCashing)
                {
                    Log.Information("当前正在收银不进行匹配搜索");
                    return;
                }

                MainWindowBase.IdentifyID = reply.Data.Id;

                Log.Information("快照序号:" + reply.Data.Id);

                if (reply.Data.SkuList.Count == 0)
                {
                    Log.Information("未找到符合条件的所有商品，无法向界面输出商品");
                    AppVariables.LastRecognizedSku = null;
                    return;
                }




                this.Dispatcher.Invoke(() =>
                {
                    // 清空列表，准备添加新的商品  
                    this.closeAction();
                    this.ShowWindow();


                    RepeatedField<SkuInfo> skuInfos;

                    // The first recognition uses the AI order as it is. After that, SKUs also
                    // present in the previous result come first, in the previous order, and new
                    // ones follow. This keeps repeat items in the same slots so hotkeys keep
                    // pointing at the same products.
                    if (AppVariables.LastRecognizedSku is null)
                    {
                        skuInfos = reply.Data.SkuList;
                    }
                    else
                    {
                        RepeatedField<SkuInfo> CoincideSkuList = new();
                        // Intersect drops duplicates and compares SkuInfo by value, as protobuf
                        // messages define equality.
                        foreach (var intesect in AppVariables.LastRecognizedSku.Intersect(reply.Data.SkuList))
                        {
                            var temp = intesect;
                            CoincideSkuList.Add(temp);
                        }

                        foreach (var last in reply.Data.SkuList.Where(x => !AppVariables.LastRecognizedSku.Contains(x)))
                        {
                            var temp = last;
                            CoincideSkuList.Add(temp);
                        }

                        skuInfos = CoincideSkuList;
                    }



                    AppVariables.LastRecognizedSku = skuInfos;


                    foreach (SkuInfo card in AppVariables.LastRecognizedSku)
                    {
                        SkuModel? skuModel = SkuService.GetSkuFromCache(card.Code);


                        // Deleted products, products missing from the cache, and names that match
                        // the keyword filter are dropped, so there can be fewer cards than SKUs.
                        if (skuModel is not null && skuModel.IsDeleted != DeleteState.ISDELETED
                            && !Utils.ContainsAnyKeyword(skuModel.SkuName))
                        {
                            var productionCardmodel = this.posWindowViewModel.CreateProductCard(card.Code, false);
                            if (productionCardmodel != null)
                            {
                                this.posWindowViewModel.ProductCards.Add(productionCardmodel);
                            }
                        }
                    }



                    //修改页码
                    this.posWindowViewModel.learningMode = LearningMode.Output;
                    // Page count is rounded up. Example: 7 cards at 3 per page gives 3 pages; 0
                    // cards gives 0.
                    var totalpage = (int)Math.Ceiling((double)this.posWindowViewModel.ProductCards.Count / this.posWindowViewModel.NumPerPage);
                    this.posWindowViewModel.TotalProductsPageCountChanged(totalpage);

                });
            }
            catch (Exception ex)
            {

                Log.Error(ex.ToString());
            }
        }


        private bool KeyboardKeyPress(KeyActions action, System.Windows.Forms.Keys key)
        {
            // With shortcuts disabled, any F1 to F12 press hides the window instead of acting as a
            // product hotkey.
            if (Settings.Instance.IsDisableShortcutKeys && key >= System.Windows.Forms.Keys.F1 && key <= System.Windows.Forms.Keys.F12)
            {
                this.HideWindow();
                return false;
            }

            // Letter, keypad and navigation handling runs before the pause and foreground checks,
            // so search input is handled even when this window is not in front.
            this.KeyActionKeyPress(key);
            if (this.posWindowViewModel.IsPause)
            {
                return false;
            }

            //只获取当前主进程的按钮
            Windows.Win32.Foundation.HWND handle = Win32Interop.NativeMethods.GetForegroundWindow();
            Log.Debug($"KeyboardKeyPress:{handle} main:{AppVariables.mainWindowHandle} tip:{AppVariables.tipWindowHandle}");
            // Barcode buffering happens only while the main or tip window is in the foreground.
            if (AppVariables.mainWindowHandle != (nint)handle && AppVariables.tipWindowHandle != (nint)handle)
            {
                return false;
            }

            // 获取当前时间的时间戳  
            long currentTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();


            // 检查是否是扫码枪的快速输入  
            if (key == System.Windows.Forms.Keys.Enter)
            {
                // Enter with buffered digits sends the barcode and returns true; this is the only
                // path that returns true. A bare Enter returns false.
                if (this.barcodeSb.Length > 0)
                {
                    BarcodeHelper.SendBarcode(Settings.Instance.BarcodeOutputMode, this.barcodeSb.ToString(), false);
                    //清空输入缓冲  
                    this.barcodeSb.Clear();
                    return true;
                }
                return false;
            }


            if (key >= System.Windows.Forms.Keys.D0 && key <= System.Windows.Forms.Keys.D9)
            {
                // 如果当前键击事件与上一次的时间相差过大，则认为是人为输入而非扫码枪输入  
                if (this.lastBarcodeTime + 2 < currentTime)
                {
                    // 清空之前的输入  
                    this.barcodeSb.Clear();
                }

                // 记录当前按键  
                var str = key.ToString();
                // Keys.D0 to D9 print as "D0" to "D9", so the last character is the digit itself.
                this.barcodeSb.Append(str[^1]);

                // 更新上次检测到输入的时间  
                this.lastBarcodeTime = currentTime;
            }


            return false;
        }

        private void KeyActionKeyPress(System.Windows.Forms.Keys key)
        {
            if (AppVariables.IsIntelligentEntry)
            {
                return;
            }

            switch (key)
            {
                case System.Windows.Forms.Keys.A:
                case System.Windows.Forms.Keys.B:
                case System.Windows.Forms.Keys.C:
                case System.Windows.Forms.Keys.D:
                case System.Windows.Forms.Keys.E:
                case System.Windows.Forms.Keys.F:
                case System.Windows.Forms.Keys.G:
                case System.Windows.Forms.Keys.H:
                case System.Windows.Forms.Keys.I:
                case System.Windows.Forms.Keys.J:
                case System.Windows.Forms.Keys.K:
                case System.Windows.Forms.Keys.L:
                case System.Windows.Forms.Keys.M:
                case System.Windows.Forms.Keys.N:
                case System.Windows.Forms.Keys.O:
                case System.Windows.Forms.Keys.P:
                case System.Windows.Forms.Keys.Q:
                case System.Windows.Forms.Keys.R:
                case System.Windows.Forms.Keys.S:
                case System.Windows.Forms.Keys.T:
                case System.Windows.Forms.Keys.U:
                case System.Windows.Forms.Keys.V:
                case System.Windows.Forms.Keys.W:
                case System.Windows.Forms.Keys.X:
                case System.Windows.Forms.Keys.Y:
                case System.Windows.Forms.Keys.Z:
                    this.Inputing(key.ToString());

                    break;
                case System.Windows.Forms.Keys.NumPad0:
                case System.Windows.Forms.Keys.NumPad1:
                case System.Windows.Forms.Keys.NumPad2:
                case System.Windows.Forms.Keys.NumPad3:
                case System.Windows.Forms.Keys.NumPad4:
                case System.Windows.Forms.Keys.NumPad5:
                case System.Windows.Forms.Keys.NumPad6:
                case System.Windows.Forms.Keys.NumPad7:
                case System.Windows.Forms.Keys.NumPad8:
                case System.Windows.Forms.Keys.NumPad9:
                    {
                        var info = key.ToString();
                        // "NumPad7" ends in its digit, so the last character is appended.
                        this.Inputing(info[^1..]);
                    }
                    break;
                case System.Windows.Forms.Keys.Back:
                    if (this.posWindowViewModel.SearchString != string.Empty && this.posWindowViewModel.SearchString.Length > 0)
                    {
                        this.Inputing(string.Empty, true);
                    }
                    break;

                case System.Windows.Forms.Keys.Left:
                case System.Windows.Forms.Keys.Up:
                    {
                        this.posWindowViewModel.ForePageButtonClick();
                    }
                    break;

                case System.Windows.Forms.Keys.Right:
                case System.Windows.Forms.Keys.Down:
                    {
                        this.posWindowViewModel.NextPageButtonClick(false);
                    }
                    break;
                case System.Windows.Forms.Keys.Divide:
                    this.ClickAddDebounced();
                    break;

                default:
                    break;
            }
        }

        private void Inputing(string input, bool isClear = false)
        {
            Log.Information("srcDown:" + input);
            var searchKey = ViewModelLocator.KeyboardViewmodel.KeboardInputString;

            // A clear request removes one character from the end; on an empty string it does
            // nothing.
            if (isClear)
            {
                if (searchKey.Length > 0)
                    searchKey = searchKey[..^1];
            }
            else
            {
                searchKey += input;
            }

            // The keyboard view model holds the working text; the search box is kept identical to
            // it.
            ViewModelLocator.KeyboardViewmodel.KeboardInputString = this.posWindowViewModel.SearchString = searchKey;

            ViewModelLocator.KeyboardViewmodel.SearchProducts(new CancellationTokenSource());
        }


        public void ShowWindow([CallerMemberName] string memberName = "")
        {
            Log.Information(memberName + "：显示窗口");

            ViewModelLocator.PosWindowViewModel.IsDemoType = Settings.Instance.DemoModeSwitch;

            if (!this.IsVisible)
                this.Show();

            // A window that has moved off the primary screen is placed back at the saved position.
            if (!Utils.IsWindowOnPrimaryScreen(this))
            {
                this.mouseStartPosition = Settings.Instance.MainWindowPostision;
                this.Left = this.mouseStartPosition.X;
                this.Top = this.mouseStartPosition.Y;
            }



            // When the window is locked, the locked position wins over the saved one. An empty
            // locked point (0,0) counts as unset and is first filled from the current position.
            if (Settings.Instance.IsWindowLocked && Settings.Instance.LockedMainWindowPostision != Settings.Instance.MainWindowPostision)
            {
                if (Settings.Instance.LockedMainWindowPostision == new Point())
                    Settings.Instance.LockedMainWindowPostision = Settings.Instance.MainWindowPostision;
                else
                {
                    Settings.Instance.MainWindowPostision = this.mouseStartPosition = Settings.Instance.LockedMainWindowPostision;

                    this.Left = this.mouseStartPosition.X;
                    this.Top = this.mouseStartPosition.Y;

                }
            }






            // Hotkeys are unregistered first so that calling ShowWindow repeatedly does not try to
            // register the same ids a second time.
            MainWindow_Unregkshcutkeys();
            MainWindow_Registkshcutkeys();


            // The main window and the tip window alternate: showing one hides the other.
            AppVariables.TipWindow!.Hide();

            this.isCashing = false;
            Utils.SetTopCustomBar(AppVariables.mainWindowHandle, true);
        }

        public void HideWindow(bool isFocus = false, [CallerMemberName] string memberName = "")
        {
            Log.Information(memberName + "：隐藏窗口");

            // While hidden, the hotkeys are released so F1 to F3 reach other applications.
            MainWindow_Unregkshcutkeys();

            this.CloseMaskLayer();
            this.closeAction();

            AppVariables.TipWindow!.Show();
            if (!Utils.IsWindowOnPrimaryScreen(AppVariables.TipWindow))
            {
                Point point = Settings.Instance.TipWindowPostision;
                AppVariables.TipWindow.Left = point.X;
                AppVariables.TipWindow.Top = point.Y;

            }

            if (this.IsVisible)
                this.Hide();

            if (isFocus)
            {
                // This blocks the calling thread for ClickDelay milliseconds before output focus
                // is moved to the target control.
                Thread.Sleep(Settings.Instance.ClickDelay);
                BarcodeHelper.BarcodeOutupControlFocus(Settings.Instance.ActiveMode);
            }
        }

        private void MainWindow_Registkshcutkeys()
        {
            if (Settings.Instance.IsDisableShortcutKeys)
                return;
            // 注册全局热键  
            if (AppVariables.mainWindowHandle != IntPtr.Zero)
            {
                _ = Win32Interop.NativeMethods.RegisterHotKey((Windows.Win32.Foundation.HWND)AppVariables.mainWindowHandle, shortcutDict[nameof(Settings.Instance.ProductShortcutKeyF1)], HotKey.HotKeyModifiers.NoRepeat, (uint)System.Windows.Forms.Keys.F1);
                _ = Win32Interop.NativeMethods.RegisterHotKey((Windows.Win32.Foundation.HWND)AppVariables.mainWindowHandle, shortcutDict[nameof(Settings.Instance.ProductShortcutKeyF2)], HotKey.HotKeyModifiers.NoRepeat, (uint)System.Windows.Forms.Keys.F2);
                _ = Win32Interop.NativeMethods.RegisterHotKey((Windows.Win32.Foundation.HWND)AppVariables.mainWindowHandle, shortcutDict[nameof(Settings.Instance.ProductShortcutKeyF3)], HotKey.HotKeyModifiers.NoRepeat, (uint)System.Windows.Forms.Keys.F3);
            }
        }

        private void MainWindow_Unregkshcutkeys()
        {
            if (Settings.Instance.IsDisableShortcutKeys)
                return;
            // 取消指定发送窗口的热键 
            if (AppVariables.mainWindowHandle != IntPtr.Zero)
            {
                _ = Win32Interop.NativeMethods.UnregisterHotKey((Windows.Win32.Foundation.HWND)AppVariables.mainWindowHandle, shortcutDict[nameof(Settings.Instance.ProductShortcutKeyF1)]);
                _ = Win32Interop.NativeMethods.UnregisterHotKey((Windows.Win32.Foundation.HWND)AppVariables.mainWindowHandle, shortcutDict[nameof(Settings.Instance.ProductShortcutKeyF2)]);
                _ = Win32Interop.NativeMethods.UnregisterHotKey((Windows.Win32.Foundation.HWND)AppVariables.mainWindowHandle, shortcutDict[nameof(Settings.Instance.ProductShortcutKeyF3)]);
            }
        }


        /// <summary>
        /// Resets cards, paging and both search strings together so the two search fields stay
        /// equal.
        /// </summary>
        private void closeAction()
        {
            this.posWindowViewModel.IsShowMask = false;

            this.ColsePeelWindow();
            this.posWindowViewModel.ProductCards.Clear();
            this.posWindowViewModel.CurProductCards.Clear();
            this.posWindowViewModel.TotalProductsPageCount = 0;
            this.posWindowViewModel.SearchString = string.Empty;
            ViewModelLocator.KeyboardViewmodel.KeboardInputString = string.Empty;
        }




        /// <summary>
        /// 拖拽按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.mouseDownPosition = e.GetPosition(null);
        }


        /// <summary>
        /// 拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point mousePosition = e.GetPosition(null);
                // A move is only treated as a drag past the system drag threshold, so that
                // ordinary clicks still reach the buttons.
                if (Math.Abs(mousePosition.X - this.mouseDownPosition.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(mousePosition.Y - this.mouseDownPosition.Y) > SystemParameters.MinimumVerticalDragDistance)
                {

                    if (!Settings.Instance.IsWindowLocked)
                        this.DragMove();

                }
            }
        }

        private void Window_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Keeps the title area from being left above the top of the screen before the position
            // is saved.
            if (this.Top < 0)
            {
                this.Top = 0;
            }
            Settings.Instance.MainWindowPostision = this.mouseStartPosition = new Point(this.Left, this.Top);
        }

        /// <summary>
        /// 大小调整
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_SizeChanged(object? sender, SizeChangedEventArgs? e)
        {
            // A null sender means the call came from ShowKeyboard. The ratio correction is then
            // skipped, so the height just changed for the keyboard is kept and only the size is
            // saved.
            if (sender != null)
            {
                double widthToHeight = this.BorderComponet.Width / this.BorderComponet.Height;
                double actualWidthToHeight = this.Width / this.Height;

                // 如果宽高比大于原始比例，则按宽度等比例调整高度  
                if (widthToHeight > actualWidthToHeight)
                {
                    this.Height = this.Width / widthToHeight;
                }
                // 否则按高度等比例调整宽度  
                else
                {
                    this.Width = this.Height * widthToHeight;
                }



            }

            Settings.Instance.MainWindowSize = new Size(this.Width, this.Height);
        }

        private void Window_StateChanged(object? sender, EventArgs e)
        {
            if (this.WindowState == WindowState.Maximized)
            {
                // Maximizing is undone because the layout is kept at a fixed ratio.
                this.WindowState = WindowState.Normal;
            }
        }





        /// <summary>
        /// 键盘开关
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyboardSwitch_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.ClickKeyWindow();
        }

        private void ClickKeyWindow()
        {
            ViewModelLocator.KeyboardViewmodel.ShowKeyboardType = ShowKeyboardType.MainWindow;
            ViewModelLocator.KeyboardViewmodel.IsShowInfo = false;

            SoundUtils.Playing();
            // Toggles the keyboard and stores the choice; ShowKeyboard then resizes the window to
            // match.
            Settings.Instance.IsKeyboardOpen = !Settings.Instance.IsKeyboardOpen;
            this.posWindowViewModel.IsOpenKeyWindowChanged();
            this.posWindowViewModel.IsOpenKeyWindow = Settings.Instance.IsKeyboardOpen;
            this.ShowKeyboard();
        }

        public void ShowKeyboard()
        {
            //计算动态高度
            if (this.ViewboxHeight.ActualHeight != 0)
                Settings.Instance.KeyboardHeight = this.ViewboxHeight.ActualHeight;

            // Scale factor for the keyboard strip, taken against a base height of 431. Example:
            // with KeyboardHeight 86.2, num = 1.2. Opening grows a 500-high window by 100 to 600;
            // closing shrinks 600 by 600 - 600/1.2 = 100 back to 500, so the two steps undo each
            // other.
            var num = (431 + Settings.Instance.KeyboardHeight) / 431d;

            if (Settings.Instance.IsKeyboardOpen)
            {
                var stepWidth = this.Height * num - this.Height;
                this.Height += stepWidth;

                this.MinHeight = AppConstants.POS_MIN_Height + stepWidth;
            }
            else
            {
                var stepWidth = this.Height - this.Height / num;
                this.MinHeight = AppConstants.POS_MIN_Height;
                this.Height -= stepWidth;

            }

            this.Window_SizeChanged(null, null);
        }



        private void ContentPresenter_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsEditChecked = false;
            Log.Information("商品点击");
            if (sender is ProductDetailUserControl productDetailUserControl)
            {

                if (productDetailUserControl.Tag is string str)
                {
                    // In edit mode a press opens the edit panel, and the matching mouse-up is
                    // ignored.
                    if (this.posWindowViewModel.IsEditChecked)
                    {

                        IsEditChecked = true;
                        this.EditOpenProductInfo(str);
                        return;
                    }
                    this.OpenProductInfo(str);
                    return;
                }

            }
            else
            {
                Log.Information($"类型不符：：ProductDetailUserControl{sender}");
            }
        }


        private void ContentPresenter_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsEditChecked)
                return;

            // Releases a pending WaitingOut; this pairs with the mouse-down that started
            // CodeAction.
            this.waitHandle.Set();
            this.CloseWindow();

            Log.Information("商品点击结束");
        }

        /// <summary>
        /// 录入时状态和编辑状态
        /// </summary>
        /// <param name="code"></param>
        private void EditOpenProductInfo(string code)
        {
            var model = this.posWindowViewModel.CurProductCards.FirstOrDefault(x => x.Code == code);
            if (model is not null)
            {
                this.posWindowViewModel.SelectedProductCard = model;
                this.posWindowViewModel.AvailableState = this.posWindowViewModel.SelectedProductCard.State == SkuStatus.Normal ? "禁用" : "勾选";
                // Deleted products cannot be toggled; the button text offers the opposite of the
                // current state.
                this.posWindowViewModel.IsAvailableEnabled = this.posWindowViewModel.SelectedProductCard.State != SkuStatus.PermanentLock;
                this.posWindowViewModel.IsShowEditProduct = true;

                this.posWindowViewModel.SubWindowType = SubWindowType.SpecifyProduct;
            }
        }


        /// <summary>
        /// 单品打印窗口
        /// </summary>
        /// <param name="code"></param>
        private void OpenProductInfo(string code)
        {
            try
            {
                SoundUtils.Playing();

                if (!string.IsNullOrEmpty(code))
                    this.CodeAction(code);
                else
                    Log.Information("code为空：" + code);
            }
            catch (Exception ex)
            {

                Log.Error(ex.ToString());
            }



        }

        private void CodeAction(string code)
        {
            skuModelSave = SkuService.GetSkuFromCache(code);

            if (skuModelSave is null)
            {
                Log.Error("为获取到商品" + code + "的信息,请检查服务器上是否存在该商品");
                return;
            }

            countSave = 0;
            amountSave = 0;
            weightSave = this.curWeightNumber;

            // Weight-priced items need a positive weight; count-priced items can be sold with
            // nothing on the scale.
            if (weightSave <= 0 && skuModelSave.PriceUnit != PriceUnit.Count)
            {
                AppVariables.App.Tip("当前商品未称重", MsgType.Warm);
                return;
            }

            // Codes matching the configured prefix and length are passed through as a scale
            // barcode, and the count prompt is skipped.
            if (this.IsFixedLengthCode(code))
            {
                MainWindowBase.barcodeSend = code;
            }
            else
            {
                //录入数量
                if (skuModelSave.PriceUnit == PriceUnit.Count)
                {
                    // When the count editor takes over, output is left to it. IsEditChecked stops
                    // the mouse-up from hiding the window.
                    if (this._mainWindowBase.SkuCountEdit(code))
                    {

                        this.IsEditChecked = true;
                        return;
                    }
                }
            }


            //如果设置为稳定后输出，将数据存起来，进入查询重量环节
            if (Settings.Instance.PrintAtStableNum > 0)
            {
                this.isWeightInfo = true;

                return;
            }

            this.ComputeSkuTotal(skuModelSave, ref countSave, ref amountSave, weightSave);

            if (Settings.Instance.IsNormalOutput)//普通输出
                this._mainWindowBase.OutBarcode();
            else
                _ = Task.Run(this.WaitingOut);




        }

        private void ComputeSkuTotal(SkuModel skuModel, ref int count, ref decimal amount, int currentWeight)
        {
            this._mainWindowBase.ComputeSkuTotal(skuModel, ref count, ref amount, ref currentWeight, 1);


            // When VerifyPrice returns true, nothing is announced, printed or marked.
            if (this._mainWindowBase.VerifyPrice(amount))
            {
                return;
            }


            // 播放商品音频  
            Utils.PlayVoice(count, skuModel.SkuName);

            // Weight-priced items pass the current grams; every other price unit passes 1.
            var quantity = skuModel.PriceUnit == PriceUnit.Weight ? this.curWeightNumber : 1;
            this._mainWindowBase.PrintLable(skuModel, quantity, count);    //打印选中标签


            this._mainWindowBase.MarkSelectedSku(skuModel, quantity, count);     //标记选中数量或计重

            this._mainWindowBase.RefreshCheckedItemSum();             //刷新选中合计标签

        }





        /// <summary>
        /// Both rules must hold. Example: with prefixes "21,22" and lengths "13,18", the code
        /// "2112345678901" (13 characters) matches, while a 13-character code starting with "30"
        /// does not.
        /// </summary>
        private bool IsFixedLengthCode(string code)
        {
            if (!this.StartWithSpecifyCode(code))
                return false;


            if (string.IsNullOrWhiteSpace(Settings.Instance.FixedLength))
            {
                return false;

            }


            char[] delimiterChars = { ',', ' ', ';' };


            // Commas, spaces and semicolons all separate entries, and empty entries are ignored.
            var fields = Settings.Instance.FixedLength.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            bool Is_New_Scale_Label = false;
            foreach (var field in fields)
            {
                if ((code.Length).ToString() == field)
                {
                    Is_New_Scale_Label = true; break;
                }
            }


            return Is_New_Scale_Label;
        }


        private bool StartWithSpecifyCode(string skuCode)
        {
            if (string.IsNullOrWhiteSpace(Settings.Instance.StartWithSpecifyCode))
            {
                return false;
            }

            // 指定的逗号分隔字符串
            string commaSeparatedString;

            commaSeparatedString = Settings.Instance.StartWithSpecifyCode;

            // 使用逗号作为分隔符进行分割，并忽略空白项
            var substrings = commaSeparatedString.Split(new char[] { ',', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

            foreach (var substring in substrings)
            {
                if (skuCode.StartsWith(substring.Trim()))
                {
                    return true;
                }
            }

            return false;
        }



        private void WaitingOut()
        {
            // AutoResetEvent releases one waiter per Set. A Set made while nobody waits stays
            // pending and releases the next wait at once.
            this.waitHandle.WaitOne();

            this._mainWindowBase.OutBarcode();
        }


        /// <summary>
        /// 关闭窗口
        /// </summary>
        public void CloseWindow()
        {
            // Hiding is queued on the dispatcher after HideWindowTime milliseconds, so the caller
            // returns right away.
            _ = this.Dispatcher.BeginInvoke(async () =>
            {
                await Task.Delay(Settings.Instance.HideWindowTime);

                this.HideWindow(true);
            });
        }


        private void NextPage_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.NextPageButtonClick(false);
        }

        private void ForePage_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.ForePageButtonClick();
        }


       
        private void myButton_Click(object sender, MouseButtonEventArgs e)
        {
            this.ClickAddDebounced();
        }

        private void ClickAddDebounced()
        {
            SoundUtils.Playing();
            var ts = DateTime.Now;
            // Taps less than 500 ms apart are ignored, and the timer restarts even on an ignored
            // tap, so steady rapid tapping never gets through.
            if ((ts - tipTime).TotalMilliseconds < 500d)
            {
                tipTime = ts;
                return;
            }
            tipTime = ts;
            this.ClickAdd();
            this.closeAction();
        }

        internal void SubmitIfOverMinWeight()
        {
            // The weight must be strictly above MinWeight.
            if (this.curWeightNumber > Settings.Instance.MinWeight)
            {
                this.ClickAdd();
            }


        }

        private void ClickAdd()
        {
            // The push is forced as Stable with the training flag set. Any code other than C02 is
            // reported as a training failure.
            var result = MatchingService.PushWeight(this.curWeightNumber, WeightStatus.Stable, true);
            if (result == StatusCode.Success)
            {
                this.posWindowViewModel.learningMode = LearningMode.Output;
                return;
            }
            AppVariables.App.Tip("训练失败：" + AiGrpc.GetErrorPrompt(result), MsgType.Error);
        }

        private void ZeroClick(object sender, MouseButtonEventArgs e)
        {
            SoundUtils.Playing();
            Weight.Instance.Zero();
        }




        private void ClickPeelWindow(object sender, MouseButtonEventArgs e)
        {
            SoundUtils.Playing();
            // The shared instance is reused. ColsePeelWindow closes it and calls SetInstance on
            // close.
            this.peeledWindow = PeeledWindow.Instance;
            this.peeledWindow.Owner = this;
            this.peeledWindow.Show();
        }

        private void ColsePeelWindow()
        {
            this.peeledWindow?.Close();
            PeeledWindow.SetInstance();
        }

        /// <summary>
        /// 关闭主界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScreenShotNode_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            Hidden_Event();
        }

        /// <summary>
        /// 关闭主界面
        /// </summary>
        private void Hidden_Event()
        {
            SoundUtils.Playing();
            this.HideWindow(true);
        }


        private void MyInstall_Download(object sender, MouseButtonEventArgs e)
        {
            if (!Device.Instance.IsActivated)
            {
                new ActivationWindow() { Owner = this }.ShowDialog();
            }
        }


        #region 筛选
        private void Close_PreviewMouseLeftButtonUp(object? sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowCamera = false;
            ViewModelLocator.SettingViewModel.CloseCamera();
        }

        /// <summary>
        /// 点击“称重旁边“小三角形按钮”
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClickWeightInfo(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowMask = !this.posWindowViewModel.IsShowMask;
        }


        private void ClickWeightInfoBg(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowMask = false;
            this.DeviceInfo();
        }

        /// <summary>
        /// 设备信息
        /// </summary>
        private void DeviceInfo()
        {
            new DeviceInfoWindow() { Owner = this }.Show();
        }

        /// <summary>
        /// 安装包
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Install_Download(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowMask = false;

            Log.Information("点击安装包下载");
            this.OpenInstallWindow();

        }

        /// <summary>
        /// 打开下载窗口
        /// </summary>
        private void OpenInstallWindow()
        {
            // When already paused, no second window opens. The pause set here stays on after the
            // window opens.
            if (!this.posWindowViewModel.IsPause)
            {
                if (AppVariables.IsWin10)
                    Utils.EnableDesktopModeAutoInvoke(1);
                this.posWindowViewModel.IsPause = true;
                Log.Information("打开商品搜索窗口");
                InstallWindow dialog = new() { Owner = this };
                dialog.Show();
                _ = dialog.Activate();
            }
        }

        /// <summary>
        /// 学习
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Study_Click(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowMask = false;

            _ = Task.Run(async () =>
            {
                await TransferData.PullData(SkuSourceType.Manual);
            });


        }



        /// <summary>
        /// 商品搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ProductSearch_Click(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowMask = false;


            this.OpenSearchWindow();

        }


        /// <summary>
        /// 打开搜索窗口
        /// </summary>
        private void OpenSearchWindow()
        {
            this.posWindowViewModel.IsPause = true;

            //重置操作
            StudyProductListViewModel viewmodel = ViewModelLocator.StudyProductListViewModel;
            viewmodel.TotalProductsPageCount = 1;
            viewmodel.Productlist.Clear();
            viewmodel.CurrentDisplayProductcards.Clear();

            new StudyWindow() { Owner = this }.Show();

            Ioc.Default.GetRequiredService<StudyWindowViewModel>().CurrentPage = ViewLocator.StudyAll;

        }

        /// <summary>
        /// 报表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Report_Click(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowMask = false;
            this.posWindowViewModel.IsPause = true;

            // ShowDialog blocks until the report closes, and pausing is then undone.
            new ReportWindow() { Owner = this }.ShowDialog();
            this.posWindowViewModel.IsPause = false;


        }

        private void ButtonSetting_Click(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowMask = false;

            Log.Information("点击设置按钮");
            this.OpenSettingWindow();



        }

        /// <summary>
        /// 打开设置窗口
        /// </summary>
        private void OpenSettingWindow()
        {
            if (!this.posWindowViewModel.IsPause)
            {
                if (AppVariables.IsWin10)
                    Utils.EnableDesktopModeAutoInvoke(1);

                this.posWindowViewModel.IsPause = true;

                Log.Information("打开设置界面");
                SettingWindow setting = new() { Owner = this };
                setting.Show();
                _ = setting.Activate();
            }
        }

        private void ButtonPause_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                this.posWindowViewModel.IsShowMask = false;

                // Pausing hides the window. Resuming does not show it; the next weight rise does.
                this.posWindowViewModel.IsPause = !this.posWindowViewModel.IsPause;
                if (this.posWindowViewModel.IsPause)
                {
                    this.HideWindow();
                }


                Log.Information("界面状态：" + this.posWindowViewModel.IsPause);
            }
            catch (Exception ex)
            {

                Log.Information("错误:" + ex);
            }
        }

        private void Exit_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowMask = false;
            if (new DoubleButtonMessageBox("", "SettingText.ExitConfirmation", ShowMsgType.TextBlock) { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() ?? false)
            {
                App.AppExit("MainWindow:Exit_PreviewMouseLeftButtonUp");
            }
        }



        #endregion

        #region 编辑单品
        private void MaskLayer_PreviewMouseLeftButtonUp(object? sender, MouseButtonEventArgs e)
        {
            this.CloseMaskLayer();
        }

        public void CloseMaskLayer()
        {
            this.posWindowViewModel.IsShowEditProduct = false;
        }

        /// <summary>
        /// 修改单品编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeProductTitle_Click(object sender, MouseButtonEventArgs e)
        {
            ViewModelLocator.ProductStudyTrimViewModel.SkuCode = this.posWindowViewModel.SelectedProductCard!.Code;
            ViewModelLocator.ProductStudyTrimViewModel.SkuName = this.posWindowViewModel.SelectedProductCard.Title;
            new IconWindow() { Owner = this }.ShowDialog();
        }

        private async void RestoreIconButton_Click(object sender, MouseButtonEventArgs e)
        {
            await Ioc.Default.GetRequiredService<SkuService>().UpdateSkuIcon(this.posWindowViewModel.SelectedProductCard!.Code, string.Empty, string.Empty);
            this.posWindowViewModel.SelectedProductCard.ImageShow = true;
            this.posWindowViewModel.SelectedProductCard.CurrentBitmapImage = ImageHelper.DefaultBitmapImage;
        }

        private void ChangePrice_Click(object sender, MouseButtonEventArgs e)
        {
            ViewModelLocator.ChangePriceViewModel.ChangePriceState = true;
            this.posWindowViewModel.SubWindowType = SubWindowType.ChangePrice;
            // The first press only sets the temporary flag; the temporary unit-price mode applies
            // once the flag is already set.
            if (this.posWindowViewModel.IsTempChecked)
            {
                ViewModelLocator.ChangePriceViewModel.ChangePriceType = ChangePriceType.ChangeUnitPrice;
                ViewModelLocator.PosWindowViewModel.ChangePriceMode = ChangePriceMode.Temp;
            }
            else
            {
                this.posWindowViewModel.IsTempChecked = true;
            }

            WeakReferenceMessenger.Default.Send<ProductionCardModel, string>(this.posWindowViewModel.SelectedProductCard!, "ChangePriceToken");
        }

        private async void ChangeProductDispaybool_Click(object sender, MouseButtonEventArgs e)
        {
            this.CloseMaskLayer();

            SkuService.SkuCache.TryGetValue(this.posWindowViewModel.SelectedProductCard!.Code, out SkuModel? skuModel);

            if (skuModel != null)
            {
                // Toggles between enabled and disabled. The version stamp is set after the local
                // save and before the upload.
                skuModel.Status = this.posWindowViewModel.SelectedProductCard.State == SkuStatus.Normal ? SkuStatus.TemporaryLock : SkuStatus.Normal;

                await SkuService.SetSkuAvailable([skuModel], SkuDataImportMode.Incr);
                skuModel.MainVersion = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                await Ioc.Default.GetRequiredService<SkuService>().UploadSkuToServer(skuModel);

                this.posWindowViewModel.SelectedProductCard.State = skuModel.Status;
            }
        }

        private void PostProductOne_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.posWindowViewModel.IsShowEditProduct = false;



            DoubleButtonMessageBox doubleButton = new("SettingText.CurrentRedoMaterial", "SettingText.RedoMaterialConfirmation", ShowMsgType.TextBlock) { Owner = this, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            _ = doubleButton.ShowDialog();
            if (!(doubleButton.DialogResult ?? false))
                return;

            SkuService.SkuCache.TryGetValue(this.posWindowViewModel.SelectedProductCard!.Code, out SkuModel? skuModel);

            if (skuModel is not null)
            {
                // The card is removed from the page right away, while the server deletion runs in
                // the background without being awaited.
                this.posWindowViewModel.CurProductCards.Remove(this.posWindowViewModel.SelectedProductCard);
                _ = Task.Run(async () => await Ioc.Default.GetRequiredService<SkuService>().DeleteSkuOnServer(skuModel));
            }


        }
        #endregion


        #region f1键盘





        private void Window_HideWindow()
        {
            this.HideWindow();
        }

        private async Task Window_HideWindow2()
        {
            
            await Task.Delay(Settings.Instance.HideWindowTime);
            this.HideWindow(true);
            Log.Information($"商品点击结束_隐藏窗口");

        }



        #endregion
    }
}

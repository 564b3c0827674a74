/*
 * Polls every 300 ms on a background task to decide whether a cashier or payment screen is
 * showing, and raises CashEvent with the result on each cycle. The state is true when a window
 * check finds a match, or when a configured screen region currently looks byte-for-byte like its
 * saved PNG. Settings.Instance.ErpHandlerType picks the window check: type 0 uses comma-separated
 * titles from settings, types 2 and 3 use built-in name sets, and any other type uses the selected
 * ErpInfo's CashList. The title list and the screenshot list are read lazily from settings and
 * cached. ClearHandle and ClearScreenshot drop these caches so the next poll reloads them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Serilog;
using Win32Interop;
using WinApp.Class;
using WinApp.Common;
using WinApp.Models;
using WinApp.Models.Setting;

namespace WinApp.Service.Cash
{
    public partial class CashService
    {
        /// <summary>
        /// The flag is the freshly computed state, and the event fires on every poll, not only when
        /// the state changes.
        /// </summary>
        public delegate void CashDelegate(bool state);

        /// <summary>
        /// Built during type initialization, so the polling loop starts the first time the class is
        /// used.
        /// </summary>
        private static CashService _instance = new CashService();

        /// <summary>
        /// 收银相关方法的静态实例
        /// </summary>
        public static CashService Instance
        {
            get => _instance;
            private set => _instance = value;
        }

        /// <summary>
        /// 收银状态改变事件
        /// </summary>
        public event CashDelegate CashEvent;

        //是否正在收银
        private bool _isCashing;


        /// <summary>
        /// 获取收银状态
        /// </summary>
        public bool IsCashing
        {
            get => _isCashing;
            private set => _isCashing = value;
        }

        /// <summary>
        /// The loop never ends. After the first await it resumes on thread-pool threads, so
        /// CashEvent handlers that touch UI controls must marshal to the UI thread themselves.
        /// </summary>
        public CashService()
        {
            Task.Factory.StartNew(
                async () =>
                {
                    while (true)
                    {
                        IsCashing = GetCashState();
                        CashEvent?.Invoke(IsCashing);
                        // Each cycle may take a screen capture for every configured region, so
                        // this delay sets how often that cost is paid.
                        await Task.Delay(300);
                    }
                }, TaskCreationOptions.LongRunning
            );
        }


        /// <summary>
        /// Null means not loaded yet. ClearHandle sets it back to null so the next read rebuilds it
        /// from settings.
        /// </summary>
        private List<string> _cashMonitorHandleList;

        private List<string> CashMonitorHandleList
        {
            get
            {
                if (_cashMonitorHandleList == null)
                {
                    _cashMonitorHandleList = new List<string>();
                    // An empty setting leaves an empty list. "A,,B" splits into "A", "" and "B",
                    // and GetCommon skips the empty entry.
                    if (!string.IsNullOrEmpty(Settings.Instance.CashMonitorHandle))
                    {
                        _cashMonitorHandleList = Settings.Instance.CashMonitorHandle.Split(',').ToList();
                    }
                }

                return _cashMonitorHandleList;
            }
        }

        /// <summary>
        /// Window checks run first. The screenshot comparison runs only when no window matched.
        /// </summary>
        private bool GetCashState()
        {
            if (IsCashHandle())
            {
                return true;
            }

            if (IsCashScreenshot())
            {
                return true;
            }

            return false;
        }

        //应用进程名
        private static readonly HashSet<string> AppProcessNameCollection = new HashSet<string>
        {
            "SosoAirPrintPro",
            "Fkkj.Fklite",
            "CSMart轻站",
            "微信支付",
            "微信收银",
            "智宇微信支付",
            "CXWechat",
            "WxZhifu",
            "BBOT.Pay.HPosCashier",
            "EBox11.ScanPay",
        };

        /// <summary>
        /// Whole window titles that FoodGo passes to FindWindow, so only an exact title match
        /// counts.
        /// </summary>
        private static readonly HashSet<string> AppWindowTitleCollection = new HashSet<string>
        {
            "微信收银",
            "SosoAirPrintPro",
            "Fkkj.Fklite",
        };

        /// <summary>
        /// Fkkj searches for these as window titles under the class
        /// "Gdip.HiddenMouseOverBackground", not as process names.
        /// </summary>
        private static readonly HashSet<string> AppProcessNameForVerifyWindowHandleCollection = new HashSet<string>
        {
            "LauncherPos",
            "FoodGoApp",
            "POS",
        };

        /// <summary>
        /// After this, the next read of CashMonitorScreenshotCollection deserializes settings and
        /// reads the PNG files again.
        /// </summary>
        public void ClearScreenshot()
        {
            if (_cashMonitorScreenshotCollection != null)
            {
                _cashMonitorScreenshotCollection.Clear();
                _cashMonitorScreenshotCollection = null;
            }
        }

        /// <summary>
        /// After this, the next GetCommon call splits Settings.Instance.CashMonitorHandle again.
        /// </summary>
        public void ClearHandle()
        {
            if (_cashMonitorHandleList != null)
            {
                _cashMonitorHandleList.Clear();
                _cashMonitorHandleList = null;
            }
        }

        /// <summary>
        /// Each pair holds a screen region and the PNG bytes saved for it at
        /// AppConstants.ScreenPath/{ID}.png.
        /// </summary>
        private List<Tuple<ScreenshotDomain, byte[]>> _cashMonitorScreenshotCollection;

        private List<Tuple<ScreenshotDomain, byte[]>> CashMonitorScreenshotCollection
        {
            get
            {
                if (_cashMonitorScreenshotCollection == null)
                {
                    // The list is assigned before parsing. If parsing fails, an empty list stays
                    // cached and nothing is retried until ClearScreenshot is called.
                    _cashMonitorScreenshotCollection = new List<Tuple<ScreenshotDomain, byte[]>>();
                    try
                    {
                        var collection =
                            JsonConvert.DeserializeObject<List<ScreenshotDomain>>(Settings.Instance
                                .CashMonitorScreen);
                        if (collection != null && collection.Count > 0)
                        {
                            foreach (var item in collection)
                            {
                                string imgPath = Path.Combine(AppConstants.ScreenPath, item.ID + ".png");
                                // A region whose image file is missing is left out, so it is never
                                // compared.
                                if (File.Exists(imgPath))
                                {
                                    using (var stream = File.OpenRead(imgPath))
                                    {
                                        var length = (int)stream.Length;
                                        byte[] bytes = new byte[length];
                                        stream.Read(bytes, 0, length);
                                        stream.Close();
                                        _cashMonitorScreenshotCollection.Add(Tuple.Create(item, bytes));
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error($"获取信息出错：{e}");
                    }
                }

                return _cashMonitorScreenshotCollection;
            }
        }

        /// <summary>
        /// 判断是否收银图片
        /// </summary>
        /// <returns></returns>
        public bool IsCashScreenshot()
        {
            try
            {
                if (CashMonitorScreenshotCollection != null && CashMonitorScreenshotCollection.Count > 0)
                {
                    foreach (var item in CashMonitorScreenshotCollection)
                    {
                        var (domain, byteArray) = item;
                        // Regions with a zero or negative width or height are skipped, because
                        // they cannot form a Bitmap.
                        if (domain.Size.Height > 0 && domain.Size.Width > 0)
                        {
                            // The live capture is PNG-encoded and compared with the stored file's
                            // bytes. Any pixel difference, or any difference in PNG encoding,
                            // gives false. The first region that matches returns true.
                            using (var currImg = GetScreenshot(domain))
                            {
                                var currImgArray = currImg.ToArray();
                                if (byteArray.SequenceEqual(currImgArray))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error($"获取截屏出错：{e}");
            }

            return false;
        }

        /// <summary>
        /// Copies the rectangle at a.Position, of size a.Size, into a bitmap and encodes it as PNG.
        /// The caller owns the returned stream. Its position is left at the end, which ToArray
        /// ignores.
        /// </summary>
        private static MemoryStream GetScreenshot(ScreenshotDomain a)
        {
            var currentImgStream = new MemoryStream();
            using (Bitmap image = new Bitmap(a.Size.Width, a.Size.Height))
            using (Graphics imgGraphics = Graphics.FromImage(image))
            {
                imgGraphics.CopyFromScreen(a.Position, new Point(0, 0), image.Size);
                image.Save(currentImgStream, System.Drawing.Imaging.ImageFormat.Png);
            }

            return currentImgStream;
        }


        public bool IsCashHandle()
        {
            try
            {
                // The active ERP is the ErpInfoList entry whose ID equals ErpHandlerType. If no
                // entry matches, the result is false, even for types 0, 2 and 3.
                var erpInfo =
                    Settings.Instance.ErpInfoList.FirstOrDefault(x => x.ID == Settings.Instance.ErpHandlerType);
                if (erpInfo != null)
                {
                    if (Settings.Instance.ErpHandlerType == 0)
                    {
                        return GetCommon();
                    }

                    if (Settings.Instance.ErpHandlerType == 2)
                    {
                        return Fkkj();
                    }

                    if (Settings.Instance.ErpHandlerType == 3)
                    {
                        return FoodGo();
                    }

                    // Reached for handler types other than 0, 2 and 3, for example 1.
                    return GetCash(erpInfo);
                }
            }
            catch (Exception e)
            {
                Log.Error($"获取信息出错。{e}");
            }

            return false;
        }

        /// <summary>
        /// FoodGo 收款时弹出支付窗口：有 AppWindowTitleCollection 中标题的窗口时视为正在收银（整标题匹配）
        /// </summary>
        private static bool FoodGo() => AppWindowTitleCollection.Any(title => (IntPtr)NativeMethods.FindWindow(null, title) != IntPtr.Zero);

        /// <summary>
        /// Each CashList entry gives a class name and a window name for FindWindow. The first
        /// top-level window found makes the result true.
        /// </summary>
        private bool GetCash(ErpInfo erpInfo)
        {
            foreach (var item in erpInfo.CashList)
            {
                if ((IntPtr)NativeMethods.FindWindow(item.ClassName, item.WindowName) != IntPtr.Zero)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// A "LauncherPos" window counts only if it has a parent window. Without one, the search
        /// moves on to the next name. A "FoodGoApp" or "POS" window counts as soon as it is found.
        /// </summary>
        private static bool Fkkj()
        {
            foreach (var processName in AppProcessNameForVerifyWindowHandleCollection)
            {
                var mainWindowHandle = NativeMethods.FindWindow("Gdip.HiddenMouseOverBackground", processName);
                if ((IntPtr)mainWindowHandle != IntPtr.Zero)
                {
                    if (processName == "LauncherPos")
                    {
                        var parentWindowHandle = NativeMethods.GetParent(mainWindowHandle);
                        if ((IntPtr)parentWindowHandle == IntPtr.Zero)
                        {
                            continue;
                        }
                        else
                        {
                            return true;
                        }
                    }

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Each non-empty configured keyword is matched as a whole window title, with no class
        /// filter. The first window found returns true.
        /// </summary>
        private bool GetCommon()
        {
            var handleList = CashMonitorHandleList;
            foreach (var keyWords in handleList)
            {
                if (!string.IsNullOrEmpty(keyWords))
                {
                    var handler = NativeMethods.FindWindow(null, keyWords);
                    if ((IntPtr)handler != IntPtr.Zero)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}

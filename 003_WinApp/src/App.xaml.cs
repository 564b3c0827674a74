/*
 * Starts the desktop client as a single process and wires a generic host's service provider into
 * both ServiceLocator and Ioc.Default before the WPF App runs. Startup then either hands over to a
 * downloaded silent-update installer or runs the main sequence: splash and assets, PATH setup, the
 * AI SDK process and its settings, product version, database, printer, windows, the local web
 * server, background sync tasks, and an update check. Most startup steps are wrapped in one try,
 * so the first exception ends the rest of startup and is only logged. AppExit and OnSessionEnding
 * both release the SDK through AiGrpc.Instance.UnInit.
 */
#pragma warning disable
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Serilog;
using Serilog.Sinks.File;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using NORVANOR.SDK;
using NORVANOR.SDKLib;
using WinApp.Class;
using WinApp.Common;
using WinApp.Common.Extensions;
using WinApp.Common.Tools;
using WinApp.DBDataAccess;
using WinApp.Models;
using WinApp.Service;
using WinApp.Extern;
using WinApp.Extern.Transfer;
using WinApp.ScaleTransfer;
using WinApp.View;
using WinApp.Common.AOP;

namespace WinApp;

/// <summary>
/// App.xaml 的交互逻辑
/// </summary>
public partial class App : Application
{
    /// <summary>
    /// Application启动入口
    /// </summary>
    /// <param name="args"></param>
    [STAThread]
    private static void Main(string[] args)
    {
        // This check runs before the host is built, so the Serilog file logger set up in
        // CreateHostBuilder is not yet in place for this message.
        if (SingleInstanceGuard.Instance.IsOtherInstanceRunning)
        {
            Log.Error("Application Start Error: Only Can Have a Process Run!");
            return;
        }

        // The host is only built, not started, and serves as the DI container. Disposing it after
        // app.Run returns disposes its singletons, but AppExit ends the process with
        // Environment.Exit, which skips this disposal.
        using (IHost host = CreateHostBuilder(args).Build())
        {
            // Both locators share the same provider and must be set before App is constructed,
            // because OnStartup resolves everything through Ioc.Default.
            ServiceLocator.Current = host.Services;
            Ioc.Default.ConfigureServices(host.Services);

            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }

    /// <summary>
    /// 服务注册
    /// </summary>
    /// <param name="args"></param>
    /// <returns></returns>
    public static IHostBuilder CreateHostBuilder(string[] args) => Host.CreateDefaultBuilder(args)
            .ConfigureServices((hostContext, services) =>
            {
                // 注册窗口
                services.AddSingleton<MainWindow>();
                ConfigureServicesFromAssemblies(services);
            })
             .ConfigureLogging((builder, logging) =>
             {
                 logging.ClearProviders();
                 // Default logging providers are cleared first. The static Serilog logger takes
                 // any settings from configuration, then adds a daily rolling file with a 1 GiB
                 // (1024*1024*1024 bytes) size roll and seven retained files.
                 Serilog.Log.Logger = new LoggerConfiguration()
                .ReadFrom.Configuration(builder.Configuration)
                 .Enrich.FromLogContext()
                .Enrich.WithThreadId()
                .WriteTo.File(
                Path.Combine(AppConstants.WorkPath, "log", "log-.txt"),
                shared: false,
                outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff} [{Level:u3}] {ThreadId} {Message:lj}{NewLine}{Exception}",
                rollingInterval: Serilog.RollingInterval.Day,
                rollOnFileSizeLimit: true,
                fileSizeLimitBytes: 1024 * 1024 * 1024,
                retainedFileCountLimit: 7)
               .CreateLogger();
                 // Registers the Serilog logger under Serilog's ILogger interface, which is the
                 // inferred type of Log.Logger, not as a Microsoft.Extensions.Logging provider.
                 logging.Services.AddSingleton(Serilog.Log.Logger);
             });

    /// <summary>
    /// Scans every type in the executing assembly by reflection and registers each concrete type
    /// that carries ExportAttribute, with the lifetime taken from the attribute.
    /// </summary>
    static void ConfigureServicesFromAssemblies(IServiceCollection services)
    {
        // 遍历所有类型
        Assembly.GetExecutingAssembly().GetTypes().ForEach(type =>
        {
            // 查找 ExportAttribute
            ExportAttribute attr = type.GetCustomAttribute<ExportAttribute>();
            // Types without the attribute are skipped, and so are abstract types and interfaces,
            // because the container could not construct them.
            if (attr == null)
            {
                return;
            }

            // 不能构造抽象类型或者接口
            if (type.IsAbstract || type.IsInterface)
            {
                return;
            }
            // The service key falls back to the concrete type itself. For example, [Export] with
            // no RegisterType on SkuService registers SkuService as SkuService.
            Type regType = attr.RegisterType ?? type;

            // These are three independent checks, so a DependencyType value other than these three
            // registers nothing.
            if (attr.Type == DependencyType.Singleton)
            {
                services.AddSingleton(regType, type);
            }
            if (attr.Type == DependencyType.Scoped)
            {
                services.AddScoped(regType, type);
            }
            if (attr.Type == DependencyType.Transient)
            {
                services.AddTransient(regType, type);
            }
        });
    }

    /// <summary>
    /// Auto-start is applied only while the setting has never been decided (null). A stored true or
    /// false is left as it is, so a later user choice is kept.
    /// </summary>
    private static void EnableAutoStartOnFirstRun()
    {
        if (Settings.Instance.IsBootStartEnabled == null)
        {
            Utils.AutoStart();
            // 开机启动
            Settings.Instance.IsBootStartEnabled = true;
        }
    }

    /// <summary>
    /// Only logs when the process lacks administrator rights. Startup continues either way.
    /// </summary>
    private static void CheckAdministrator()
    {
        try
        {
            using (var identity = System.Security.Principal.WindowsIdentity.GetCurrent())
            {
                var principal = new System.Security.Principal.WindowsPrincipal(identity);
                bool isAdmin = principal.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
                if (!isAdmin)
                {
                    Log.Error("需要以管理员权限运行程序");
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("需要以管理员权限运行程序: " + ex.Message);
        }
    }

    /// <summary>
    /// Sets both the formatting culture and the UI culture of the calling thread only. An unknown
    /// culture name makes the CultureInfo constructor throw.
    /// </summary>
    private static void SetLanguage(string lang)
    {
        //设置语言
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lang);
        System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);
    }

    /// <summary>
    /// 启动时注册应用
    /// </summary>
    /// <param name="e"></param>
    protected override async void OnStartup(StartupEventArgs e)
    {
        ExceptionHelper.Handle();

        // 关闭触控板
        CloseTablet();

        // 系统更新
        if (Settings.Instance.UpdateType == UpdateType.SilentUpdate && Directory.Exists(AppConstants.InstallFolder))
        {
            // The update flag is reset before the installer is launched. This branch then returns
            // without a splash, SDK start or any window.
            Settings.Instance.UpdateType = UpdateType.None;
            string[] files = Directory.GetFiles(AppConstants.InstallFolder, "*.exe");
            // Picks the last of the .exe files returned. For example, with two installers found,
            // the second one is run. With none found, nothing is run, but startup still stops
            // here.
            string newUpdateFile = files.Length > 0 ? files[^1] : null;
            if (newUpdateFile != null)
            {
                Utils.UpdateProgram(newUpdateFile, false);
            }
            return;
        }
        else
        {
            // When the asset library assembly is present, the splash image, the icon styles and
            // the SDK credentials all come from it. Otherwise only a splash from this assembly is
            // shown.
            if (ApplicationInformation.AssetLibraryAssembly != null)
            {
                try
                {
                    // Show(true, true) closes the splash automatically once the application has
                    // loaded and keeps it topmost.
                    new SplashScreen(ApplicationInformation.AssetLibraryAssembly, "Resources/logo.png").Show(true, true);
                    try
                    {
                        // A pack-style relative URI into the asset assembly. The merged dictionary
                        // is appended, so it does not change index 0 that ApplyProductVersionAsync
                        // later replaces.
                        Uri uri = new Uri($"/{ApplicationInformation.AssetLibraryAssembly.GetName().Name};component/Styles/Icons.xaml", UriKind.Relative);
                        ResourceDictionary icons = new ResourceDictionary() { Source = uri };
                        Application.Current.Resources.MergedDictionaries.Add(icons);
                        // Reads the static fields VC and VK of WinApp.Library.AppType by
                        // reflection. They become the Code and Key passed to the SDK in Run below.
                        // If any step throws, the inner catch skips the rest and AppType keeps its
                        // earlier values.
                        AppType.ClientId = ApplicationInformation.AssetLibraryAssembly.GetType("WinApp.Library.AppType").GetField("VC").GetValue(null).ToString();
                        AppType.ClientSecret = ApplicationInformation.AssetLibraryAssembly.GetType("WinApp.Library.AppType").GetField("VK").GetValue(null).ToString();
                    }
                    catch
                    {
                        Log.Information("No Icon Assembly Found");
                    }
                }
                catch (Exception ex)
                {
                    Log.Error($"image load error {ex}");
                }
            }
            else
            {
                new SplashScreen("Resources/logo.png").Show(true, true);
            }

        }

        // The same call is made in AppExit, so the Windows 10 setting is applied both at start and
        // at exit.
        if (AppVariables.IsWin10)
        {
            Utils.EnableDesktopModeAutoInvoke(0);
        }

        Utils.RunLicenseTool();
        App.CheckAdministrator();
        // When Exists() returns true, the process logs and ends with exit code 0 without running
        // any later startup step.
        if (ApplicationInformation.Instance.Exists())
        {
            Log.Error("安装检查未通过,请使用安装包安装");
            Environment.Exit(0);
            return;
        }

        // Everything from here on shares this try. An exception in any step skips all later steps
        // and is only logged in the catch at the end.
        try
        {
            //设置环境变量，方便sdk读取到
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            try
            {
                // Appends three folders to this process's PATH so native libraries can be found
                // there. WorkPath is concatenated directly, so it must end with a separator:
                // "C:\Windows" and "D:\App\" give
                // "C:\Windows;D:\App\Depend;D:\App\Model;D:\App\LabelPrint2".
                var path = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
                var combinedPath = string.Join(
                    Path.PathSeparator.ToString(),
                    new[] { path }.Concat(new[] { $"{AppConstants.WorkPath}Depend" })
                    .Concat(new[] { $"{AppConstants.WorkPath}Model" })
                    .Concat(new[] { $"{AppConstants.WorkPath}LabelPrint2" })
                );

                Environment.SetEnvironmentVariable("PATH", combinedPath);
            }
            catch (Exception ex)
            {
                Log.Error($"环境变量设置{ex}");
            }


            // Runs after the code-page encodings are registered on the line above, which makes
            // legacy encodings such as GB2312 available to Encoding.GetEncoding.
            Utils.InitEnumDictionary();


            // SetPrint forwards each SDK log line into Serilog. Run then starts the SDK with the
            // credentials read earlier and the configured gRPC port, and the Msg of its result is
            // logged.
            Log.Information("AiProcess-ProcessStart");
            //先开启SDK
            Log.Information(AiGrpc.Instance.SetPrint((level, filename, methodName, lineNum, msg) =>
            {
                Log.Information($"{level} {filename} {methodName} {lineNum} {msg}");
            }).Run(new AiProcessParameter()
            {
                Code = AppType.ClientId,
                Key = AppType.ClientSecret,
                Port = Settings.Instance.SdkGrpcServerPort,
                WorkPath = AppDomain.CurrentDomain.BaseDirectory + "Model",
                Envs = new Dictionary<string, string>()
                {
                    {Solvinix.JalsaDexPb.SDKEnv_Key.SdkEnvKeyTestLog, "True"},
                    {Solvinix.JalsaDexPb.SDKEnv_Key.SdkEnvKeyApiPort, "10402"},
                    {Solvinix.JalsaDexPb.SDKEnv_Key.SdkEnvKeyApiBaseUrl, Settings.Instance.ApiBaseUrl},
                    {Solvinix.JalsaDexPb.SDKEnv_Key.SdkEnvKeyAppPort,"16890"},
                    {Solvinix.JalsaDexPb.SDKEnv_Key.SdkEnvKeyAppBrand, ApplicationInformation.Instance.Version},
                }
            }).Msg);

            // 监听SDK
            AiGrpc.Instance.AiListenResult(CancellationToken.None);

            // 更新SDK配置
            AiGrpc.Instance.AdvancedConfigSet<uint>(Solvinix.JalsaDexPb.AdvancedConfigKey.WeightDetectMinValue, (uint)Settings.Instance.MinWeight);
            // These advanced settings are pushed only after Run, because they go to the running
            // SDK. Each value is converted to the uint or bool type that the setter is called
            // with.
            AiGrpc.Instance.AdvancedConfigSet<uint>(Solvinix.JalsaDexPb.AdvancedConfigKey.WeightDetectAppendMinValue, (uint)Settings.Instance.AppendMinDetectWeight);

            AiGrpc.Instance.AdvancedConfigSet<uint>(Solvinix.JalsaDexPb.AdvancedConfigKey.WeightDetectStatusJudgment, (uint)Settings.Instance.WeightVerifyMode);

            AiGrpc.Instance.AdvancedConfigSet<uint>(Solvinix.JalsaDexPb.AdvancedConfigKey.MaxOutputNum, (uint)Settings.Instance.OutputNum);

            AiGrpc.Instance.AdvancedConfigSet<uint>(Solvinix.JalsaDexPb.AdvancedConfigKey.WeightDetectCameraDelay, (uint)Settings.Instance.WeightDetectCameraDelay);
            // 学习开关
            AiGrpc.Instance.AdvancedConfigSet<bool>(Solvinix.JalsaDexPb.AdvancedConfigKey.PreLearnSwitch, Settings.Instance.PreLearnSwitch);
            // 演示模式
            AiGrpc.Instance.AdvancedConfigSet<bool>(Solvinix.JalsaDexPb.AdvancedConfigKey.DemoModeSwitch, Settings.Instance.DemoModeSwitch);

            Log.Information($"SDK启动完成");

            // The product version is applied before the windows are created, so a Snack resource
            // dictionary is in place before any view loads.
            await App.ApplyProductVersionAsync();

            await Utils.GetDeviceInfo();

            await Utils.LoadAutoSyncInfoAsync();


            //初始化 数据库之前开启SDK
            Log.Information("AppName:" + ApplicationInformation.Instance.Version);
            Log.Information($"初始化数据库");
            // The file's existence is recorded before InitTables runs, so the demo SKU data is
            // loaded only when the database file was absent at start.
            bool existsDatabase = File.Exists(AppConstants.DatabasePath);
            // 创建数据文件夹
            Path.Combine(AppConstants.ApplicationData, nameof(Data), AppConstants.WorkFolderName).CreateDirectory();
            Ioc.Default.GetRequiredService<DbContext>().InitTables();
            if (!existsDatabase)
            {
                Log.Information($"若首次初始化则写入初始化SKU数据表");
                Ioc.Default.GetRequiredService<SkuService>().LoadDemoData();
            }
            AppVariables.App = this;

            // 打印机
            Utils.InitPrinter(Settings.Instance.CurPrinter);

            Log.Information("打印机初始化成功");

            // Resolves the singleton MainWindow and makes it Application.MainWindow. The
            // ResizeMode line below acts on that same instance through Current.MainWindow.
            var firstWindow = MainWindow = Ioc.Default.GetRequiredService<MainWindow>();
            AppVariables.TipWindow = new TipWindow();
            AppVariables.TipWindow.Show();
            Current.MainWindow.ResizeMode = Settings.Instance.IsWindowLocked ? ResizeMode.NoResize : ResizeMode.CanResizeWithGrip;
            AduSkin.Controls.Metro.NoticeManager.Initialize();
            Log.Information($"WebService初始化");
            InitWebService();

            Log.Information($"激活状态 {Device.Instance.IsActivated}, 设备SN {Device.Instance.DeviceSN}, 程序版本 {ApplicationInformation.Instance.Version}");

            Log.Information($"初始化完成");
            // Fire-and-forget: the SKU cache is loaded, recent SKUs are uploaded, then
            // TransferData runs, in that order within this task. Its exceptions are not caught by
            // the surrounding try.
            _ = Task.Run(async () =>
            {
                Ioc.Default.GetRequiredService<SkuService>().LoadCache();
                List<SkuModel> skuAll = Ioc.Default.GetRequiredService<SkuService>().GetRecentSkus();
                await Ioc.Default.GetRequiredService<HttpUtils>().UploadAllSku(skuAll);
                await TransferData.Exec(true);
            });

            // Activation login starts only when no activation code is stored. It runs in the
            // background with the main window as its argument.
            if (string.IsNullOrEmpty(Device.Instance.ActiveCode))
            {
                _ = Task.Run(async () => await ViewModelLocator.UserInfoViewModel.LoginActive(firstWindow));
            }

            // Task.Run依次执行
            _ = Task.Run(async () => await ViewModelLocator.UserInfoViewModel.CleanLocalData(firstWindow, false));

            //设置开启启动
            App.EnableAutoStartOnFirstRun();

            // Resolved only so that the service is constructed now. The returned instance is not
            // kept here.
            Ioc.Default.GetRequiredService<ScaleTransferService>();

            Utils.ChangeLinkIcon();
            SpeechAnnouncer.SpeechService.StartSpeechLoop();

            // 显示安装教程页
            if (Settings.Instance.ShowInstallWindow)
            {
                Settings.Instance.ShowInstallWindow = false;
                // The install guide is owned by the main window when it is visible, otherwise by
                // the tip window. The POS view model is paused while the guide is shown.
                Window currentActialWindow = firstWindow.IsVisible ? firstWindow : AppVariables.TipWindow;
                ViewModelLocator.PosWindowViewModel.IsPause = true;
                var install = new InstallWindow() { Owner = currentActialWindow };
                install.Show();
                install.Activate();
            }

            if (Settings.Instance.IsFreshDesktop)
            {
                Utils.NotifyAssocChanged();
            }
            Log.Information($"系统启动完成");

            // 检查更新: the cloud's newer version of this build (same suffix) opens the update window,
            // or, for a silent update, is downloaded into InstallFolder for the next start to run.
            var localVersion = ApplicationInformation.Instance.Version;
            // A null response or an empty resource list leaves update null, and then nothing
            // happens. Only the first resource is considered.
            var updateData = await HttpUtils.GetDownloadUrl();
            var update = updateData?.Resources?.FirstOrDefault();
            // Version objects compare each component numerically, so a prefix of "2.10" counts as
            // newer than "2.9", unlike an ordinal string comparison.
            if (update != null && Utils.IsSameSuffixDifferentPrefix(update.Version, localVersion) && new Version(update.Version.GetVersionPrefix()) > new Version(localVersion.GetVersionPrefix()))
            {
                // A silent update only downloads here; the branch at the top of OnStartup runs it
                // on a later start. Any other type except None opens the update window.
                if (updateData.UpdateType == UpdateType.SilentUpdate)
                    await ViewModelLocator.UserInfoViewModel.DownloadFileAsync(update.Url, update.Version, update.FileMd5, silent: true);
                else if (updateData.UpdateType != UpdateType.None)
                    new UpdateWindow(update, update.Version, localVersion).Show();
            }

        }
        catch (Exception ex)
        {
            // Exceptions are logged here and not rethrown, so the async void method never raises
            // them to the dispatcher, and the steps after the failing one are skipped.
            string msg = $"ERROR {ex} {ex.Source} {ex.StackTrace}";
            Log.Error("Start" + msg);
        }
    }

    /// <summary>
    /// Does nothing when no tablet devices are reported.
    /// </summary>
    private void CloseTablet()
    {
        TabletDeviceCollection devices = Tablet.TabletDevices;
        if (devices.Count <= 0)
        {
            return;
        }

        try
        {
            // Reads a non-public instance member of InputManager.Current by reflection. If it
            // yields an object, a non-public method on that object is invoked with 0u, over and
            // over, for as long as the tablet collection still holds devices, and each result is
            // logged.
            object stylusLogic = typeof(InputManager).InvokeMember("", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetProperty, null, InputManager.Current, null);
            Log.Information("" + stylusLogic);
            if (stylusLogic != null)
            {
                Type stylusLogicType = stylusLogic.GetType();
                while (devices.Count > 0)
                {
                    object result = stylusLogicType.InvokeMember("", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, stylusLogic, new object[] { 0u });
                    Log.Information("" + result);
                }
            }
        }
        catch (Exception ex)
        {
            Log.Error("" + ex.Message);
        }
    }

    /// <summary>
    /// Always stores the detected product version in AppVariables. Only Snack changes resources, by
    /// swapping the first merged dictionary for the snack view resources.
    /// </summary>
    private async static Task ApplyProductVersionAsync()
    {
        ProductVersion version = await Utils.GetCurrentAlgoModel();
        AppVariables.ProductVersion = version;
        if (version == ProductVersion.Snack)
        {
            ResourceDictionary snackUIView = new ResourceDictionary();
            string viewPath = $"View/snack/SnackUIViewResources.xaml";
            snackUIView.Source = new Uri(viewPath, UriKind.Relative);

            // Replaces index 0 in place, so App.xaml must already declare at least one merged
            // dictionary. Otherwise this throws and is caught by the OnStartup catch.
            Application.Current.Resources.MergedDictionaries[0] = snackUIView;
        }
    }

    /// <summary>
    /// 退出应用结束进程
    /// </summary>
    /// <param name="msg"></param>
    public static void AppExit(string msg)
    {
        //记录退出原因
        Log.Information("应用程序退出 " + msg);
        // 记录退出位置
        Log.Information($"记录应用程序退出位置 {Settings.Instance.MainWindowPostision}");
        // 自动开关机
        if (AppVariables.IsWin10)
        {
            // Cleanup order: the Windows 10 setting, then the SDK, the keyboard hook and the
            // weight timer are released before Environment.Exit ends the process without a normal
            // WPF shutdown.
            Utils.EnableDesktopModeAutoInvoke(0);
        }
        AiGrpc.Instance.UnInit();
        Ioc.Default.GetRequiredService<KeyboardHook>().UninstallHook();
        Weight.Instance.StopTimer();
        // 结束进程
        Environment.Exit(0);
    }

    /// <summary>
    /// 消息提示
    /// </summary>
    /// <param name="text"></param>
    /// <param name="msgType"></param>
    public void Tip(string text, MsgType msgType = Common.MsgType.Success)
    {
        // When tips are turned off in settings, nothing is shown and no dispatcher call is made.
        if (!Settings.Instance.IsTipShow)
        {
            return;
        }

        // 在主线程显示
        Current.Dispatcher.Invoke(() =>
        {
            // Dispatcher.Invoke runs this on the UI thread and blocks the caller until it
            // finishes, so Tip can be called from background threads.
            switch (msgType)
            {
                case Common.MsgType.Error:
                    AduSkin.Controls.Metro.NoticeManager.NotifiactionShow.AddNotifiaction(
                        new AduSkin.Controls.Metro.NotifiactionModel()
                        {
                            Title = "Info",
                            Content = text,
                            NotifiactionType = AduSkin.Controls.EnumPromptType.Error,
                        });
                    break;
                case Common.MsgType.Success:
                    AduSkin.Controls.Metro.NoticeManager.NotifiactionShow.AddNotifiaction(
                        new AduSkin.Controls.Metro.NotifiactionModel()
                        {
                            Title = "Success",
                            Content = text,
                            NotifiactionType = AduSkin.Controls.EnumPromptType.Success,
                        });
                    break;
                case Common.MsgType.Warm:
                    AduSkin.Controls.Metro.NoticeManager.NotifiactionShow.AddNotifiaction(
                        new AduSkin.Controls.Metro.NotifiactionModel()
                        {
                            Title = "Warm",
                            Content = text,
                            NotifiactionType = AduSkin.Controls.EnumPromptType.Warning,
                        });
                    break;
                // Info sets no NotifiactionType, so the model's default prompt type is used. Error
                // also uses the title "Info".
                case Common.MsgType.Info:
                    AduSkin.Controls.Metro.NoticeManager.NotifiactionShow.AddNotifiaction(
                        new AduSkin.Controls.Metro.NotifiactionModel()
                        {
                            Title = "Info",
                            Content = text,
                        });
                    break;
                // Any other MsgType shows nothing.
                default:
                    break;
            }
        });
    }

    private void InitWebService()
    {
        try
        {
            // The server listens only on the loopback address, on the port stored on the device. A
            // null server is skipped.
            var server = WebService.Web.CreateWebServer($"http://127.0.0.1:{Device.Instance.HttpPort}/");
            // The run task is not awaited, so failures after the server starts do not reach this
            // catch. The token source is not kept anywhere.
            server?.RunAsync(new CancellationTokenSource().Token);
        }
        catch (Exception err)
        {
            Log.Error("启动web端服务异常！原因：" + err.Message);
        }
    }

    /// <summary>
    /// 在应用结束前关闭分析线程任务
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnSessionEnding(object sender, SessionEndingCancelEventArgs e)
    {
        //关机或者其他退出
        Log.Error("关机时强制结束sdk运行");
        // Only the SDK is released here. The session end is not cancelled, and none of AppExit's
        // other cleanup runs.
        AiGrpc.Instance.UnInit();
        Log.Error("关机时强制结束sdk运行完成");
    }
}

using System.Reflection;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.DependencyInjection;
using NORVANOR.SDK;
using NORVANOR.SDKLib;
using Solvinix.JalsaDexPb;
using WinApp.Models;
using Microsoft.Extensions.DependencyInjection;
using WinApp.Common;
using WinApp.Service;
using Serilog;
using Serilog.Core;
using Serilog.Events;

namespace WinApp.Tests;

/// <summary>
/// The app keeps its data under the user's application-data folder (XDG_CONFIG_HOME on Linux);
/// the tests point it at a folder of their own before any app code runs.
/// </summary>
static class TestEnvironment {
    [ModuleInitializer]
    internal static void Init() {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("winapp-data").FullName);
        // Sqlite1, started by the app next to it, loads "sqlite3mc" from the library path.
        Environment.SetEnvironmentVariable("LD_LIBRARY_PATH", AppContext.BaseDirectory);
        // The ini setting ApiBaseUrl points the app at the cloud stand-in, which holds its port
        // from the start, so that no other free port handed out here is the same.
        IniSettings.IniFile.WriteString("ApiBaseUrl", TestCloud.Url);
        // As App.OnStartup does: the client id and secret come from the brand library in the app
        // folder (stubs/WinApp.Library), before HttpUtils puts them into its common headers.
        AppType.ClientId = ApplicationInformation.AssetLibraryAssembly.GetType("WinApp.Library.AppType").GetField("VC").GetValue(null).ToString();
        AppType.ClientSecret = ApplicationInformation.AssetLibraryAssembly.GetType("WinApp.Library.AppType").GetField("VK").GetValue(null).ToString();
        TestCloud.Start();
    }
}

/// <summary>The cloud stand-in (stubs/CloudApi), started in this process.</summary>
static class TestCloud {
    internal static readonly int Port = TestApi.FreePort();
    internal static string Url => $"http://127.0.0.1:{Port}";
    private static System.Net.HttpListener listener;
    internal static readonly HttpClient Http = new() { BaseAddress = new Uri(Url) };

    internal static void Start() {
        lock (Http) listener ??= CloudApi.Start(Port);
    }

    internal static void Stop() {
        lock (Http) {
            listener?.Close();
            listener = null;
        }
    }
}

/// <summary>Tests that start the engine stand-in run one at a time (it is stopped by name).</summary>
[CollectionDefinition("Engine")]
public class EngineCollection { }

/// <summary>The engine stand-in, started through the SDK's own AiProcess as the app does.</summary>
static class TestEngine {
    internal static Response Start() {
        var run = Task.Run(() => AiGrpc.Instance.Run(new AiProcessParameter {
            Port = TestApi.FreePort(), Code = "vc", Key = "vk", WorkPath = AppContext.BaseDirectory + "Model"
        }));
        Assert.True(run.Wait(TimeSpan.FromSeconds(60)), "the engine did not start");
        return run.Result;
    }

    /// <summary>
    /// The SDK's restart loop ends on its next pass, 100 ms after the engine is killed, or as
    /// soon as the next Run starts its own loop.
    /// </summary>
    internal static void Stop() {
        AiGrpc.Instance.UnInit();
        Thread.Sleep(300);
    }

    /// <summary>Pushes a stable weight until the engine streams a recognition.</summary>
    internal static async Task<AiListenResultReply> Recognise() {
        var ai = AiGrpc.Instance;
        var result = new TaskCompletionSource<AiListenResultReply>();
        ai.listenAiResultReplyDelegate = (reply, code, msg) => result.TrySetResult(reply);
        using var listening = new CancellationTokenSource();
        ai.AiListenResult(listening.Token);
        for (var i = 0; i < 50 && !result.Task.IsCompleted; i++) {
            ai.AiPushWeight(350, WeightStatus.Stable);
            await Task.WhenAny(result.Task, Task.Delay(200));
        }
        listening.Cancel();
        Assert.True(result.Task.IsCompleted, "no recognition result");
        return result.Task.Result;
    }
}

/// <summary>
/// SkuSyncToDB queues SKUs for the service's ImportSku. When the queue runs dry, ImportSku's flush
/// writes the batch and then updates the main window's view model, which is WPF: here the flush
/// fails there, and ImportSku logs that and waits for the next SKU, before the flush reloads the
/// cache and clears its batch. Drain queues a rejected marker behind what is queued, waits for the
/// failed flush that follows it and does those last two steps.
/// </summary>
static class TestImports {
    private static SkuService Service => TestServices.Get<SkuService>();
    private static string marker = "";
    private static bool markerTaken;
    private static TaskCompletionSource flushed = new(TaskCreationOptions.RunContinuationsAsynchronously);

    /// <summary>What ImportSku logs: the marker taken off the queue, then a failed flush.</summary>
    internal static void Logged(LogEvent logEvent) {
        var text = logEvent.RenderMessage();
        if (text.Contains($"SKU:{marker},")) markerTaken = true;
        else if (markerTaken && logEvent.Level == LogEventLevel.Error && text.Contains(nameof(FileNotFoundException))) flushed.TrySetResult();
    }

    internal static async Task Drain() {
        markerTaken = false;
        flushed = new(TaskCreationOptions.RunContinuationsAsynchronously);
        marker = Guid.NewGuid().ToString("N");
        SkuService.SkuSyncToDB(new SkuModel { SkuCode = marker });
        Assert.True(await Task.WhenAny(flushed.Task, Task.Delay(30000)) == flushed.Task, "no flush");
        Service.LoadCache();
        ((List<SkuModel>)typeof(SkuService).GetField("UpdateSkus", BindingFlags.NonPublic | BindingFlags.Instance)!.GetValue(Service)!).Clear();
    }

    private sealed class Sink : ILogEventSink {
        public void Emit(LogEvent logEvent) => Logged(logEvent);
    }

    internal static readonly ILogger Logger = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.Sink(new Sink()).CreateLogger();
}

/// <summary>
/// The app's container as App.Main builds it: every [Export] type with its lifetime, handed to
/// ServiceLocator and Ioc.Default; the data folder is created as OnStartup does.
/// </summary>
static class TestServices {
    internal static readonly IServiceProvider Provider = Build();

    static IServiceProvider Build() {
        var services = new ServiceCollection();
        Type[] types;
        try { types = typeof(ExportAttribute).Assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types; } // the WPF types don't load here
        foreach (var type in types) {
            var attr = type?.GetCustomAttribute<ExportAttribute>();
            if (attr == null || type.IsAbstract || type.IsInterface) continue;
            var regType = attr.RegisterType ?? type;
            if (attr.Type == DependencyType.Singleton) services.AddSingleton(regType, type);
            if (attr.Type == DependencyType.Scoped) services.AddScoped(regType, type);
            if (attr.Type == DependencyType.Transient) services.AddTransient(regType, type);
        }
        var provider = services.BuildServiceProvider();
        ServiceLocator.Current = provider;
        Ioc.Default.ConfigureServices(provider);
        Directory.CreateDirectory(Path.Combine(AppConstants.ApplicationData, "Data", AppConstants.WorkFolderName));
        // SkuService starts its ImportSku, whose log TestImports.Drain reads.
        Serilog.Log.Logger = TestImports.Logger;
        provider.GetRequiredService<SkuService>();
        return provider;
    }

    internal static T Get<T>() => Provider.GetRequiredService<T>();
}

using System.Reflection;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.DependencyInjection;
using NORVANOR.SDK;
using NORVANOR.SDKLib;
using Microsoft.Extensions.DependencyInjection;
using WinApp.Common;
using WinApp.Service;

namespace WinApp.Tests;

/// <summary>
/// The app keeps its data under the user's application-data folder (XDG_CONFIG_HOME on Linux);
/// the tests point it at a folder of their own before any app code runs.
/// </summary>
static class TestEnvironment {
    [ModuleInitializer]
    internal static void Init() {
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory("winapp-data").FullName);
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
    /// The SDK's restart loop ends on its next pass, 100 ms after the engine is killed; a Run
    /// before that would start a second loop, and the two would kill each other's engine.
    /// </summary>
    internal static void Stop() {
        AiGrpc.Instance.UnInit();
        Thread.Sleep(300);
    }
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
        return provider;
    }

    internal static T Get<T>() => Provider.GetRequiredService<T>();
}

using System.Reflection;
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.DependencyInjection;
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

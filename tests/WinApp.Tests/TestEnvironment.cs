using System.Runtime.CompilerServices;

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

// Test-time stand-in for WPF's PresentationFramework (Microsoft.WindowsDesktop.App doesn't run on
// Linux): only what the runtime needs to load the app's App type, so that the non-WPF methods
// that name it (a tip shown through AppVariables.App) compile to run. Nothing here shows a window.
namespace System.Windows
{
    public class Application
    {
        protected virtual void OnStartup(StartupEventArgs e)
        {
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }
}

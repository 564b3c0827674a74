// Stand-in for the vendor's brand library WinApp.Library.dll, which can't be had: App.OnStartup
// shows its splash (Resources/logo.png), merges its icon dictionary (Styles/Icons.xaml, which the
// app's XAML names no key of, so it is empty) and copies AppType.VC / VK into the app's client id
// and secret; PosWindowViewModel2 shows its two logos (Resources/Images). All images are blank.
// VC and VK are ASCII placeholders, no real credential: the cloud calls carry them in their
// headers, and the engine stand-in refuses activation whatever they are.
namespace WinApp.Library
{
    public static class AppType
    {
        public static string VC = "standin-client";

        public static string VK = "standin-secret";
    }
}

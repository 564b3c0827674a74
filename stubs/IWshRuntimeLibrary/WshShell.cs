// Stand-in for the Windows Script Host object model (COM, IWshRuntimeLibrary), which is part of
// Windows and can't be had here: the shortcut object keeps what is set on it, and saving it needs
// Windows Script Host, so Save reports that it is not available.
namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string IconLocation { get; set; }

        void Save();
    }

    public class WshShellClass
    {
        public object CreateShortcut(string pathLink) => new WshShortcut(pathLink);

        private class WshShortcut(string pathLink) : IWshShortcut
        {
            public string IconLocation { get; set; }

            public void Save() => throw new PlatformNotSupportedException("Windows Script Host is not available to save " + pathLink);
        }
    }
}

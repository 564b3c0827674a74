using System.IO;

namespace WinApp.WebService.Controller;

public class TemporaryFile : IDisposable
{
    /// <summary>
    /// GetTempFileName creates an empty file on disk at construction, so a path exists before any
    /// write.
    /// </summary>
    public string Path { get; private set; } = System.IO.Path.GetTempFileName();

    public void Dispose()
    {
        // Deletes the file when disposed; callers should wrap instances in a using block.
        File.Delete(this.Path);
    }
}

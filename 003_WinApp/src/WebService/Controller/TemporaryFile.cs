/*
 * Wraps a temporary file created on construction; its stream opens lazily on first use, and
 * disposal closes it and deletes the file.
 */
using System.IO;

namespace WinApp.WebService.Controller;

public class TemporaryFile : IDisposable
{
    public string Path { get; private set; } = System.IO.Path.GetTempFileName();

    private FileStream stream;

    /// <summary>
    /// 读写该临时文件的流
    /// </summary>
    public FileStream Stream => stream ??= new FileStream(Path, FileMode.Open, FileAccess.ReadWrite);

    public void Dispose()
    {
        stream?.Dispose();
        File.Delete(this.Path);
    }
}

using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace WinApp.Tests;

/// <summary>
/// Stands in for the app's web API on 127.0.0.1: answers GET /api/database/temp/setting with
/// SettingJson and keeps the last body posted to each path.
/// </summary>
public sealed class TestApi : IDisposable {
    private readonly HttpListener listener = new();
    public int Port { get; }
    public string SettingJson { get; set; } = "";
    public ConcurrentDictionary<string, string> Posts { get; } = new();

    public static int FreePort() {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    public TestApi() {
        Port = FreePort();
        listener.Prefixes.Add($"http://127.0.0.1:{Port}/");
        listener.Start();
        _ = Task.Run(Serve);
    }

    private async Task Serve() {
        while (listener.IsListening) {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); } catch { return; }
            var path = context.Request.Url!.AbsolutePath;
            var answer = "";
            if (context.Request.HttpMethod == "POST") {
                using var reader = new StreamReader(context.Request.InputStream);
                Posts[path] = await reader.ReadToEndAsync();
            }
            else if (path == "/api/database/temp/setting") {
                answer = SettingJson;
            }
            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(bytes);
            context.Response.Close();
        }
    }

    public void Dispose() {
        if (listener.IsListening) listener.Close();
    }
}

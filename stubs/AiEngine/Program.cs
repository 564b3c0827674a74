// Stand-in for the AI recognition engine (jalsadexsdk.exe), which can't be had here.
// A Grpc.Core server bound through the SDK's own JalsaDexApi.BindService, started by the SDK's
// AiProcess with "-port <port> -vc <code> -vk <key>" in its work folder. It names itself
// "jalsadexsdk", so AiProcess's kill by process name finds it, and it exits when its parent does.
using System.Runtime.InteropServices;
using AiEngine;
using Grpc.Core;
using Solvinix.JalsaDexPb;

var port = int.Parse(args[Array.IndexOf(args, "-port") + 1]);
prctl(15 /* PR_SET_NAME */, "jalsadexsdk", 0, 0, 0);

var server = new Server
{
    Services = { JalsaDexApi.BindService(new EngineService(Environment.CurrentDirectory, port)) },
    Ports = { new ServerPort("127.0.0.1", port, ServerCredentials.Insecure) },
};
server.Start();
Console.Error.WriteLine($"engine stand-in listening on 127.0.0.1:{port}");

var parent = ParentId();
while (ParentId() == parent)
{
    Thread.Sleep(500);
}
await server.KillAsync();

// The parent's pid is the fourth field of /proc/self/stat; it changes when the parent ends.
static string ParentId() => File.ReadAllText("/proc/self/stat").Split(')')[1].Split(' ')[2];

[DllImport("libc.so.6")]
static extern int prctl(int option, string name, long arg3, long arg4, long arg5);

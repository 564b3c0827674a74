/*
 * Supervises a local child executable that serves a gRPC API on loopback, and exposes a client
 * once the channel is ready. Run marks the instance running and starts a background loop. Each
 * pass of that loop kills same-named processes, launches the child with port and credential
 * arguments, polls the channel until Ready, then blocks until the child exits and starts over. Run
 * itself blocks until the shared channelState reaches Ready or exited is set. The volatile exited
 * flag is the stop signal for every path, and runGeneration stops a loop from an earlier Run once
 * a newer one begins.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Grpc.Core;
using Microsoft.Win32;
using NORVANOR.SDKLib;

namespace NORVANOR.SDK
{
    /// <summary>
    /// aiProcess 子进程
    /// </summary>
    internal class AiProcess
    {
        // 子进程文件名，全名(含后缀)为：jalsadexsdk.exe
        private const string aiProcessName = "jalsadexsdk.exe";
        // 禁止启动重复实例
        private volatile bool exited = true;
        // 通道状态
        private volatile ChannelState channelState;
        // 每次启动监听循环时递增，旧循环据此退出
        private int runGeneration;

        /// <summary>
        /// GrpcConnectedEvent and ExitEvent are raised on the listener's background task, and
        /// SystemShutdownEvent on whatever thread raises SessionEnding, so handlers must not assume
        /// a UI thread.
        /// </summary>
        public delegate void AiProcessEventFunc();
        // 可用端口
        public int AiProcessPort { get; private set; }
        // 客户端
        public Solvinix.JalsaDexPb.JalsaDexApi.JalsaDexApiClient? Client { get; private set; }
        /// <summary>
        /// gPRC通道建立成功 事件
        /// </summary>
        public AiProcessEventFunc? GrpcConnectedEvent { get; set; }
        /// <summary>
        /// 子进程退出 事件
        /// </summary>
        public AiProcessEventFunc? ExitEvent { get; set; }
        /// <summary>
        /// 即将关闭 事件
        /// </summary>
        public AiProcessEventFunc? SystemShutdownEvent { get; set; }
        // 轻量日志输出器（默认无任何输出，建议通过进程参数传入SetPrint()方法）
        private readonly AiLogger log = new();

        /// <summary>
        /// aiProcess 子进程
        /// </summary>
        /// <param name="logPrint">轻量日志输出器（默认无任何输出）</param>
        public AiProcess(AiLogger.Print? logPrint = null)
        {
            log.SetPrint(logPrint);
        }

        /// <summary>
        /// 设置输出
        /// </summary>
        /// <param name="logPrint">轻量日志输出器（输入null表示无任何输出）</param>
        /// <returns>自己，用来Fluent Api 链式调用</returns>
        public AiProcess SetPrint(AiLogger.Print? logPrint)
        {
            log.SetPrint(logPrint);
            return this;
        }

        /// <summary>
        /// Replaced by Run with WorkPath, and used both as the folder holding the executable and as
        /// the child's working directory.
        /// </summary>
        private string workDir = ".";
        private void KillAiProcess()
        {
            try
            {
                var nameOnly = aiProcessName;
                // GetProcessesByName expects a name without extension, so "jalsadexsdk.exe"
                // (suffix at index 11) becomes "jalsadexsdk"; index > 0 keeps a bare ".exe" from
                // becoming empty.
                var index = nameOnly.LastIndexOf(".exe");
                if (index > 0)
                {
                    nameOnly = nameOnly.Remove(index);
                }

                // Every process with that name on the machine is killed, not only one started by
                // this instance; a failure on one is logged and the rest are still tried.
                foreach (var ps in Process.GetProcessesByName(nameOnly))
                {
                    try
                    {
                        ps.Kill();
                        ps.WaitForExit();
                        ps.Dispose();
                    }
                    catch (Exception ex)
                    {
                        log.Warn(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
            }
        }

        private void ReSetGrpcClient()
        {
            // Resetting to Idle makes Run's wait loop keep waiting, and port 0 marks that no child
            // is currently serving.
            channelState = ChannelState.Idle;
            Client = null;
            AiProcessPort = 0;
        }
        private bool ConnectGrpcChannel(int port)
        {
            try
            {
                // gRPC客户端采用折中的方式最大值实现,如果有大量图片传输建议用流gRPC方式
                List<ChannelOption> optionsLimit = new()
                {
                    new ChannelOption(ChannelOptions.MaxReceiveMessageLength, Int32.MaxValue),
                    new ChannelOption(ChannelOptions.MaxSendMessageLength, Int32.MaxValue),
                };
                // Plaintext connection to loopback only, since the child is started on this
                // machine with the same port.
                Channel channel = new($"127.0.0.1:{port}", ChannelCredentials.Insecure, optionsLimit);
                // Not awaited; readiness is detected by polling State below instead.
                channel.ConnectAsync();

                // 120000 / 500 gives at most 240 checks, about two minutes, before giving up.
                int param_ms = 120000; // 最大等待毫秒数 2分钟
                int process_ms = 500; // 对比级别 毫秒数
                for (var i = 0; i < param_ms; i += process_ms)
                {
                    if (channel.State == ChannelState.Ready)
                    {
                        // Client is assigned before channelState is published as Ready, so Run,
                        // which returns once it sees Ready, always finds a Client set.
                        Client = new Solvinix.JalsaDexPb.JalsaDexApi.JalsaDexApiClient(channel);
                        channelState = channel.State;
                        GrpcConnectedEvent?.Invoke();
                        return true;
                    }

                    // Published each poll so other threads can observe intermediate states such as
                    // Connecting or TransientFailure.
                    channelState = channel.State;
                    Thread.Sleep(process_ms);
                }

                log.Fatal($"gRPC channel connect failed, channel state [{channel.State}]");
                return false;
            }
            catch (Exception ex)
            {
                log.Fatal($"gRPC channel connect failed, exception message [{ex}]");
                return false;
            }
        }

        private void StartAiProcess(AiProcessParameter aiProcessParameter)
        {
            try
            {
                // Exit may have been called between loop passes; returning here keeps a new child
                // from being launched after shutdown.
                if (exited) return;

                string args = $"-port {aiProcessParameter.Port} -vc {aiProcessParameter.Code} -vk {aiProcessParameter.Key}";
                log.Info($"jalsadexsdk process start arguments【{args}】···");

                ProcessStartInfo psi = new()
                {
                    FileName = workDir + "\\" + aiProcessName,
                    Arguments = args,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    StandardErrorEncoding = Encoding.UTF8,
                    WorkingDirectory = workDir,
                };

                // Caller-supplied variables overwrite inherited ones with the same key and are
                // added otherwise.
                foreach (var env in aiProcessParameter.Envs)
                {
                    log.Debug($"jalsadexsdk process start environment variable【{env.Key}】 = {env.Value}");
                    if (psi.EnvironmentVariables.ContainsKey(env.Key))
                    {
                        psi.EnvironmentVariables[env.Key] = env.Value;
                    }
                    else
                    {
                        psi.EnvironmentVariables.Add(env.Key, env.Value);
                    }
                    log.Debug($"jalsadexsdk process End environment variable【{env.Key}】 = {env.Value}");
                }

                var process = new Process()
                {
                    StartInfo = psi,
                };
                var boolStart = process.Start();
                if (boolStart == false)
                {
                    log.Fatal($"jalsadexsdk process start failed, process.Start() == false");
                    return;
                }

                process.OutputDataReceived += new DataReceivedEventHandler((s, e) =>
                {
                    log.Fatal($"jalsadexsdk process standard output message: {e.Data}");
                });

                // Standard error lines are logged only while running, so noise from the kill
                // during Exit or session end is suppressed.
                process.ErrorDataReceived += new DataReceivedEventHandler((s, e) =>
                {
                    if (!exited)
                        log.Fatal($"jalsadexsdk process standard error message: {e.Data}");
                });

                // Starts asynchronous reading of the redirected error pipe so its lines reach the
                // handler above as the child writes them.
                process.BeginErrorReadLine();

                var conectResult = ConnectGrpcChannel(aiProcessParameter.Port);
                if (!conectResult)
                {
                    // Close releases the handle without ending the child; the next pass of the
                    // listener loop kills leftovers by name before starting again.
                    process.Close();
                    return;
                }

                log.Info($"jalsadexsdk process running···");
                // Blocks this background thread for the child's whole lifetime; returning is what
                // the listener loop treats as an exit to recover from.
                process.WaitForExit();
                log.Fatal($"jalsadexsdk process exited, exit code: {process.ExitCode}");
            }
            catch (Exception ex)
            {
                log.Fatal($"jalsadexsdk process exited, exception message: {ex}");
            }
        }

        private void ListenAiProcess(AiProcessParameter aiProcessParameter)
        {
            // Each Run gets a new number; a loop whose captured generation no longer matches stops
            // at its next check.
            int generation = Interlocked.Increment(ref runGeneration);
            Task.Run(() =>
            {
                bool isFirst = true;
                // Each pass kills, starts and connects, waits for exit, then resets and raises
                // ExitEvent; this repeats until exited is set or a newer Run starts its own loop.
                while (!exited && generation == Volatile.Read(ref runGeneration))
                {
                    try
                    {
                        if (isFirst)
                        {
                            log.Info($"jalsadexsdk process start···");
                            isFirst = false;
                        }
                        else
                        {
                            log.Info($"jalsadexsdk process restart···");
                        }
                        KillAiProcess();
                        AiProcessPort = aiProcessParameter.Port;
                        StartAiProcess(aiProcessParameter);
                        // A newer Run started while this pass was blocked, so this loop leaves
                        // without resetting the client or raising ExitEvent, which would clobber
                        // the new loop's state.
                        if (generation != Volatile.Read(ref runGeneration)) break;
                        ReSetGrpcClient();
                        // Also raised once after Exit, because the pass still completes before the
                        // while condition sees exited.
                        ExitEvent?.Invoke();
                        // Short pause before the next kill-and-restart pass.
                        Thread.Sleep(100);
                    }
                    catch (Exception ex)
                    {
                        log.Fatal(ex.Message);
                    }
                }
            });
        }

        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            try
            {
                log.Info($"触发系统关机事件");
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                {
                    // Setting exited stops the loop from restarting the child once the system
                    // terminates it.
                    exited = true;
                    SystemShutdownEvent?.Invoke();
                    // Leaves the session end allowed rather than blocking shutdown.
                    e.Cancel = false;
                }
            }
            catch (Exception ex)
            {
                log.Fatal(ex.Message);
            }
        }

        /// <summary>
        /// 运行进程
        /// </summary>
        /// <param name="aiProcessParameter">进程启动参数</param>
        /// <returns>启动结果</returns>
        public bool Run(AiProcessParameter aiProcessParameter)
        {
            try
            {
                // exited doubles as "not running", so a second Run while the loop is active is
                // refused below.
                if (exited)
                {
                    workDir = aiProcessParameter.WorkPath;
                    // Cleared before the loop starts because the loop's while condition and
                    // StartAiProcess both return immediately while it is true.
                    exited = false;
                    ListenAiProcess(aiProcessParameter);

                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    {
                        log.Info($"添加监听系统关机事件");
                        Microsoft.Win32.SystemEvents.SessionEnding += SystemEvents_SessionEnding;
                    }

                    int onceMillisecond = 10;
                    // Polls every 10 ms; returns true only after ConnectGrpcChannel has stored
                    // Client and published Ready, and false if Exit or session end sets exited
                    // first.
                    while (channelState != ChannelState.Ready)
                    {
                        if (exited) return false;
                        Thread.Sleep(onceMillisecond);
                    }

                    return true;
                }

                log.Error($"禁止服务重复启动");
                return false;
            }
            catch (Exception ex)
            {
                log.Fatal(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 退出进程
        /// </summary>
        public void Exit()
        {
            // Set first so the loop does not restart the child and its error output stops being
            // logged; killing the process then releases StartAiProcess from WaitForExit.
            exited = true;
            ReSetGrpcClient();
            KillAiProcess();
        }
    }
}

/*
 * Wraps the gRPC client reached through an AiProcess for a local recognition service. It covers
 * starting and stopping that process, device activation, camera control, algorithm models,
 * learning data, SKU features and device-group sync. Run attaches the process event handlers and
 * starts it. After the first connection, each later connection reopens the result stream that
 * AiListenResult started, unless the stored token is cancelled. Most wrappers build a request,
 * call aiProcess.Client, log the reply and return its code and message. A null reply or a caught
 * exception becomes the shared responseErr code and message instead of being thrown.
 */
using System.Collections;
using System.Diagnostics;
using System.Net.NetworkInformation;
using NORVANOR.SDK.Extensions;
using NORVANOR.SDKLib;

namespace NORVANOR.SDK;

using Solvinix.JalsaDexPb;
using Grpc.Core;
using Google.Protobuf;

/// <summary>
/// Usable both as the lazily created shared Instance and through the public constructor. All
/// instances share the two static mutexes and responseErr, but each owns its own logger and
/// AiProcess.
/// </summary>
public class AiGrpc
{
    /// <summary>
    /// Only the member names matter: AiPushWeight sends Manual or Auto through ToString as the
    /// request's TransparentData, so renaming a member changes the text that goes over the wire.
    /// </summary>
    public enum RecognizeType
    {
        Auto,
        Manual
    }

    /// <summary>
    /// Signature of the per-message callback used by AiListenResult. The code and message arguments
    /// are the streamed message's own Code and Msg fields, passed alongside the message itself.
    /// </summary>
    public delegate void AiListenResultReplyDelegate(AiListenResultReply reply, Solvinix.JalsaDexPb.StatusCode code,
        string message);

    private static AiGrpc? _instance;

    /// <summary>
    /// Built on first read through ??= and returned unchanged afterwards. It is created with no
    /// print callback, so call SetPrint on it to route its logs.
    /// </summary>
    public static AiGrpc Instance => _instance ??= new AiGrpc();

    /// <summary>
    /// Logger for every wrapper in this class. Its print target comes from the constructor argument
    /// and can be replaced later through SetPrint.
    /// </summary>
    private readonly AiLogger log = new();
    /// <summary>
    /// Owns the recognition process and the Client that every wrapper calls. The constructor
    /// replaces this initial value with one built with the caller's print callback.
    /// </summary>
    private readonly AiProcess aiProcess = new();
    /// <summary>
    /// Static, so it serialises Run across every AiGrpc instance in the process. Run waits only 5
    /// ms for it before refusing to start.
    /// </summary>
    private static readonly Mutex aiRunInitAndUnInitMutex = new();

    /// <summary>
    /// UnInit returns this exact object on every call, so a caller that changes its fields changes
    /// what later UnInit calls hand back.
    /// </summary>
    private readonly Response SuccessStatusReply = new()
    {
        Code = Solvinix.JalsaDexPb.StatusCode.Success,
        Msg = string.Empty
    };

    /// <summary>
    /// Shared failure code and message for null replies and caught exceptions. Wrappers copy its
    /// Code and Msg into their tuples rather than returning the object.
    /// </summary>
    private static readonly Response responseErr = new()
    {
        Code = Solvinix.JalsaDexPb.StatusCode.ErrUnknow,
        Msg = "SDK接口调用异常"
    };

    /// <summary>
    /// Passes the same optional print callback to both the logger and the new AiProcess, so both
    /// write through one sink. A null callback is forwarded as is.
    /// </summary>
    public AiGrpc(AiLogger.Print? logPrint = null)
    {
        log.SetPrint(logPrint);
        aiProcess = new AiProcess(logPrint);
    }

    /// <summary>
    /// Updates the logger and the process together and returns this, so the call chains, for
    /// example AiGrpc.Instance.SetPrint(print).Run(parameter).
    /// </summary>
    public AiGrpc SetPrint(AiLogger.Print? logPrint = null)
    {
        log.SetPrint(logPrint);
        aiProcess.SetPrint(logPrint);
        return this;
    }

    /// <summary>
    /// Maps a status code to a Chinese prompt for display. ErrErLangShenAlgo and ErrBaiZeAlgo share
    /// one text. Any code not listed falls to the default arm, which puts an error-code label
    /// before statusCode.ToString().
    /// </summary>
    public static string GetErrorPrompt(Solvinix.JalsaDexPb.StatusCode statusCode)
    {
        return statusCode switch
        {
            Solvinix.JalsaDexPb.StatusCode.ErrUnknow => "默认的未知错误",
            Solvinix.JalsaDexPb.StatusCode.Success => "成功",
            Solvinix.JalsaDexPb.StatusCode.ErrPciNetCardDisabled => "PCI网卡未启用",
            Solvinix.JalsaDexPb.StatusCode.ErrCamera => "摄像头链接异常无法识别",
            Solvinix.JalsaDexPb.StatusCode.ErrImageDecode => "图片解码异常",
            Solvinix.JalsaDexPb.StatusCode.ErrImageEncode => "图片编码异常",
            Solvinix.JalsaDexPb.StatusCode.ErrNetwork => "网络异常",
            Solvinix.JalsaDexPb.StatusCode.ErrCloudServer => "服务器异常",
            Solvinix.JalsaDexPb.StatusCode.ErrInputParam => "输入参数异常",
            Solvinix.JalsaDexPb.StatusCode.ErrExportLearnDataEmpty => "学习数据为空",
            Solvinix.JalsaDexPb.StatusCode.ErrDeviceNotActivate => "设备未激活",
            Solvinix.JalsaDexPb.StatusCode.ErrDeviceActivateExpire => "设备激活过期",
            Solvinix.JalsaDexPb.StatusCode.ErrDeviceSystemTime => "设备系统时间异常",
            Solvinix.JalsaDexPb.StatusCode.ErrErLangShenAlgo => "识别算法异常",
            Solvinix.JalsaDexPb.StatusCode.ErrBaiZeAlgo => "识别算法异常",
            _ => $"错误代码:{statusCode.ToString()}"
        };
    }

    /// <summary>
    /// 启动ESky
    /// 里面会根据需求启动其他服务
    /// 基础服务启动是必须的
    /// 其他服务有相关rpc权限控制
    /// </summary>
    /// <param name="aiProcessParameter"></param>
    /// <returns></returns>
    public Response Run(AiProcessParameter? aiProcessParameter)
    {
        // WaitOne(5) gives up after 5 ms, so a Run that overlaps another holder of the mutex
        // returns this error at once instead of blocking. The early return sits before the try, so
        // finally never releases a mutex this call does not own. Mutex.ReleaseMutex would reject
        // that with an exception.
        if (!aiRunInitAndUnInitMutex.WaitOne(5))
            return new Response()
            {
                Code = Solvinix.JalsaDexPb.StatusCode.ErrUnknow, Msg = "禁止在服务(初始化/释放)期间启动服务"
            };
        try
        {
            // Trace: the first connection finds rebootCallInit false and only sets it true. On
            // every later connection, if the token stored by AiListenResult is not cancelled,
            // listening restarts on a new stream. Until AiListenResult has run, the stored token
            // is default(CancellationToken), which is never cancelled.
            aiProcess.GrpcConnectedEvent = () =>
            {
                if (!cancellationToken.IsCancellationRequested && rebootCallInit)
                {
                    AiListenResult(cancellationToken);
                }
                else
                {
                    rebootCallInit = true;
                }
            };
            aiProcess.ExitEvent = () =>
            {
            };
            aiProcess.SystemShutdownEvent = () => { log.Info($"接收到关机事件，紧急保存数据成功"); };
            // aiProcess.Run reports start-up as a bool, turned here into a Success or ErrUnknow
            // response. The event handlers above are already attached when it is called.
            return aiProcess.Run(aiProcessParameter)
                ? new Response { Code = Solvinix.JalsaDexPb.StatusCode.Success, Msg = "AI识别进程启动成功" }
                : new Response { Code = Solvinix.JalsaDexPb.StatusCode.ErrUnknow, Msg = "AI识别进程启动失败" };
        }
        catch (Exception e)
        {
            // Exceptions from attaching handlers or starting the process are logged as fatal and
            // returned with their own message. The wrappers below return responseErr instead.
            log.Fatal(e.Message);
            return new Response { Code = Solvinix.JalsaDexPb.StatusCode.ErrUnknow, Msg = e.Message };
        }
        finally
        {
            // Runs on the thread that acquired the mutex, as Mutex requires. That holds because
            // Run does all its work synchronously with no await.
            aiRunInitAndUnInitMutex.ReleaseMutex();
        }
    }

    /// <summary>
    /// 高级设置 无rpc调用权限限制则调用stopping不会报错
    /// </summary>
    /// <param name="extendedParamKey"></param>
    /// <param name="value"></param>
    /// <typeparam name="T"></typeparam>
    public (Solvinix.JalsaDexPb.StatusCode code, string msg) AdvancedConfigSet<T>(
        AdvancedConfigKey extendedParamKey, object value)
    {
        try
        {
            log.Info($"grpc AdvancedConfigSet ExtendedParamKey:{extendedParamKey}");
            var param = new AdvancedConfigSetParams { Key = extendedParamKey };
            // Pattern matching picks the field by the boxed value's exact type. A boxed 5 goes to
            // Int32Val, 5u to Uint32Val and 5L to Int64Val. A double, a short, null or any other
            // value matches no case, and the request is sent with only the key set.
            switch (value)
            {
                case uint ui32:
                    param.Uint32Val = ui32;
                    break;
                case Int32 i32:
                    param.Int32Val = i32;
                    break;
                case Int64 i64:
                    param.Int64Val = i64;
                    break;
                case string s:
                    // Here value is already the matched non-null string s, so this stores it
                    // unchanged.
                    param.StringVal = value?.ToString() ?? "";
                    break;
                case bool b:
                    param.BoolVal = b;
                    break;
                default:
                    break;
            }

            // Synchronous call that blocks the caller until the service replies. An RpcException
            // from it lands in the catch below.
            var reply = aiProcess.Client.AdvancedConfigSet(param);
            if (reply != null)
            {
                log.Info($"grpc AdvancedConfigSet status:{reply.Code};Msg:{reply.Msg}");
                return (reply.Code, reply.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            // The key, value and full exception go to the log, but the caller only receives the
            // generic responseErr code and message. The cause is therefore visible only in the
            // log.
            log.Error($"grpc AdvancedConfigSet {extendedParamKey} , value:{value} ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 高级设置 无rpc调用权限限制则调用stopping不会报错
    /// </summary>
    /// <param name="extendedParamKey"></param>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public async Task<(AdvancedConfigGetReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AdvancedConfigGetAsync<T>(AdvancedConfigKey extendedParamKey)
    {
        try
        {
            log.Info($"grpc AdvancedConfigGetAsync ExtendedParamKey:{extendedParamKey}");
            var param = new AdvancedConfigGetParams { Key = extendedParamKey };
            // Awaits the unary call. The reply is returned whole so the caller can read the stored
            // value, which this method does not interpret.
            var reply = await aiProcess.Client.AdvancedConfigGetAsync(param);
            if (reply != null)
            {
                log.Info($"grpc AdvancedConfigGetAsync status:{reply.Code};Msg:{reply.Msg}");
                return (reply, reply.Code, reply.Msg);
            }
            else
            {
                // Both failure paths leave the reply slot null, so callers should test code or
                // reply before reading fields from it.
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AdvancedConfigGetAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 设备激活
    /// </summary>
    /// <param name="activateCode"></param>
    /// <param name="shopInfo"></param>
    /// <returns></returns>
    public async Task<(DeviceActivateReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        DeviceActivateAsync(string activateCode, ShopInfo? shopInfo)
    {
        try
        {
            log.Info($"grpc DeviceActivate activateCode:{activateCode}");
            // shopInfo is passed through without a null check. The activation code and shop go out
            // in a single request.
            var deviceActivateParams = new DeviceActivateParams { ActivateCode = activateCode, Shop = shopInfo };
            var call = await aiProcess.Client.DeviceActivateAsync(deviceActivateParams);
            if (call != null)
            {
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc DeviceActivate ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 获取设备信息
    /// </summary>
    /// <returns></returns>
    public async Task<(DeviceGetInfoReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        DeviceGetInfoAsync()
    {
        try
        {
            log.Info($"grpc DeviceGetInfoAsync");
            var deviceGetInfoParams = new DeviceGetInfoParams();
            // Sends an empty parameters message; everything of interest comes back in the reply,
            // which is returned whole.
            var call = await aiProcess.Client.DeviceGetInfoAsync(deviceGetInfoParams);
            if (call != null)
            {
                log.Info($"grpc DeviceGetInfoAsync status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc DeviceGetInfoAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 切换门店
    /// </summary>
    /// <param name="info"></param>
    /// <returns></returns>
    public async Task<(Solvinix.JalsaDexPb.StatusCode code, string msg)> DeviceShopChangeAsync(ShopInfo info)
    {
        try
        {
            log.Info($"grpc DeviceShopChangeAsync");
            var param = new DeviceShopChangeParams { ShopInfo = info };
            var call = await aiProcess.Client.DeviceShopChangeAsync(param);
            if (call != null)
            {
                log.Info($"grpc DeviceShopChangeAsync status:{call.Code};Msg:{call.Msg}");
                // Only code and message are returned; the reply object itself is dropped after
                // logging.
                return (call.Code, call.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc DeviceShopChangeAsync ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 获取版本
    /// </summary>
    /// <returns></returns>
    public (GetVersionReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg) GetVersion()
    {
        try
        {
            log.Info("grpc GetVersion");
            var getEskyVersionParams = new GetVersionParams();
            // Blocking call that holds the calling thread until the service answers or the call
            // fails.
            var call = aiProcess.Client.GetVersion(getEskyVersionParams);
            if (call != null)
            {
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc GetVersion ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 枚举系统可用的所有摄像头
    /// </summary>
    /// <returns></returns>
    public async Task<(CameraEnumReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        CameraEnumAsync()
    {
        try
        {
            // Logs at Debug level, and on success writes the whole reply text, not just its code
            // and message.
            log.Debug("grpc CameraEnumAsync");
            var cameraEnumParams = new CameraEnumParams();
            var call = await aiProcess.Client.CameraEnumAsync(cameraEnumParams);
            if (call != null)
            {
                log.Debug($"grpc CameraEnumAsync data {call}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc CameraEnumAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 切换摄像头
    /// </summary>
    /// <returns></returns>
    public async Task<(Solvinix.JalsaDexPb.StatusCode code, string msg)> CameraChangeAsync(string cameraID,
        CameraResolutionInfo cameraResolutionInfo)
    {
        try
        {
            log.Info("grpc ChangeCamera");
            // The camera id and the wanted resolution travel together in one request.
            var param = new CameraChangeParams { Id = cameraID, ResolutionInfo = cameraResolutionInfo };
            var reply = await aiProcess.Client.CameraChangeAsync(param);
            if (reply != null)
            {
                log.Info($"grpc ChangeCamera code:{reply.Code} msg:{reply.Msg}");
                return (reply.Code, reply.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc ChangeCamera ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 设置相机识别区域坐标
    /// </summary>
    /// <param name="renderWidth"></param>
    /// <param name="renderHeight"></param>
    /// <param name="dots"></param>
    public void CameraDetectRangeSet(uint renderWidth, uint renderHeight, PlanePositionInfo[] dots)
    {
        try
        {
            // The render size travels with the points in the same request. No check of the points
            // or sizes happens on this side.
            var param = new CameraDetectRangeSetParams { RenderWidth = renderWidth, RenderHeight = renderHeight };
            // RepeatedField.Add with an array appends every element in order, so the dots arrive
            // in the order given. A null array throws inside the try and is only logged.
            param.DotList.Add(dots);
            // Returns nothing, so the outcome is visible only in the log. Callers that need the
            // result have to read it back with CameraDetectRangeGet.
            var reply = aiProcess.Client.CameraDetectRangeSet(param);
            if (reply != null)
            {
                log.Info($"grpc CameraDetectRangeSet Status:{reply.Code};Msg:{reply.Msg}");
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc CameraDetectRangeSet ex:{e}");
        }
    }

    /// <summary>
    /// grpc获取当前坐标
    /// </summary>
    /// <param name="maxRenderWidth"></param>
    /// <param name="maxRenderHeight"></param>
    /// <param name="cts"></param>
    public async Task<(CameraDetectRangeGetReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        CameraDetectRangeGet(uint maxRenderWidth, uint maxRenderHeight, System.Threading.CancellationTokenSource cts)
    {
        try
        {
            var param = new CameraDetectRangeGetParams
            { MaxRenderWidth = maxRenderWidth, MaxRenderHeight = maxRenderHeight };
            // Passes no headers and no deadline, only the token from cts. Cancelling cts ends the
            // call with an RpcException of status Cancelled, which the catch turns into
            // responseErr.
            var reply = await aiProcess.Client.CameraDetectRangeGetAsync(param, null, null, cts.Token);
            if (reply != null)
            {
                log.Info($"grpc CameraDetectRangeGet Status:{reply.Code} msg:{reply.Msg}");
                return (reply, reply.Code, reply.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc CameraDetectRangeGet ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 请求相机当前帧数据
    /// </summary>
    /// <param name="cts"></param>
    /// <returns></returns>
    public async Task<(CameraFrameReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)> CameraFrameAsync(
        System.Threading.CancellationTokenSource cts)
    {
        try
        {
            var param = new CameraFrameParams { };
            // With no deadline set, the call can be cut short only through cts. A request that
            // never gets an answer waits until the token is cancelled.
            var reply = await aiProcess.Client.CameraFrameAsync(param, null, null, cts.Token);
            if (reply != null)
            {
                log.Info($"grpc CameraFrame Status:{reply.Code};Msg:{reply.Msg}");
                return (reply, reply.Code, reply.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc CameraFrame ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 枚举系统可用识别算法
    /// </summary>
    /// <returns></returns>
    public (AlgoModelEnumReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg) AlgoModelEnum()
    {
        try
        {
            log.Info("grpc AlgoModelEnum");
            var enumAlgoParams = new AlgoModelEnumParams();
            // Blocking counterpart of AlgoModelEnumAsync; both send the same empty request and
            // return the whole reply.
            var algoModelEnumReply = aiProcess.Client.AlgoModelEnum(enumAlgoParams);
            if (algoModelEnumReply != null)
            {
                log.Info($"grpc AlgoModelEnum Status:{algoModelEnumReply.Code};Msg:{algoModelEnumReply.Msg}");
                return (algoModelEnumReply, algoModelEnumReply.Code, algoModelEnumReply.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AlgoModelEnum ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 切换商品模型
    /// </summary>
    /// <param name="algoModeCode"></param>
    /// <returns></returns>
    public (AlgoModelChangeReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)
        ChangeAlgoModel(uint algoModeCode)
    {
        try
        {
            log.Info($"grpc AlgoModelChange algoModeCode :{algoModeCode}");
            // Blocking counterpart of AlgoModelChangeAsync. The uint code is passed straight
            // through without any check here.
            var param = new AlgoModelChangeParams { Code = algoModeCode };
            var enumAlgoReply = aiProcess.Client.AlgoModelChange(param);
            if (enumAlgoReply != null)
            {
                log.Info($"grpc AlgoModelChange Status:{enumAlgoReply.Code};Msg:{enumAlgoReply.Msg}");
                return (enumAlgoReply, enumAlgoReply.Code, enumAlgoReply.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc ChangeProductModel ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// Stays false until the first GrpcConnectedEvent. It is volatile so the write made in that
    /// callback is seen by other threads that later read it.
    /// </summary>
    private volatile bool rebootCallInit;
    /// <summary>
    /// Token last handed to AiListenResult. The connection callback in Run reuses it both to decide
    /// whether to reopen the stream and to run the new one.
    /// </summary>
    private CancellationToken cancellationToken;
    private Task listenAiMatchResultThread;
    private static readonly Mutex listenAiMatchResultMutex = new();
    /// <summary>
    /// Read afresh for each streamed message, so it can be set or replaced after listening has
    /// started. While it is null, messages are still read but dropped.
    /// </summary>
    public AiListenResultReplyDelegate? listenAiResultReplyDelegate;

    /// <summary>
    /// grpc同步监听推结果
    /// </summary>
    /// <param name="cancellationToken"></param>
    public void AiListenResult(CancellationToken cancellationToken)
    {
        try
        {
            // Stored before the call is opened, so a later reconnection reopens the stream under
            // the same token.
            this.cancellationToken = cancellationToken;
            // Opens a server-streaming call. Each call to this method, including the reconnection
            // path in Run, opens a separate stream.
            var call = aiProcess.Client.AiListenResult(new AiListenResultParams());
            // The stream is drained on a thread-pool task that is not awaited, so this method
            // returns as soon as the task is scheduled. If the token is already cancelled,
            // Task.Run does not start the task.
            Task.Run(async () =>
            {
                // ReadAllAsync yields each message as it arrives, until the server ends the stream
                // or the token is cancelled.
                await foreach (var e in call.ResponseStream.ReadAllAsync(cancellationToken))
                {
                    if (listenAiResultReplyDelegate != null)
                    {
                        // Handler exceptions are caught per message, so one failing callback does
                        // not end the loop or stop later results.
                        try
                        {
                            listenAiResultReplyDelegate.Invoke(e, e.Code, e.Msg);
                        }
                        catch (Exception ex)
                        {
                            log.Error($"AiListenResult:{ex}");
                        }
                    }
                }
            }, cancellationToken);
            log.Warn($"grpc AiListenResult All End");
        }
        catch (Exception e)
        {
            // Only failures while opening the call or scheduling the task reach this catch; errors
            // inside the reading task stay within that task.
            log.Error($"grpc AiListenResult" + e.Message);
        }
    }

    /// <summary>
    /// grpc推送重量
    /// </summary>
    /// <param name="weight"></param>
    /// <param name="weightState"></param>
    /// <param name="forceMatching"></param>
    public void AiPushWeight(int weight, WeightStatus weightState, bool forceMatching = false)
    {
        // This wrapper has no try/catch, so an RpcException from the blocking call reaches the
        // caller. TransparentData carries the enum name: forceMatching true sends Manual, while
        // false, the default, sends Auto.
        aiProcess.Client.AiPushWeight(new AiPushWeightParams
        {
            Weight = weight, Status = weightState, ForceMatching = forceMatching,
            TransparentData = forceMatching ? RecognizeType.Manual.ToString() : RecognizeType.Auto.ToString()
        });
    }

    /// <summary>
    /// grpc验证或学习中
    /// </summary>
    /// <param name="id"></param>
    /// <param name="learningMode"></param>
    /// <param name="skuInfo"></param>
    /// <param name="skuSaleInfo"></param>
    /// <returns></returns>
    public async Task<(Solvinix.JalsaDexPb.StatusCode code, string msg)> AiLearningAsync(long id,
        LearningMode learningMode, SkuInfo? skuInfo, SkuSaleInfo? skuSaleInfo)
    {
        try
        {
            log.Info($"grpc AiLearningAsync");
            // Id, mode, SKU and sale info go out in one request. The nullable SKU and sale info
            // are assigned without checks.
            var param = new AiLearningParams
            {
                Id = id,
                LearningMode = learningMode,
                Sku = skuInfo,
                SkuSaleInfo = skuSaleInfo
            };
            var call = await aiProcess.Client.AiLearningAsync(param);
            if (call != null)
            {
                log.Info($"grpc AiLearningAsync Status:{call.Code};Msg:{call.Msg}");
                return (call.Code, call.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AiLearningAsync ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 快速学习
    /// </summary>
    /// <param name="sku"></param>
    public (AiFastLearningReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg) AiFastLearning(
        SkuInfo? sku)
    {
        try
        {
            log.Info($"grpc AiFastLearning");
            var param = new AiFastLearningParams { Sku = sku };
            // Blocking call; the whole reply is returned so the caller can read any learning
            // result it carries.
            var call = aiProcess.Client.AiFastLearning(param);
            if (call != null)
            {
                log.Info($"grpc AiFastLearning Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AiFastLearning ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 返回当前商品特征图的图片
    /// </summary>
    /// <param name="sku"></param>
    public (SkuFeatQueryImageReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg) SkuFeatQueryImage(
        SkuInfo? sku)
    {
        try
        {
            log.Info($"grpc SkuFeatQueryImage");
            var param = new SkuFeatQueryImageParams { Sku = sku };
            // Blocking form. SkuFeatQueryImageAsync sends the same request and logs under the same
            // name, so log lines do not tell the two apart.
            var call = aiProcess.Client.SkuFeatQueryImage(param);
            if (call != null)
            {
                log.Info($"grpc SkuFeatQueryImage Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc SkuFeatQueryImage ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 返回当前商品特征图的图片
    /// </summary>
    /// <param name="sku"></param>
    public async Task<(SkuFeatQueryImageReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        SkuFeatQueryImageAsync(
            SkuInfo? sku)
    {
        try
        {
            log.Info($"grpc SkuFeatQueryImage");
            var param = new SkuFeatQueryImageParams { Sku = sku };
            // Awaited form of the same query; the image data comes back inside the returned reply.
            var call = await aiProcess.Client.SkuFeatQueryImageAsync(param);
            if (call != null)
            {
                log.Info($"grpc SkuFeatQueryImage Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc SkuFeatQueryImage ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 导入学习数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="learnDataImportMode"></param>
    public async Task<(Solvinix.JalsaDexPb.StatusCode code, string msg)> LearnDataImportAsync(ByteString data,
        Solvinix.JalsaDexPb.LearnDataImportMode learnDataImportMode)
    {
        try
        {
            log.Info($"grpc LearnDataImportAsync");
            // The data is sent as a single ByteString inside one unary message, together with the
            // import mode.
            var param = new LearnDataImportParams { Mode = learnDataImportMode, Data = data };
            var call = await aiProcess.Client.LearnDataImportAsync(param);
            if (call != null)
            {
                log.Info($"grpc LearnDataImportAsync Status:{call.Code};Msg:{call.Msg}");
                return (call.Code, call.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc LearnDataImportAsync ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 导出学习数据
    /// </summary>
    /// <param name="learnDataExportMode"></param>
    public async Task<(LearnDataExportReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        LearnDataExportAsync(Solvinix.JalsaDexPb.LearnDataExportMode learnDataExportMode)
    {
        try
        {
            log.Info($"grpc LearnDataExport");
            // NodeTimestamp is the current UTC time in milliseconds since the Unix epoch, taken
            // when the request is built.
            var param = new LearnDataExportParams
            {
                Mode = learnDataExportMode, NodeTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()
            };
            var call = await aiProcess.Client.LearnDataExportAsync(param);
            if (call != null)
            {
                log.Info($"grpc LearnDataExport Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc LearnDataExport ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 同步学到的数据
    /// </summary>
    public async Task<(Solvinix.JalsaDexPb.StatusCode code, string msg)> LearnDataUploadAsync()
    {
        try
        {
            log.Info($"grpc LearnDataUploadAsync");
            // Empty request with no selector. Only code and message are returned to the caller.
            var param = new LearnDataUploadParams { };
            var call = await aiProcess.Client.LearnDataUploadAsync(param);
            if (call != null)
            {
                log.Info($"grpc LearnDataUploadAsync Status:{call.Code};Msg:{call.Msg}");
                return (call.Code, call.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc LearnDataUploadAsync ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 清空学习数据
    /// </summary>
    public async Task<(Solvinix.JalsaDexPb.StatusCode code, string msg)> LearnDataClearAsync()
    {
        try
        {
            log.Info($"grpc LearnDataClearAsync");
            // Empty request with no selector, unlike SkuFeatClear, which carries a list of SKUs.
            var param = new LearnDataClearParams { };
            var call = await aiProcess.Client.LearnDataClearAsync(param);
            if (call != null)
            {
                log.Info($"grpc LearnDataClearAsync Status:{call.Code};Msg:{call.Msg}");
                return (call.Code, call.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc LearnDataClearAsync ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 移除指定商品或学习单条数据
    /// </summary>
    /// <param name="sku"></param>
    /// <param name="id"></param>
    public (Solvinix.JalsaDexPb.StatusCode code, string msg) SkuFeatRemove(SkuInfo? sku, long id)
    {
        try
        {
            log.Info($"grpc SkuFeatRemove");
            // Both sku and id are sent in the same request; nothing here chooses between them.
            var param = new SkuFeatRemoveParams { Sku = sku, Id = id };
            var call = aiProcess.Client.SkuFeatRemove(param);
            if (call != null)
            {
                log.Info($"grpc SkuFeatRemove Status:{call.Code};Msg:{call.Msg}");
                return (call.Code, call.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc SkuFeatRemove ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 清空指定商品或清空所有商品学习数据
    /// </summary>
    /// <param name="list"></param>
    public (Solvinix.JalsaDexPb.StatusCode code, string msg) SkuFeatClear(IEnumerable<SkuInfo>? list)
    {
        try
        {
            log.Info($"grpc SkuFeatClear");
            var param = new SkuFeatClearParams();
            // The list is copied into the request's repeated field, so an empty list sends an
            // empty SkuList. A null list makes AddRange throw, and the catch turns that into
            // responseErr.
            param.SkuList.AddRange(list);
            var call = aiProcess.Client.SkuFeatClear(param);
            if (call != null)
            {
                log.Info($"grpc SkuFeatClear Status:{call.Code};Msg:{call.Msg}");
                return (call.Code, call.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc SkuFeatClear ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 清空指定商品
    /// </summary>
    /// <param name="pams"></param>
    public (Solvinix.JalsaDexPb.StatusCode code, string msg) SkuFeatClearList(SkuFeatClearParams pams)
    {
        try
        {
            log.Info($"grpc SkuFeatClear");
            // The caller's parameters object is sent as is, not copied, so it must be fully built
            // before the call.
            var param = pams;
            var call = aiProcess.Client.SkuFeatClear(param);
            if (call != null)
            {
                log.Info($"grpc SkuFeatClear Status:{call.Code};Msg:{call.Msg}");
                return (call.Code, call.Msg);
            }
            else
            {
                return (responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc SkuFeatClear ex:{e}");
            return (responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 释放Esky服务
    /// </summary>
    public Response UnInit()
    {
        try
        {
            // Stops the process; Exit returns nothing that is checked here.
            aiProcess.Exit();
            log.Error($"sdk已关闭");
        }
        catch (Exception e)
        {
            log.Error($"sdk已关闭 ex:{e}");
        }

        // Returns the shared success reply even when Exit threw. A failed shutdown then shows only
        // in the log.
        return SuccessStatusReply;
    }


    /// <summary>
    /// 导入商品数据
    /// </summary>
    /// <param name="list"></param>
    /// <param name="mode"></param>
    public async Task<Solvinix.JalsaDexPb.StatusCode> SkuDataImport(IEnumerable<SkuStatusInfo>? list,
        SkuDataImportMode mode = SkuDataImportMode.Incr)
    {
        try
        {
            log.Info($"grpc SkuDataImport");
            // Mode defaults to Incr when the caller passes none. The list goes through AddRange as
            // in SkuFeatClear, so a null list ends in the catch.
            var param = new SkuDataImportParams { Mode = mode };
            param.SkuList.AddRange(list);


            var call = await aiProcess.Client.SkuDataImportAsync(param);
            if (call != null)
            {
                log.Info($"grpc SkuDataImport Status:{call.Code};Msg:{call.Msg}");
                // Returns only the status code; the message is logged and then dropped.
                return call.Code;
            }
            else
            {
                return responseErr.Code;
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc SkuDataImport ex:{e}");
            return responseErr.Code;
        }
    }

    /// <summary>
    /// sku ICON极速匹配 匹配规则 白名单 + 黑名单  返回值：是经营的sku是否存在，如果存在则匹配成功
    /// sku : 黑和白都存在时 属于黑名单 AI无对应结果 微端无法对齐 有AI结果 直接丢弃
    ///       黑存在白不存在 匹配商品无误
    ///       黑不存在白存在 匹配商品无误
    ///       黑和白都不存在 则比对智源属性：条码重量单位一致及其他属性为空，匹配成功 有重复进队列
    /// </summary>
    /// <param name="list"></param>
    public async Task<(SkuDataIconMatchReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        SkuDataIconMatchAsync(IEnumerable<SkuInfo>? list)
    {
        try
        {
            log.Info($"grpc SkuDataIconMatchAsync");
            var param = new SkuDataIconMatchParams();
            // Each SkuInfo is appended in order. The match result comes back whole in the reply
            // for the caller to read.
            param.SkuList.AddRange(list);
            var call = await aiProcess.Client.SkuDataIconMatchAsync(param);
            if (call != null)
            {
                log.Info($"grpc SkuDataIconMatchAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc SkuDataIconMatchAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 枚举系统可用识别算法
    /// </summary>
    /// <returns></returns>
    public async Task<(AlgoModelEnumReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AlgoModelEnumAsync()
    {
        try
        {
            log.Info("grpc AlgoModelEnumAsync");
            var enumAlgoParams = new AlgoModelEnumParams();
            // Awaited counterpart of AlgoModelEnum, with the same empty request and logging.
            var algoModelEnumReply = await aiProcess.Client.AlgoModelEnumAsync(enumAlgoParams);
            if (algoModelEnumReply != null)
            {
                log.Info($"grpc AlgoModelEnumAsync Status:{algoModelEnumReply.Code};Msg:{algoModelEnumReply.Msg}");
                return (algoModelEnumReply, algoModelEnumReply.Code, algoModelEnumReply.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AlgoModelEnumReply ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 切换商品模型
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public async Task<(AlgoModelChangeReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AlgoModelChangeAsync(uint code)
    {
        try
        {
            log.Info($"grpc AlgoModelChangeReply");
            var param = new AlgoModelChangeParams { Code = code };
            // Awaited counterpart of ChangeAlgoModel; the code is passed through unchanged and the
            // whole reply is returned.
            var algoModelChangeReply = await aiProcess.Client.AlgoModelChangeAsync(param);
            if (algoModelChangeReply != null)
            {
                log.Info(
                    $"grpc AlgoModelChangeReply Status:{algoModelChangeReply.Code};Msg:{algoModelChangeReply.Msg}");
                return (algoModelChangeReply, algoModelChangeReply.Code,
                    algoModelChangeReply.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AlgoModelChangeReply ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }


    /// <summary>
    /// 获取自己设备广播
    /// </summary>
    /// <returns></returns>
    public async Task<(AutoSyncGetSelfInfoReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AutoSyncGetSelfInfoAsync()
    {
        try
        {
            log.Info($"grpc AutoSyncGetSelfInfoAsync");
            // Empty request; the reply, returned whole, carries this device's own sync
            // information.
            var param = new AutoSyncGetSelfInfoParams();
            var call = await aiProcess.Client.AutoSyncGetSelfInfoAsync(param);
            if (call != null)
            {
                log.Info($"grpc AutoSyncGetSelfInfoAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AutoSyncGetSelfInfoAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 获取设备组信息
    /// </summary>
    /// <returns></returns>
    public async Task<(AutoSyncGetGroupsInfoReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AutoSyncGetGroupsInfoAsync()
    {
        try
        {
            log.Info($"grpc AutoSyncGetGroupsInfoAsync");
            // Empty request; group details come back in the returned reply.
            var param = new AutoSyncGetGroupsInfoParams();
            var call = await aiProcess.Client.AutoSyncGetGroupsInfoAsync(param);
            if (call != null)
            {
                log.Info($"grpc AutoSyncGetGroupsInfoAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AutoSyncGetGroupsInfoAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 效期设备自主退群
    /// </summary>
    /// <param name="groupID">组ID</param>
    /// <param name="deviceSN">设备序列号</param>
    /// <returns></returns>
    public async Task<(AutoSyncRemoveDeviceReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AutoSyncRemoveDeviceAsync(string groupID, string deviceSN)
    {
        try
        {
            log.Info($"grpc AutoSyncRemoveDeviceAsync");
            // The group id and the device serial both go in the request, unchecked.
            var param = new AutoSyncRemoveDeviceParams { GroupID = groupID, DeviceSN = deviceSN };
            var call = await aiProcess.Client.AutoSyncRemoveDeviceAsync(param);
            if (call != null)
            {
                log.Info($"grpc AutoSyncRemoveDeviceAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AutoSyncRemoveDeviceAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 效期设备自主入群
    /// </summary>
    /// <param name="deviceSN"></param>
    /// <param name="groupName"></param>
    /// <returns></returns>
    public async Task<(AutoSyncJoinGroupReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AutoSyncJoinGroupAsync(string deviceSN, string groupName)
    {
        try
        {
            log.Info($"grpc AutoSyncJoinGroupAsync");
            var param = new AutoSyncJoinGroupParams { GroupID = deviceSN, GroupName = groupName };
            var call = await aiProcess.Client.AutoSyncJoinGroupAsync(param);
            if (call != null)
            {
                log.Info($"grpc AutoSyncJoinGroupAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AutoSyncJoinGroupAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 会退出所有组
    /// </summary>
    /// <returns></returns>
    public async Task<(AutoSyncExitGroupReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AutoSyncExitGroupAsync()
    {
        try
        {
            log.Info($"grpc AutoSyncExitGroupAsync");
            // Empty request with no group named.
            var param = new AutoSyncExitGroupParams();
            var call = await aiProcess.Client.AutoSyncExitGroupAsync(param);
            if (call != null)
            {
                log.Info($"grpc AutoSyncExitGroupAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AutoSyncExitGroupAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 设置同步间隔时间
    /// </summary>
    /// <param name="broadcastInterval"></param>
    /// <param name="dataSyncInterval"></param>
    /// <returns></returns>
    public async Task<(AutoSyncSetIntervalTimeReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AutoSyncSetIntervalTimeAsync(uint broadcastInterval, uint dataSyncInterval)
    {
        try
        {
            log.Info($"grpc AutoSyncSetIntervalTimeAsync");
            // Both intervals are sent as given, in whatever unit the service expects; no range
            // check happens here.
            var param = new AutoSyncSetIntervalTimeParams
            {
                BroadcastInterval = broadcastInterval, DataSyncInterval = dataSyncInterval
            };
            var call = await aiProcess.Client.AutoSyncSetIntervalTimeAsync(param);
            if (call != null)
            {
                log.Info($"grpc AutoSyncSetIntervalTimeAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AutoSyncSetIntervalTimeAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 更新数据同步规则
    /// </summary>
    /// <param name="params"></param>
    public async Task<(AutoSyncUpdateDataSyncRuleReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AutoSyncUpdateDataSyncRuleAsync(AutoSyncUpdateDataSyncRuleParams @params)
    {
        try
        {
            log.Info($"grpc AutoSyncUpdateDataSyncRuleAsync");
            // Sends the caller's params object unchanged, as SkuFeatClearList does.
            var call = await aiProcess.Client.AutoSyncUpdateDataSyncRuleAsync(@params);
            if (call != null)
            {
                log.Info($"grpc AutoSyncUpdateDataSyncRuleAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AutoSyncUpdateDataSyncRuleAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 创建效期设备组
    /// </summary>
    /// <param name="groupName">组名</param>
    /// <returns></returns>
    public async Task<(AutoSyncCreateGroupReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AutoSyncCreateGroupAsync(string groupName)
    {
        try
        {
            log.Info($"grpc AutoSyncCreateGroupAsync");
            // Only the group name is sent. The created group's details, if any, come back in the
            // returned reply.
            var param = new AutoSyncCreateGroupParams { GroupName = groupName };
            var call = await aiProcess.Client.AutoSyncCreateGroupAsync(param);
            if (call != null)
            {
                log.Info($"grpc AutoSyncCreateGroupAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AutoSyncCreateGroupAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }

    /// <summary>
    /// 修改组名
    /// </summary>
    /// <param name="groupName"></param>
    public async Task<(AutoSyncUpdateGroupNameReply? reply, Solvinix.JalsaDexPb.StatusCode code, string msg)>
        AutoSyncUpdateGroupNameAsync(string groupName)
    {
        try
        {
            log.Info($"grpc AutoSyncUpdateGroupNameAsync");
            // Only the new name is sent; no group id is part of this request.
            var param = new AutoSyncUpdateGroupNameParams { GroupName = groupName };
            var call = await aiProcess.Client.AutoSyncUpdateGroupNameAsync(param);
            if (call != null)
            {
                log.Info($"grpc AutoSyncUpdateGroupNameAsync Status:{call.Code};Msg:{call.Msg}");
                return (call, call.Code, call.Msg);
            }
            else
            {
                return (null, responseErr.Code, responseErr.Msg);
            }
        }
        catch (Exception e)
        {
            log.Error($"grpc AutoSyncUpdateGroupNameAsync ex:{e}");
            return (null, responseErr.Code, responseErr.Msg);
        }
    }
}

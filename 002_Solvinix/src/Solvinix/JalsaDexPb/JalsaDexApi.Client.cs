#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Solvinix.JalsaDexPb {
  /// <summary>
  ///服务请求方法
  /// </summary>
  public static partial class JalsaDexApi
  {
    /// <summary>
    ///客户端，用于客户端请求服务端服务
    /// </summary>
    public partial class JalsaDexApiClient : grpc::ClientBase<JalsaDexApiClient>
    {
      /// <summary>
      ///三清鸟内部协议自动同步移除设备
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceReply> AutoSyncRemoveDeviceAsync(global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // This overload only bundles headers, deadline and token into one CallOptions and forwards
        // it. Any change to how calls are sent belongs in the CallOptions overload, so both entry
        // points stay the same. A null deadline means the call has no time limit. A default token
        // means it cannot be cancelled from the client side.
        return AutoSyncRemoveDeviceAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议自动同步移除设备
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceReply> AutoSyncRemoveDeviceAsync(global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceParams request, grpc::CallOptions options) {
        // The null host argument makes the call go to the host the channel was built for. The call
        // starts at once. The returned object must be awaited or have its ResponseAsync observed,
        // or a server error goes unnoticed. Disposing it cancels the call if it is still running
        // and frees its resources.
        return CallInvoker.AsyncUnaryCall(__Method_AutoSyncRemoveDevice, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议自动同步加入设备到自动同步数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncJoinGroupReply AutoSyncJoinGroup(global::Solvinix.JalsaDexPb.AutoSyncJoinGroupParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // The deadline is an absolute point in time, not a duration. Grpc.Core expects it in UTC:
        // pass DateTime.UtcNow.AddSeconds(5) for a five-second limit, not local time. When the
        // deadline passes, the call ends with status DeadlineExceeded.
        return AutoSyncJoinGroup(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议自动同步加入设备到自动同步数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncJoinGroupReply AutoSyncJoinGroup(global::Solvinix.JalsaDexPb.AutoSyncJoinGroupParams request, grpc::CallOptions options) {
        // This blocks the calling thread until the server replies or the call fails. Calling it on
        // a UI thread or inside async code can stall or deadlock that context, so prefer the Async
        // form there. A non-OK status from the server is thrown as an RpcException rather than
        // returned.
        return CallInvoker.BlockingUnaryCall(__Method_AutoSyncJoinGroup, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议自动同步加入设备到自动同步数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncJoinGroupReply> AutoSyncJoinGroupAsync(global::Solvinix.JalsaDexPb.AutoSyncJoinGroupParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Headers passed here travel as initial metadata. Names ending in "-bin" carry binary
        // values, and all other names must hold ASCII text.
        return AutoSyncJoinGroupAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议自动同步加入设备到自动同步数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncJoinGroupReply> AutoSyncJoinGroupAsync(global::Solvinix.JalsaDexPb.AutoSyncJoinGroupParams request, grpc::CallOptions options) {
        // This uses the same method descriptor as the blocking join call. Both forms therefore
        // reach the same server method and share its request and reply types. Only the way the
        // caller waits for the result differs.
        return CallInvoker.AsyncUnaryCall(__Method_AutoSyncJoinGroup, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议自动同步退出数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncExitGroupReply AutoSyncExitGroup(global::Solvinix.JalsaDexPb.AutoSyncExitGroupParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload. Keep this wrapper free of logic so the overloads
        // cannot drift apart.
        return AutoSyncExitGroup(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议自动同步退出数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncExitGroupReply AutoSyncExitGroup(global::Solvinix.JalsaDexPb.AutoSyncExitGroupParams request, grpc::CallOptions options) {
        // As with the other blocking calls, failure arrives as an RpcException. Check its
        // StatusCode to tell a refused exit from a transport error.
        return CallInvoker.BlockingUnaryCall(__Method_AutoSyncExitGroup, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议自动同步退出数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncExitGroupReply> AutoSyncExitGroupAsync(global::Solvinix.JalsaDexPb.AutoSyncExitGroupParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // This forwards the caller's options unchanged, the same way as the other Async wrappers.
        return AutoSyncExitGroupAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议自动同步退出数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncExitGroupReply> AutoSyncExitGroupAsync(global::Solvinix.JalsaDexPb.AutoSyncExitGroupParams request, grpc::CallOptions options) {
        // Cancelling the token after the request has gone out stops the client from waiting. It
        // gives no guarantee that the server did not already carry out the exit.
        return CallInvoker.AsyncUnaryCall(__Method_AutoSyncExitGroup, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议修改设备自动同步时间（单位：秒，允许设置范围15秒到3600秒）
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeReply AutoSyncSetIntervalTime(global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // The interval travels inside the request message, so nothing here converts units. The
        // caller must already give seconds, for example 60 for one minute.
        return AutoSyncSetIntervalTime(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议修改设备自动同步时间（单位：秒，允许设置范围15秒到3600秒）
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeReply AutoSyncSetIntervalTime(global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeParams request, grpc::CallOptions options) {
        // The client does not check the interval range stated above before sending. A value
        // outside it still reaches the server, and any refusal comes back in the reply or as an
        // error status.
        return CallInvoker.BlockingUnaryCall(__Method_AutoSyncSetIntervalTime, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议修改设备自动同步时间（单位：秒，允许设置范围15秒到3600秒）
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeReply> AutoSyncSetIntervalTimeAsync(global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload. Per-call headers set here are added on top of any
        // that interceptors on the invoker attach.
        return AutoSyncSetIntervalTimeAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议修改设备自动同步时间（单位：秒，允许设置范围15秒到3600秒）
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeReply> AutoSyncSetIntervalTimeAsync(global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeParams request, grpc::CallOptions options) {
        // This returns as soon as the call is started. The new interval is only confirmed once the
        // response task completes without an exception.
        return CallInvoker.AsyncUnaryCall(__Method_AutoSyncSetIntervalTime, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议同步设备规则自动更新
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleReply AutoSyncUpdateDataSyncRule(global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload.
        return AutoSyncUpdateDataSyncRule(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议同步设备规则自动更新
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleReply AutoSyncUpdateDataSyncRule(global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleParams request, grpc::CallOptions options) {
        // This blocks until the server answers. A rule update that takes the server a long time
        // holds the thread for that whole time unless a deadline is set.
        return CallInvoker.BlockingUnaryCall(__Method_AutoSyncUpdateDataSyncRule, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议同步设备规则自动更新
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleReply> AutoSyncUpdateDataSyncRuleAsync(global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload.
        return AutoSyncUpdateDataSyncRuleAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议同步设备规则自动更新
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleReply> AutoSyncUpdateDataSyncRuleAsync(global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleParams request, grpc::CallOptions options) {
        // The async form of the rule update. Dispose the returned call when done so an abandoned
        // call does not keep its resources.
        return CallInvoker.AsyncUnaryCall(__Method_AutoSyncUpdateDataSyncRule, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议自动同步创建数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncCreateGroupReply AutoSyncCreateGroup(global::Solvinix.JalsaDexPb.AutoSyncCreateGroupParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload.
        return AutoSyncCreateGroup(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议自动同步创建数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncCreateGroupReply AutoSyncCreateGroup(global::Solvinix.JalsaDexPb.AutoSyncCreateGroupParams request, grpc::CallOptions options) {
        // This blocks until the server replies. If the call fails after the server has already
        // created the group, the client still sees an exception. Retrying blindly may then create
        // a second group.
        return CallInvoker.BlockingUnaryCall(__Method_AutoSyncCreateGroup, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议自动同步创建数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncCreateGroupReply> AutoSyncCreateGroupAsync(global::Solvinix.JalsaDexPb.AutoSyncCreateGroupParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload.
        return AutoSyncCreateGroupAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议自动同步创建数据同步组
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncCreateGroupReply> AutoSyncCreateGroupAsync(global::Solvinix.JalsaDexPb.AutoSyncCreateGroupParams request, grpc::CallOptions options) {
        // The reply type is AutoSyncCreateGroupReply. Anything the server hands back about the new
        // group is read from the awaited response.
        return CallInvoker.AsyncUnaryCall(__Method_AutoSyncCreateGroup, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议自动同步修改数据同步组名称
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameReply AutoSyncUpdateGroupName(global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload.
        return AutoSyncUpdateGroupName(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议自动同步修改数据同步组名称
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The response received from the server.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameReply AutoSyncUpdateGroupName(global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameParams request, grpc::CallOptions options) {
        // This blocks until the server replies. An error status from the server is thrown as an
        // RpcException.
        return CallInvoker.BlockingUnaryCall(__Method_AutoSyncUpdateGroupName, null, options, request);
      }
      /// <summary>
      ///三清鸟内部协议自动同步修改数据同步组名称
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="headers">The initial metadata to send with the call. This parameter is optional.</param>
      /// <param name="deadline">An optional deadline for the call. The call will be cancelled if deadline is hit.</param>
      /// <param name="cancellationToken">An optional token for canceling the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameReply> AutoSyncUpdateGroupNameAsync(global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameParams request, grpc::Metadata? headers = null, global::System.DateTime? deadline = null, global::System.Threading.CancellationToken cancellationToken = default(global::System.Threading.CancellationToken)) {
        // Forwards to the CallOptions overload.
        return AutoSyncUpdateGroupNameAsync(request, new grpc::CallOptions(headers, deadline, cancellationToken));
      }
      /// <summary>
      ///三清鸟内部协议自动同步修改数据同步组名称
      /// </summary>
      /// <param name="request">The request to send to the server.</param>
      /// <param name="options">The options for the call.</param>
      /// <returns>The call object.</returns>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0022:Convert to block body", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      public virtual grpc::AsyncUnaryCall<global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameReply> AutoSyncUpdateGroupNameAsync(global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameParams request, grpc::CallOptions options) {
        // Starts the rename call without blocking the caller. The outcome is known only after the
        // response is awaited.
        return CallInvoker.AsyncUnaryCall(__Method_AutoSyncUpdateGroupName, null, options, request);
      }
      /// <summary>Creates a new instance of client from given <c>ClientBaseConfiguration</c>.</summary>
      [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated code")]
      [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
      protected override JalsaDexApiClient NewInstance(ClientBaseConfiguration configuration) {
        // ClientBase calls this when it needs a copy of the client with a different configuration,
        // such as another host or added interceptors. It must return this same concrete type, or
        // those copies lose the service methods. A subclass that adds state should override it
        // again so its copies keep that state.
        return new JalsaDexApiClient(configuration);
      }
    }

  }
}
#endregion

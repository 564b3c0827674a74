#pragma warning disable 0414, 1591, 8981
#region Designer generated code

using grpc = global::Grpc.Core;

namespace Solvinix.JalsaDexPb {
  /// <summary>
  /// 三青鸟算法一体机 gRPC接口协议
  /// </summary>
  public static partial class JalsaDexApi
  {
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static void __Helper_SerializeMessage(global::Google.Protobuf.IMessage message, grpc::SerializationContext context)
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (message is global::Google.Protobuf.IBufferMessage)
      {
        context.SetPayloadLength(message.CalculateSize());
        global::Google.Protobuf.MessageExtensions.WriteTo(message, context.GetBufferWriter());
        context.Complete();
        return;
      }
      #endif
      context.Complete(global::Google.Protobuf.MessageExtensions.ToByteArray(message));
    }

    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    static T __Helper_DeserializeMessage<T>(grpc::DeserializationContext context, global::Google.Protobuf.MessageParser<T> parser) where T : global::Google.Protobuf.IMessage<T>
    {
      #if !GRPC_DISABLE_FAST_SERIALIZATION
      if (__Helper_MessageCache<T>.IsBufferMessage)
      {
        return parser.ParseFrom(context.PayloadAsReadOnlySequence());
      }
      #endif
      return parser.ParseFrom(context.PayloadAsNewBuffer());
    }

    public static global::Google.Protobuf.Reflection.ServiceDescriptor Descriptor
    {
      get { return global::Solvinix.JalsaDexPb.InterfaceReflection.Descriptor.Services[0]; }
    }

    /// <summary>Creates service definition that can be registered with a server</summary>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static grpc::ServerServiceDefinition BindService(JalsaDexApiBase serviceImpl)
    {
      return grpc::ServerServiceDefinition.CreateBuilder()
          .AddMethod(__Method_GetVersion, serviceImpl.GetVersion)
          .AddMethod(__Method_GetLatestVersion, serviceImpl.GetLatestVersion)
          .AddMethod(__Method_AdvancedConfigGet, serviceImpl.AdvancedConfigGet)
          .AddMethod(__Method_AdvancedConfigSet, serviceImpl.AdvancedConfigSet)
          .AddMethod(__Method_CameraEnum, serviceImpl.CameraEnum)
          .AddMethod(__Method_CameraChange, serviceImpl.CameraChange)
          .AddMethod(__Method_CameraFrame, serviceImpl.CameraFrame)
          .AddMethod(__Method_CameraDetectRangeGet, serviceImpl.CameraDetectRangeGet)
          .AddMethod(__Method_CameraDetectRangeSet, serviceImpl.CameraDetectRangeSet)
          .AddMethod(__Method_DeviceGetInfo, serviceImpl.DeviceGetInfo)
          .AddMethod(__Method_DeviceFreeTrial, serviceImpl.DeviceFreeTrial)
          .AddMethod(__Method_DeviceActivate, serviceImpl.DeviceActivate)
          .AddMethod(__Method_DeviceShopChange, serviceImpl.DeviceShopChange)
          .AddMethod(__Method_AiPushWeight, serviceImpl.AiPushWeight)
          .AddMethod(__Method_AiImageDetectIgnoreSet, serviceImpl.AiImageDetectIgnoreSet)
          .AddMethod(__Method_AiListenResult, serviceImpl.AiListenResult)
          .AddMethod(__Method_AiRegisterResultCallback, serviceImpl.AiRegisterResultCallback)
          .AddMethod(__Method_AiUnsafeMatching, serviceImpl.AiUnsafeMatching)
          .AddMethod(__Method_AiLearning, serviceImpl.AiLearning)
          .AddMethod(__Method_AiFastLearning, serviceImpl.AiFastLearning)
          .AddMethod(__Method_SkuFeatQueryImage, serviceImpl.SkuFeatQueryImage)
          .AddMethod(__Method_SkuFeatQuery, serviceImpl.SkuFeatQuery)
          .AddMethod(__Method_SkuFeatRemove, serviceImpl.SkuFeatRemove)
          .AddMethod(__Method_SkuFeatClear, serviceImpl.SkuFeatClear)
          .AddMethod(__Method_LearnDataImport, serviceImpl.LearnDataImport)
          .AddMethod(__Method_LearnDataExport, serviceImpl.LearnDataExport)
          .AddMethod(__Method_LearnDataUpload, serviceImpl.LearnDataUpload)
          .AddMethod(__Method_LearnDataClear, serviceImpl.LearnDataClear)
          .AddMethod(__Method_AlgoModelEnum, serviceImpl.AlgoModelEnum)
          .AddMethod(__Method_AlgoModelChange, serviceImpl.AlgoModelChange)
          .AddMethod(__Method_SkuDataImport, serviceImpl.SkuDataImport)
          .AddMethod(__Method_SkuDataDelete, serviceImpl.SkuDataDelete)
          .AddMethod(__Method_SkuDataIconMatch, serviceImpl.SkuDataIconMatch)
          .AddMethod(__Method_AutoSyncGetSelfInfo, serviceImpl.AutoSyncGetSelfInfo)
          .AddMethod(__Method_AutoSyncGetGroupsInfo, serviceImpl.AutoSyncGetGroupsInfo)
          .AddMethod(__Method_AutoSyncRemoveDevice, serviceImpl.AutoSyncRemoveDevice)
          .AddMethod(__Method_AutoSyncJoinGroup, serviceImpl.AutoSyncJoinGroup)
          .AddMethod(__Method_AutoSyncExitGroup, serviceImpl.AutoSyncExitGroup)
          .AddMethod(__Method_AutoSyncSetIntervalTime, serviceImpl.AutoSyncSetIntervalTime)
          .AddMethod(__Method_AutoSyncUpdateDataSyncRule, serviceImpl.AutoSyncUpdateDataSyncRule)
          .AddMethod(__Method_AutoSyncCreateGroup, serviceImpl.AutoSyncCreateGroup)
          .AddMethod(__Method_AutoSyncUpdateGroupName, serviceImpl.AutoSyncUpdateGroupName).Build();
    }

    /// <summary>Register service method with the service binder with interceptors.</summary>
    /// <param name="serviceBinder">The service binder to add methods to.</param>
    /// <param name="serviceImpl">An object implementing the server-side handling logic.</param>
    [global::System.CodeDom.Compiler.GeneratedCode("grpc_csharp_plugin", null)]
    public static void BindService(grpc::ServiceBinderBase serviceBinder, JalsaDexApiBase serviceImpl)
    {
      serviceBinder.AddMethod(__Method_GetVersion, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.GetVersionParams, global::Solvinix.JalsaDexPb.GetVersionReply>(serviceImpl.GetVersion));
      serviceBinder.AddMethod(__Method_GetLatestVersion, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.GetLatestVersionParams, global::Solvinix.JalsaDexPb.GetLatestVersionReply>(serviceImpl.GetLatestVersion));
      serviceBinder.AddMethod(__Method_AdvancedConfigGet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AdvancedConfigGetParams, global::Solvinix.JalsaDexPb.AdvancedConfigGetReply>(serviceImpl.AdvancedConfigGet));
      serviceBinder.AddMethod(__Method_AdvancedConfigSet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AdvancedConfigSetParams, global::Solvinix.JalsaDexPb.AdvancedConfigSetReply>(serviceImpl.AdvancedConfigSet));
      serviceBinder.AddMethod(__Method_CameraEnum, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.CameraEnumParams, global::Solvinix.JalsaDexPb.CameraEnumReply>(serviceImpl.CameraEnum));
      serviceBinder.AddMethod(__Method_CameraChange, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.CameraChangeParams, global::Solvinix.JalsaDexPb.CameraChangeReply>(serviceImpl.CameraChange));
      serviceBinder.AddMethod(__Method_CameraFrame, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.CameraFrameParams, global::Solvinix.JalsaDexPb.CameraFrameReply>(serviceImpl.CameraFrame));
      serviceBinder.AddMethod(__Method_CameraDetectRangeGet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.CameraDetectRangeGetParams, global::Solvinix.JalsaDexPb.CameraDetectRangeGetReply>(serviceImpl.CameraDetectRangeGet));
      serviceBinder.AddMethod(__Method_CameraDetectRangeSet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.CameraDetectRangeSetParams, global::Solvinix.JalsaDexPb.CameraDetectRangeSetReply>(serviceImpl.CameraDetectRangeSet));
      serviceBinder.AddMethod(__Method_DeviceGetInfo, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.DeviceGetInfoParams, global::Solvinix.JalsaDexPb.DeviceGetInfoReply>(serviceImpl.DeviceGetInfo));
      serviceBinder.AddMethod(__Method_DeviceFreeTrial, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.DeviceFreeTrialParams, global::Solvinix.JalsaDexPb.DeviceFreeTrialReply>(serviceImpl.DeviceFreeTrial));
      serviceBinder.AddMethod(__Method_DeviceActivate, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.DeviceActivateParams, global::Solvinix.JalsaDexPb.DeviceActivateReply>(serviceImpl.DeviceActivate));
      serviceBinder.AddMethod(__Method_DeviceShopChange, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.DeviceShopChangeParams, global::Solvinix.JalsaDexPb.DeviceShopChangeReply>(serviceImpl.DeviceShopChange));
      serviceBinder.AddMethod(__Method_AiPushWeight, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AiPushWeightParams, global::Solvinix.JalsaDexPb.AiPushWeightReply>(serviceImpl.AiPushWeight));
      serviceBinder.AddMethod(__Method_AiImageDetectIgnoreSet, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AiImageDetectIgnoreSetParams, global::Solvinix.JalsaDexPb.AiImageDetectIgnoreSetReply>(serviceImpl.AiImageDetectIgnoreSet));
      serviceBinder.AddMethod(__Method_AiListenResult, serviceImpl == null ? null : new grpc::ServerStreamingServerMethod<global::Solvinix.JalsaDexPb.AiListenResultParams, global::Solvinix.JalsaDexPb.AiListenResultReply>(serviceImpl.AiListenResult));
      serviceBinder.AddMethod(__Method_AiRegisterResultCallback, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AiRegisterResultCallbackParams, global::Solvinix.JalsaDexPb.AiRegisterResultCallbackReply>(serviceImpl.AiRegisterResultCallback));
      serviceBinder.AddMethod(__Method_AiUnsafeMatching, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AiPushWeightParams, global::Solvinix.JalsaDexPb.AiListenResultReply>(serviceImpl.AiUnsafeMatching));
      serviceBinder.AddMethod(__Method_AiLearning, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AiLearningParams, global::Solvinix.JalsaDexPb.AiLearningReply>(serviceImpl.AiLearning));
      serviceBinder.AddMethod(__Method_AiFastLearning, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AiFastLearningParams, global::Solvinix.JalsaDexPb.AiFastLearningReply>(serviceImpl.AiFastLearning));
      serviceBinder.AddMethod(__Method_SkuFeatQueryImage, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.SkuFeatQueryImageParams, global::Solvinix.JalsaDexPb.SkuFeatQueryImageReply>(serviceImpl.SkuFeatQueryImage));
      serviceBinder.AddMethod(__Method_SkuFeatQuery, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.SkuFeatQueryParams, global::Solvinix.JalsaDexPb.SkuFeatQueryReply>(serviceImpl.SkuFeatQuery));
      serviceBinder.AddMethod(__Method_SkuFeatRemove, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.SkuFeatRemoveParams, global::Solvinix.JalsaDexPb.SkuFeatRemoveReply>(serviceImpl.SkuFeatRemove));
      serviceBinder.AddMethod(__Method_SkuFeatClear, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.SkuFeatClearParams, global::Solvinix.JalsaDexPb.SkuFeatClearReply>(serviceImpl.SkuFeatClear));
      serviceBinder.AddMethod(__Method_LearnDataImport, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.LearnDataImportParams, global::Solvinix.JalsaDexPb.LearnDataImportReply>(serviceImpl.LearnDataImport));
      serviceBinder.AddMethod(__Method_LearnDataExport, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.LearnDataExportParams, global::Solvinix.JalsaDexPb.LearnDataExportReply>(serviceImpl.LearnDataExport));
      serviceBinder.AddMethod(__Method_LearnDataUpload, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.LearnDataUploadParams, global::Solvinix.JalsaDexPb.LearnDataUploadReply>(serviceImpl.LearnDataUpload));
      serviceBinder.AddMethod(__Method_LearnDataClear, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.LearnDataClearParams, global::Solvinix.JalsaDexPb.LearnDataClearReply>(serviceImpl.LearnDataClear));
      serviceBinder.AddMethod(__Method_AlgoModelEnum, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AlgoModelEnumParams, global::Solvinix.JalsaDexPb.AlgoModelEnumReply>(serviceImpl.AlgoModelEnum));
      serviceBinder.AddMethod(__Method_AlgoModelChange, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AlgoModelChangeParams, global::Solvinix.JalsaDexPb.AlgoModelChangeReply>(serviceImpl.AlgoModelChange));
      serviceBinder.AddMethod(__Method_SkuDataImport, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.SkuDataImportParams, global::Solvinix.JalsaDexPb.SkuDataImportReply>(serviceImpl.SkuDataImport));
      serviceBinder.AddMethod(__Method_SkuDataDelete, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.SkuDataDeleteParams, global::Solvinix.JalsaDexPb.SkuDataDeleteReply>(serviceImpl.SkuDataDelete));
      serviceBinder.AddMethod(__Method_SkuDataIconMatch, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.SkuDataIconMatchParams, global::Solvinix.JalsaDexPb.SkuDataIconMatchReply>(serviceImpl.SkuDataIconMatch));
      serviceBinder.AddMethod(__Method_AutoSyncGetSelfInfo, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AutoSyncGetSelfInfoParams, global::Solvinix.JalsaDexPb.AutoSyncGetSelfInfoReply>(serviceImpl.AutoSyncGetSelfInfo));
      serviceBinder.AddMethod(__Method_AutoSyncGetGroupsInfo, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AutoSyncGetGroupsInfoParams, global::Solvinix.JalsaDexPb.AutoSyncGetGroupsInfoReply>(serviceImpl.AutoSyncGetGroupsInfo));
      serviceBinder.AddMethod(__Method_AutoSyncRemoveDevice, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceParams, global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceReply>(serviceImpl.AutoSyncRemoveDevice));
      serviceBinder.AddMethod(__Method_AutoSyncJoinGroup, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AutoSyncJoinGroupParams, global::Solvinix.JalsaDexPb.AutoSyncJoinGroupReply>(serviceImpl.AutoSyncJoinGroup));
      serviceBinder.AddMethod(__Method_AutoSyncExitGroup, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AutoSyncExitGroupParams, global::Solvinix.JalsaDexPb.AutoSyncExitGroupReply>(serviceImpl.AutoSyncExitGroup));
      serviceBinder.AddMethod(__Method_AutoSyncSetIntervalTime, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeParams, global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeReply>(serviceImpl.AutoSyncSetIntervalTime));
      serviceBinder.AddMethod(__Method_AutoSyncUpdateDataSyncRule, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleParams, global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleReply>(serviceImpl.AutoSyncUpdateDataSyncRule));
      serviceBinder.AddMethod(__Method_AutoSyncCreateGroup, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AutoSyncCreateGroupParams, global::Solvinix.JalsaDexPb.AutoSyncCreateGroupReply>(serviceImpl.AutoSyncCreateGroup));
      serviceBinder.AddMethod(__Method_AutoSyncUpdateGroupName, serviceImpl == null ? null : new grpc::UnaryServerMethod<global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameParams, global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameReply>(serviceImpl.AutoSyncUpdateGroupName));
    }
  }
}
#endregion

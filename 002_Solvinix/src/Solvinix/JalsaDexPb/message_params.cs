/*
 * Builds the protobuf file descriptor for this message set from an embedded base64 descriptor and
 * binds each message in it to a CLR type, parser and property names. It also defines
 * GetVersionParams, a message with no declared fields, so its only state is the set of unknown
 * fields kept from parsing or merging. Serializing runs WriteTo into WriteRawMessage and then the
 * IBufferMessage.InternalWriteTo method. Parsing runs through Parser or
 * MergeFrom(CodedInputStream) into ReadRawMessage and then InternalMergeFrom. Descriptor lookups
 * on the message depend on the static reflection class being initialized first, and that
 * initialization in turn builds MessageCommonReflection.Descriptor.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Solvinix.JalsaDexPb {

  /// <summary>Holder for reflection information generated from message_params.proto</summary>
  public static partial class MessageParamsReflection {
    #region Descriptor
    /// <summary>
    /// Returns the static field below, so the descriptor is built once when the class is first used
    /// and then shared by every caller, including each message's Descriptor property.
    /// </summary>
    public static pbr::FileDescriptor Descriptor => descriptor;
    /// <summary>
    /// FromGeneratedCode parses the decoded bytes as a descriptor, links them against the listed
    /// dependency, and attaches the CLR type info. The outer GeneratedClrTypeInfo takes no
    /// top-level enums or extensions (the two nulls) and one entry per message. That list must
    /// follow the message order in the descriptor, because each message finds itself by index in
    /// MessageTypes. In each entry, the string array names the C# properties in field order. The
    /// second array, used only by AdvancedConfigSetParams as "Value", names its oneof group.
    /// </summary>
    private static pbr::FileDescriptor descriptor = pbr::FileDescriptor.FromGeneratedCode(
  global::System.Convert.FromBase64String(
  string.Concat(
    "ChRtZXNzYWdlX3BhcmFtcy5wcm90bxINc2FucWluZ25pYW9wYhoUbWVzc2Fn",
    "ZV9jb21tb24ucHJvdG8iEgoQR2V0VmVyc2lvblBhcmFtcyIYChZHZXRMYXRl",
    "c3RWZXJzaW9uUGFyYW1zIkgKF0FkdmFuY2VkQ29uZmlnR2V0UGFyYW1zEi0K",
    "A2tleRgBIAEoDjIgLnNhbnFpbmduaWFvcGIuQWR2YW5jZWRDb25maWdLZXki",
    "iAIKF0FkdmFuY2VkQ29uZmlnU2V0UGFyYW1zEi0KA2tleRgBIAEoDjIgLnNh",
    "bnFpbmduaWFvcGIuQWR2YW5jZWRDb25maWdLZXkSEwoJZG91YmxlVmFsGAIg",
    "ASgBSAASEgoIZmxvYXRWYWwYAyABKAJIABISCghpbnQzMlZhbBgEIAEoBUgA",
    "EhIKCGludDY0VmFsGAUgASgDSAASEwoJdWludDMyVmFsGAYgASgNSAASEwoJ",
    "dWludDY0VmFsGAcgASgESAASEQoHYm9vbFZhbBgIIAEoCEgAEhMKCXN0cmlu",
    "Z1ZhbBgJIAEoCUgAEhIKCGJ5dGVzVmFsGAogASgMSABCBwoFdmFsdWUiEgoQ",
    "Q2FtZXJhRW51bVBhcmFtcyJdChJDYW1lcmFDaGFuZ2VQYXJhbXMSCgoCaWQY",
    "ASABKAkSOwoOcmVzb2x1dGlvbkluZm8YAiABKAsyIy5zYW5xaW5nbmlhb3Bi",
    "LkNhbWVyYVJlc29sdXRpb25JbmZvIhMKEUNhbWVyYUZyYW1lUGFyYW1zIk0K",
    "GkNhbWVyYURldGVjdFJhbmdlR2V0UGFyYW1zEhYKDm1heFJlbmRlcldpZHRo",
    "GAEgASgNEhcKD21heFJlbmRlckhlaWdodBgCIAEoDSJ6ChpDYW1lcmFEZXRl",
    "Y3RSYW5nZVNldFBhcmFtcxITCgtyZW5kZXJXaWR0aBgBIAEoDRIUCgxyZW5k",
    "ZXJIZWlnaHQYAiABKA0SMQoHZG90TGlzdBgDIAMoCzIgLnNhbnFpbmduaWFv",
    "cGIuUGxhbmVQb3NpdGlvbkluZm8iFQoTRGV2aWNlR2V0SW5mb1BhcmFtcyIX",
    "ChVEZXZpY2VGcmVlVHJpYWxQYXJhbXMiUwoURGV2aWNlQWN0aXZhdGVQYXJh",
    "bXMSFAoMYWN0aXZhdGVDb2RlGAEgASgJEiUKBHNob3AYAiABKAsyFy5zYW5x",
    "aW5nbmlhb3BiLlNob3BJbmZvIkMKFkRldmljZVNob3BDaGFuZ2VQYXJhbXMS",
    "KQoIc2hvcEluZm8YASABKAsyFy5zYW5xaW5nbmlhb3BiLlNob3BJbmZvIoEB",
    "ChJBaVB1c2hXZWlnaHRQYXJhbXMSDgoGd2VpZ2h0GAEgASgFEisKBnN0YXR1",
    "cxgCIAEoDjIbLnNhbnFpbmduaWFvcGIuV2VpZ2h0U3RhdHVzEhUKDWZvcmNl",
    "TWF0Y2hpbmcYAyABKAgSFwoPdHJhbnNwYXJlbnREYXRhGAQgASgJIh4KHEFp",
    "SW1hZ2VEZXRlY3RJZ25vcmVTZXRQYXJhbXMiFgoUQWlMaXN0ZW5SZXN1bHRQ",
    "YXJhbXMiLQoeQWlSZWdpc3RlclJlc3VsdENhbGxiYWNrUGFyYW1zEgsKA3Vy",
    "bBgBIAEoCSKnAQoQQWlMZWFybmluZ1BhcmFtcxIKCgJpZBgBIAEoAxIjCgNz",
    "a3UYAiABKAsyFi5zYW5xaW5nbmlhb3BiLlNrdUluZm8SMQoMbGVhcm5pbmdN",
    "b2RlGAMgASgOMhsuc2FucWluZ25pYW9wYi5MZWFybmluZ01vZGUSLwoLc2t1",
    "U2FsZUluZm8YBCABKAsyGi5zYW5xaW5nbmlhb3BiLlNrdVNhbGVJbmZvIjsK",
    "FEFpRmFzdExlYXJuaW5nUGFyYW1zEiMKA3NrdRgBIAEoCzIWLnNhbnFpbmdu",
    "aWFvcGIuU2t1SW5mbyI+ChdTa3VGZWF0UXVlcnlJbWFnZVBhcmFtcxIjCgNz",
    "a3UYASABKAsyFi5zYW5xaW5nbmlhb3BiLlNrdUluZm8iPQoSU2t1RmVhdFF1",
    "ZXJ5UGFyYW1zEicKB3NrdUxpc3QYASADKAsyFi5zYW5xaW5nbmlhb3BiLlNr",
    "dUluZm8iRgoTU2t1RmVhdFJlbW92ZVBhcmFtcxIjCgNza3UYASABKAsyFi5z",
    "YW5xaW5nbmlhb3BiLlNrdUluZm8SCgoCaWQYAiABKAMiPQoSU2t1RmVhdENs",
    "ZWFyUGFyYW1zEicKB3NrdUxpc3QYASADKAsyFi5zYW5xaW5nbmlhb3BiLlNr",
    "dUluZm8iVwoVTGVhcm5EYXRhSW1wb3J0UGFyYW1zEjAKBG1vZGUYASABKA4y",
    "Ii5zYW5xaW5nbmlhb3BiLkxlYXJuRGF0YUltcG9ydE1vZGUSDAoEZGF0YRgC",
    "IAEoDCJgChVMZWFybkRhdGFFeHBvcnRQYXJhbXMSMAoEbW9kZRgBIAEoDjIi",
    "LnNhbnFpbmduaWFvcGIuTGVhcm5EYXRhRXhwb3J0TW9kZRIVCg1ub2RlVGlt",
    "ZXN0YW1wGAIgASgDIhcKFUxlYXJuRGF0YVVwbG9hZFBhcmFtcyIWChRMZWFy",
    "bkRhdGFDbGVhclBhcmFtcyIVChNBbGdvTW9kZWxFbnVtUGFyYW1zIiUKFUFs",
    "Z29Nb2RlbENoYW5nZVBhcmFtcxIMCgRjb2RlGAEgASgNInQKE1NrdURhdGFJ",
    "bXBvcnRQYXJhbXMSLgoEbW9kZRgBIAEoDjIgLnNhbnFpbmduaWFvcGIuU2t1",
    "RGF0YUltcG9ydE1vZGUSLQoHc2t1TGlzdBgCIAMoCzIcLnNhbnFpbmduaWFv",
    "cGIuU2t1U3RhdHVzSW5mbyI+ChNTa3VEYXRhRGVsZXRlUGFyYW1zEicKB3Nr",
    "dUxpc3QYASADKAsyFi5zYW5xaW5nbmlhb3BiLlNrdUluZm8iQQoWU2t1RGF0",
    "YUljb25NYXRjaFBhcmFtcxInCgdza3VMaXN0GAEgAygLMhYuc2FucWluZ25p",
    "YW9wYi5Ta3VJbmZvIhsKGUF1dG9TeW5jR2V0U2VsZkluZm9QYXJhbXMiHQob",
    "QXV0b1N5bmNHZXRHcm91cHNJbmZvUGFyYW1zIj8KGkF1dG9TeW5jUmVtb3Zl",
    "RGV2aWNlUGFyYW1zEg8KB2dyb3VwSUQYASABKAkSEAoIZGV2aWNlU04YAiAB",
    "KAkiPQoXQXV0b1N5bmNKb2luR3JvdXBQYXJhbXMSDwoHZ3JvdXBJRBgBIAEo",
    "CRIRCglncm91cE5hbWUYAiABKAkiGQoXQXV0b1N5bmNFeGl0R3JvdXBQYXJh",
    "bXMiVAodQXV0b1N5bmNTZXRJbnRlcnZhbFRpbWVQYXJhbXMSGQoRYnJvYWRj",
    "YXN0SW50ZXJ2YWwYASABKA0SGAoQZGF0YVN5bmNJbnRlcnZhbBgCIAEoDSLT",
    "AQogQXV0b1N5bmNVcGRhdGVEYXRhU3luY1J1bGVQYXJhbXMSOQoMZGF0YVN5",
    "bmNSdWxlGAEgASgOMiMuc2FucWluZ25pYW9wYi5BdXRvU3luY0RhdGFTeW5j",
    "UnVsZRI4CgxkYXRhUHVsbFJ1bGUYAiABKA4yIi5zYW5xaW5nbmlhb3BiLkxl",
    "YXJuRGF0YUV4cG9ydE1vZGUSOgoOZGF0YUltcG9ydFJ1bGUYAyABKA4yIi5z",
    "YW5xaW5nbmlhb3BiLkxlYXJuRGF0YUltcG9ydE1vZGUiLgoZQXV0b1N5bmND",
    "cmVhdGVHcm91cFBhcmFtcxIRCglncm91cE5hbWUYASABKAkiMgodQXV0b1N5",
    "bmNVcGRhdGVHcm91cE5hbWVQYXJhbXMSEQoJZ3JvdXBOYW1lGAEgASgJQkQK",
    "GGNvbS5zaXhlbHAuc2FucWluZ25pYW9wYlABWg8uO3NhbnFpbmduaWFvcGKq",
    "AhRTaXhlbHAuU2FuUWluZ05pYW9QYmIGcHJvdG8z"))
      , new pbr::FileDescriptor[] { global::Solvinix.JalsaDexPb.MessageCommonReflection.Descriptor, },
      new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.GetVersionParams), global::Solvinix.JalsaDexPb.GetVersionParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.GetLatestVersionParams), global::Solvinix.JalsaDexPb.GetLatestVersionParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AdvancedConfigGetParams), global::Solvinix.JalsaDexPb.AdvancedConfigGetParams.Parser, new[]{ "Key" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AdvancedConfigSetParams), global::Solvinix.JalsaDexPb.AdvancedConfigSetParams.Parser, new[]{ "Key", "DoubleVal", "FloatVal", "Int32Val", "Int64Val", "Uint32Val", "Uint64Val", "BoolVal", "StringVal", "BytesVal" }, new[]{ "Value" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraEnumParams), global::Solvinix.JalsaDexPb.CameraEnumParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraChangeParams), global::Solvinix.JalsaDexPb.CameraChangeParams.Parser, new[]{ "Id", "ResolutionInfo" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraFrameParams), global::Solvinix.JalsaDexPb.CameraFrameParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraDetectRangeGetParams), global::Solvinix.JalsaDexPb.CameraDetectRangeGetParams.Parser, new[]{ "MaxRenderWidth", "MaxRenderHeight" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraDetectRangeSetParams), global::Solvinix.JalsaDexPb.CameraDetectRangeSetParams.Parser, new[]{ "RenderWidth", "RenderHeight", "DotList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceGetInfoParams), global::Solvinix.JalsaDexPb.DeviceGetInfoParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceFreeTrialParams), global::Solvinix.JalsaDexPb.DeviceFreeTrialParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceActivateParams), global::Solvinix.JalsaDexPb.DeviceActivateParams.Parser, new[]{ "ActivateCode", "Shop" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceShopChangeParams), global::Solvinix.JalsaDexPb.DeviceShopChangeParams.Parser, new[]{ "ShopInfo" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiPushWeightParams), global::Solvinix.JalsaDexPb.AiPushWeightParams.Parser, new[]{ "Weight", "Status", "ForceMatching", "TransparentData" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiImageDetectIgnoreSetParams), global::Solvinix.JalsaDexPb.AiImageDetectIgnoreSetParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiListenResultParams), global::Solvinix.JalsaDexPb.AiListenResultParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiRegisterResultCallbackParams), global::Solvinix.JalsaDexPb.AiRegisterResultCallbackParams.Parser, new[]{ "Url" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiLearningParams), global::Solvinix.JalsaDexPb.AiLearningParams.Parser, new[]{ "Id", "Sku", "LearningMode", "SkuSaleInfo" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AiFastLearningParams), global::Solvinix.JalsaDexPb.AiFastLearningParams.Parser, new[]{ "Sku" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatQueryImageParams), global::Solvinix.JalsaDexPb.SkuFeatQueryImageParams.Parser, new[]{ "Sku" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatQueryParams), global::Solvinix.JalsaDexPb.SkuFeatQueryParams.Parser, new[]{ "SkuList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatRemoveParams), global::Solvinix.JalsaDexPb.SkuFeatRemoveParams.Parser, new[]{ "Sku", "Id" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatClearParams), global::Solvinix.JalsaDexPb.SkuFeatClearParams.Parser, new[]{ "SkuList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataImportParams), global::Solvinix.JalsaDexPb.LearnDataImportParams.Parser, new[]{ "Mode", "Data" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataExportParams), global::Solvinix.JalsaDexPb.LearnDataExportParams.Parser, new[]{ "Mode", "NodeTimestamp" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataUploadParams), global::Solvinix.JalsaDexPb.LearnDataUploadParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.LearnDataClearParams), global::Solvinix.JalsaDexPb.LearnDataClearParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AlgoModelEnumParams), global::Solvinix.JalsaDexPb.AlgoModelEnumParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AlgoModelChangeParams), global::Solvinix.JalsaDexPb.AlgoModelChangeParams.Parser, new[]{ "Code" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuDataImportParams), global::Solvinix.JalsaDexPb.SkuDataImportParams.Parser, new[]{ "Mode", "SkuList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuDataDeleteParams), global::Solvinix.JalsaDexPb.SkuDataDeleteParams.Parser, new[]{ "SkuList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuDataIconMatchParams), global::Solvinix.JalsaDexPb.SkuDataIconMatchParams.Parser, new[]{ "SkuList" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncGetSelfInfoParams), global::Solvinix.JalsaDexPb.AutoSyncGetSelfInfoParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncGetGroupsInfoParams), global::Solvinix.JalsaDexPb.AutoSyncGetGroupsInfoParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceParams), global::Solvinix.JalsaDexPb.AutoSyncRemoveDeviceParams.Parser, new[]{ "GroupID", "DeviceSN" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncJoinGroupParams), global::Solvinix.JalsaDexPb.AutoSyncJoinGroupParams.Parser, new[]{ "GroupID", "GroupName" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncExitGroupParams), global::Solvinix.JalsaDexPb.AutoSyncExitGroupParams.Parser, null, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeParams), global::Solvinix.JalsaDexPb.AutoSyncSetIntervalTimeParams.Parser, new[]{ "BroadcastInterval", "DataSyncInterval" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleParams), global::Solvinix.JalsaDexPb.AutoSyncUpdateDataSyncRuleParams.Parser, new[]{ "DataSyncRule", "DataPullRule", "DataImportRule" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncCreateGroupParams), global::Solvinix.JalsaDexPb.AutoSyncCreateGroupParams.Parser, new[]{ "GroupName" }, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameParams), global::Solvinix.JalsaDexPb.AutoSyncUpdateGroupNameParams.Parser, new[]{ "GroupName" }, null, null, null, null)
        }));
    #endregion

  }
  #region Messages
  /// <summary>
  /// @命名空间 com.solvinix.jalsadexpb
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class GetVersionParams : pb::IMessage<GetVersionParams>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared by all callers; the factory lambda makes a fresh empty instance for every parse, so
    /// the parser holds no per-message state.
    /// </summary>
    private static readonly pb::MessageParser<GetVersionParams> _parser = new pb::MessageParser<GetVersionParams>(() => new GetVersionParams());
    /// <summary>
    /// Stays null until a merge or copy supplies fields; every method below checks for null before
    /// using it, and null stands for no unknown fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>
    /// Entry point for parsing bytes or streams into new GetVersionParams instances, backed by the
    /// single static parser above.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GetVersionParams> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 is the first message in the file descriptor, which pairs with the first
      // GeneratedClrTypeInfo entry, GetVersionParams, in the list above.
      get { return global::Solvinix.JalsaDexPb.MessageParamsReflection.Descriptor.MessageTypes[0]; }
    }

    /// <summary>
    /// Explicit IMessage implementation so code holding the message through the interface gets the
    /// same descriptor as the static property.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetVersionParams() {
      // Runs the partial hook for every construction, including copies made through the copy
      // constructor, since that constructor chains here.
      OnConstruction();
    }

    /// <summary>
    /// Partial method with no body here; if no other part of the partial class implements it, calls
    /// to it do nothing.
    /// </summary>
    partial void OnConstruction();

    /// <summary>
    /// Chaining to this() keeps OnConstruction running for copies before the unknown fields are
    /// copied across.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetVersionParams(GetVersionParams other) : this() {
      // Gives the copy its own unknown field set built from the source's, so later merges into one
      // instance don't show up in the other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GetVersionParams Clone() {
      // Produces a copy through the copy constructor, so Clone and new GetVersionParams(other)
      // behave the same.
      return new GetVersionParams(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast turns any non-GetVersionParams argument into null, which the typed overload
      // then reports as not equal.
      return Equals(other as GetVersionParams);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GetVersionParams other) {
      // A null argument is never equal, even when this instance has no unknown fields.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same-reference shortcut avoids comparing the unknown field sets.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // With no declared fields, equality rests only on the unknown fields; the static
      // object.Equals treats two null sets as equal, so any two freshly built instances compare
      // equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1, so every instance without unknown fields hashes to 1; this matches Equals
      // treating all such instances as equal.
      int hash = 1;
      // Mixes in the unknown fields only when present, keeping hashes consistent with the
      // null-equals-null case in Equals.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text for debugging; the DebuggerDisplay attribute on the class
      // uses this same output.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Public write path; it hands the stream to the buffer-based writer instead of writing fields
    /// here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into IBufferMessage.InternalWriteTo below with a write context
      // over the stream.
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Emits the message body for both stream and buffer output, and is the only place where bytes
    /// are written.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writing the kept unknown fields back out means a parse-then-write round trip keeps data
      // this type doesn't declare.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must agree with InternalWriteTo byte for byte, since callers use it to size length prefixes
    /// and buffers.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // With no declared fields, the size is just the unknown fields' size; an instance without
      // any encodes to zero bytes.
      int size = 0;
      // Skipped when null, matching the write path that emits nothing in that case.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      // For example, a freshly built instance returns 0 here, and WriteTo writes nothing for it.
      return size;
    }

    /// <summary>
    /// Merge semantics: this instance keeps its own unknown fields and gains those of the other
    /// message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GetVersionParams other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // UnknownFieldSet.MergeFrom returns the combined set, which is stored back because the field
      // may have started out null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Public parse path; it reads one message body from the stream into this instance rather than
    /// replacing it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage calls back into IBufferMessage.InternalMergeFrom below with a parse context
      // over the stream.
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// Reads fields until the input or the current length limit ends; since this message declares
    /// no fields, nothing is mapped to properties.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      // Holds each tag only for the loop test; the parse context keeps the last tag read, which
      // MergeFieldFrom uses.
      uint tag;
      // ReadTag returns 0 at the end of input or of the enclosing message's length limit, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
        // Every tag falls through to unknown fields, so all incoming data is kept and later
        // written back by InternalWriteTo.
        _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
      }
    }
  }
  #endregion
}
#endregion Designer generated code

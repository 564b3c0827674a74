#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Solvinix.JalsaDexPb {

  /// <summary>Holder for reflection information generated from message_common.proto</summary>
  public static class MessageCommonReflection {

    #region Descriptor
    /// <summary>File descriptor for message_common.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The static constructor always runs before this getter can execute, so callers never see an
      // unset descriptor after initialization succeeds. If the constructor throws, for example on
      // a malformed base64 chunk or descriptor bytes that do not match the type list, every later
      // access to any static member of this class throws TypeInitializationException instead.
      get { return descriptor; }
    }
    /// <summary>
    /// Only the static constructor assigns this field, and nothing resets it afterwards, so all
    /// callers share one descriptor instance for the life of the application domain.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// C# runs a static constructor at most once and blocks other threads until it finishes, so the
    /// descriptor is built exactly once even under concurrent first access. It runs lazily,
    /// triggered by the first use of any static member of this class.
    /// </summary>
    static MessageCommonReflection() {
      // string.Concat joins the chunks in order into one base64 string, and
      // Convert.FromBase64String turns it into the raw bytes of a serialized descriptor. Any
      // change to a chunk, including its position in the list, changes those bytes. A character
      // outside the base64 alphabet or bad padding makes FromBase64String throw FormatException,
      // which surfaces through the type initializer.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRtZXNzYWdlX2NvbW1vbi5wcm90bxINc2FucWluZ25pYW9wYiJICgtWZXJz",
            "aW9uSW5mbxIPCgdhcHBUeXBlGAEgASgNEg8KB3ZlcnNpb24YAiABKAkSFwoP",
            "aW50ZXJuYWxWZXJzaW9uGAMgASgJIlMKE1ZlcnNpb25Eb3dubG9hZEluZm8S",
            "LwoLdmVyc2lvbkluZm8YASABKAsyGi5zYW5xaW5nbmlhb3BiLlZlcnNpb25J",
            "bmZvEgsKA3VybBgDIAEoCSJSChRDYW1lcmFSZXNvbHV0aW9uSW5mbxINCgV3",
            "aWR0aBgBIAEoDRIOCgZoZWlnaHQYAiABKA0SCwoDZnBzGAMgASgNEg4KBmZv",
            "cm1hdBgEIAEoCSKJAQoKQ2FtZXJhSW5mbxIKCgJpZBgBIAEoCRIMCgRuYW1l",
            "GAIgASgJEg8KB3VzYlBhdGgYAyABKAkSDwoHc3lzUGF0aBgEIAEoCRI/ChJy",
            "ZXNvbHV0aW9uSW5mb0xpc3QYBSADKAsyIy5zYW5xaW5nbmlhb3BiLkNhbWVy",
            "YVJlc29sdXRpb25JbmZvIikKEVBsYW5lUG9zaXRpb25JbmZvEgkKAXgYASAB",
            "KA0SCQoBeRgCIAEoDSInCgpWZW5kb3JJbmZvEgwKBGNvZGUYASABKAkSCwoD",
            "a2V5GAIgASgJIlAKCFNob3BJbmZvEgwKBGNvZGUYASABKAkSDAoEbmFtZRgC",
            "IAEoCRISCgpzY2FsZUFsaWFzGAMgASgJEhQKDGV4dGVybmFsQ29kZRgEIAEo",
            "CSJ7CgxBY3RpdmF0ZUluZm8SFAoMYWN0aXZhdGVDb2RlGAEgASgJEhoKEmFj",
            "dGl2YXRlRXhwaXJlVGltZRgCIAEoAxI5ChBhY3RpdmF0ZUNvZGVUeXBlGAMg",
            "ASgOMh8uc2FucWluZ25pYW9wYi5BY3RpdmF0ZUNvZGVUeXBlIngKCkRldmlj",
            "ZUluZm8SEAoIZGV2aWNlU04YASABKAkSMQoMYWN0aXZhdGVJbmZvGAIgASgL",
            "Mhsuc2FucWluZ25pYW9wYi5BY3RpdmF0ZUluZm8SJQoEc2hvcBgDIAEoCzIX",
            "LnNhbnFpbmduaWFvcGIuU2hvcEluZm8iKwoNQWxnb01vZGVsSW5mbxIMCgRj",
            "b2RlGAEgASgNEgwKBG5hbWUYAiABKAkiNgoHU2t1SW5mbxIMCgRjb2RlGAEg",
            "ASgJEgwKBG5hbWUYAiABKAkSDwoHc3B1Q29kZRgDIAEoCSIsChBTa3VGZWF0",
            "SW1hZ2VJbmZvEgoKAmlkGAEgASgDEgwKBHBhdGgYAiABKAkiSAoRU2t1RmVh",
            "dE51bWJlckluZm8SIwoDc2t1GAEgASgLMhYuc2FucWluZ25pYW9wYi5Ta3VJ",
            "bmZvEg4KBm51bWJlchgCIAEoBCKeAQoLU2t1U2FsZUluZm8SDQoFc2FsZXMY",
            "ASABKAUSEQoJcHJpY2VVbml0GAIgASgFEg0KBXByaWNlGAMgASgFEhEKCXNh",
            "bGVQcmljZRgEIAEoBRIOCgZhbW91bnQYBSABKAUSDwoHYmFyQ29kZRgGIAEo",
            "CRIXCg9wcmljZUNoYW5nZU1vZGUYByABKAUSEQoJcHJpY2VUeXBlGAggASgF",
            "Il4KDVNrdVN0YXR1c0luZm8SIwoDc2t1GAEgASgLMhYuc2FucWluZ25pYW9w",
            "Yi5Ta3VJbmZvEigKBnN0YXR1cxgCIAEoDjIYLnNhbnFpbmduaWFvcGIuU2t1",
            "U3RhdHVzInMKC1NrdUljb25JbmZvEiMKA3NrdRgBIAEoCzIWLnNhbnFpbmdu",
            "aWFvcGIuU2t1SW5mbxIQCghpY29uTGlzdBgCIAMoCRITCgtrZXl3b3JkTGlz",
            "dBgDIAMoCRIYChBwcmVMZWFybmluZ0xhYmVsGAQgASgFIoQCChJBdXRvU3lu",
            "Y0RldmljZUluZm8SEAoIZGV2aWNlU04YASABKAkSEAoIaG9zdE5hbWUYAiAB",
            "KAkSLQoKc3lzdGVtVHlwZRgDIAEoDjIZLnNhbnFpbmduaWFvcGIuU3lzdGVt",
            "VHlwZRIRCglhbGdvTW9kZWwYBCABKA0SEwoLc2VydmljZVBvcnQYBSABKA0S",
            "EgoKaXBBZGRyTGlzdBgGIAMoCRI5CgxkYXRhU3luY1J1bGUYByABKA4yIy5z",
            "YW5xaW5nbmlhb3BiLkF1dG9TeW5jRGF0YVN5bmNSdWxlEg4KBnN0YXR1cxgI",
            "IAEoCBIUCgxsYXRlc3RQdWxsQXQYCSABKAQiiQEKEUF1dG9TeW5jR3JvdXBJ",
            "bmZvEg8KB2dyb3VwSUQYASABKAkSEQoJZ3JvdXBOYW1lGAIgASgJEhUKDWdy",
            "b3VwVXBkYXRlQXQYAyABKAQSOQoOZGV2aWNlSW5mb0xpc3QYBCADKAsyIS5z",
            "YW5xaW5nbmlhb3BiLkF1dG9TeW5jRGV2aWNlSW5mbypmCgpTeXN0ZW1UeXBl",
            "EhUKEVN5c3RlbVR5cGVVbmtub3duEAASFQoRU3lzdGVtVHlwZVdpbmRvd3MQ",
            "ARITCg9TeXN0ZW1UeXBlTGludXgQAhIVChFTeXN0ZW1UeXBlQW5kcm9pZBAD",
            "KogBChFWZXJzaW9uVXBkYXRlVHlwZRIcChhWZXJzaW9uVXBkYXRlVHlwZVVu",
            "a25vd24QABIdChlWZXJzaW9uVXBkYXRlVHlwZU9wdGlvbmFsEAESGgoWVmVy",
            "c2lvblVwZGF0ZVR5cGVRdWlldBACEhoKFlZlcnNpb25VcGRhdGVUeXBlRm9y",
            "Y2UQAyrtAwoRQWR2YW5jZWRDb25maWdLZXkSDgoKRGV0ZWN0TW9kZRAAEhQK",
            "EFdlaWdodERldGVjdE1vZGUQARIYChRXZWlnaHREZXRlY3RNaW5WYWx1ZRAC",
            "Eh4KGldlaWdodERldGVjdEFwcGVuZE1pblZhbHVlEAMSHgoaV2VpZ2h0RGV0",
            "ZWN0U3RhdHVzSnVkZ21lbnQQBBIbChdXZWlnaHREZXRlY3RDYW1lcmFEZWxh",
            "eRAFEhMKD0ltYWdlRGV0ZWN0TW9kZRAUEh4KGkltYWdlRGV0ZWN0SWdub3Jl",
            "VGhyZXNob2xkEBUSGwoXSW1hZ2VEZXRlY3RTdGFibGVOdW1iZXIQFhIeChpJ",
            "bWFnZURldGVjdFN0YWJsZVRocmVzaG9sZBAXEh4KGkltYWdlRGV0ZWN0UmVw",
            "ZWF0VGhyZXNob2xkEBgSFwoTSW1hZ2VEZXRlY3RJbnRlcnZhbBAZEhAKDE1h",
            "eE91dHB1dE51bRBkEhMKD1BlcmZvcm1hbmNlTW9kZRBlEhIKDlByZUxlYXJu",
            "U3dpdGNoEGYSEwoPTGl2ZUxlYXJuU3dpdGNoEGcSEgoORGVtb01vZGVTd2l0",
            "Y2gQaBISCg5CYWl6ZVRocmVzaG9sZBBpEhgKFEJhaXplVG9wT25lVGhyZXNo",
            "b2xkEGoqyQEKEEFjdGl2YXRlQ29kZVR5cGUSGwoXQWN0aXZhdGVDb2RlVHlw",
            "ZVVua25vd24QABIkCiBBY3RpdmF0ZUNvZGVUeXBlVGVzdExpbWl0T2ZmbGlu",
            "ZRABEiIKHkFjdGl2YXRlQ29kZVR5cGVUZXN0T25seU9ubGluZRACEiYKIkFj",
            "dGl2YXRlQ29kZVR5cGVGb3JtYWxMaW1pdE9mZmxpbmUQZBImCiJBY3RpdmF0",
            "ZUNvZGVUeXBlRm9ybWFsQWxsb3dPZmZsaW5lEGUqjAEKDFdlaWdodFN0YXR1",
            "cxIYChRXZWlnaHRTdGF0dXNVbnN0YWJsZRAAEhYKEldlaWdodFN0YXR1c1N0",
            "YWJsZRABEhUKEVdlaWdodFN0YXR1c1VuZGVyEAISGAoUV2VpZ2h0U3RhdHVz",
            "T3ZlcmZsb3cQAxIZChVXZWlnaHRTdGF0dXNFeGNlcHRpb24QBCpuCgxMZWFy",
            "bmluZ01vZGUSFgoSTGVhcm5pbmdNb2RlU2VhcmNoEAASGAoUTGVhcm5pbmdN",
            "b2RlU2hvcnRjdXQQARIWChJMZWFybmluZ01vZGVPdXRwdXQQAhIUChBMZWFy",
            "bmluZ01vZGVTa2lwEAMqSQoRU2t1RGF0YUltcG9ydE1vZGUSGQoVU2t1RGF0",
            "YUltcG9ydE1vZGVJbmNyEAASGQoVU2t1RGF0YUltcG9ydE1vZGVGdWxsEAEq",
            "awoJU2t1U3RhdHVzEhEKDVNrdVN0YXR1c05vbmUQABITCg9Ta3VTdGF0dXNO",
            "b3JtYWwQARIaChZTa3VTdGF0dXNUZW1wb3JhcnlMb2NrEAISGgoWU2t1U3Rh",
            "dHVzUGVybWFuZW50TG9jaxADKuMBChNMZWFybkRhdGFJbXBvcnRNb2RlEhsK",
            "F0xlYXJuRGF0YUltcG9ydE1vZGVGdWxsEAASHgoaTGVhcm5EYXRhSW1wb3J0",
            "TW9kZUluY3JTa3UQARIfChtMZWFybkRhdGFJbXBvcnRNb2RlSW5jckZlYXQQ",
            "AhIhCh1MZWFybkRhdGFJbXBvcnRNb2RlU3RyaWN0RnVsbBADEiQKIExlYXJu",
            "RGF0YUltcG9ydE1vZGVTdHJpY3RJbmNyU2t1EAQSJQohTGVhcm5EYXRhSW1w",
            "b3J0TW9kZVN0cmljdEluY3JGZWF0EAUqcwoTTGVhcm5EYXRhRXhwb3J0TW9k",
            "ZRIbChdMZWFybkRhdGFFeHBvcnRNb2RlRnVsbBAAEh4KGkxlYXJuRGF0YUV4",
            "cG9ydE1vZGVJbmNyU2t1EAESHwobTGVhcm5EYXRhRXhwb3J0TW9kZUluY3JG",
            "ZWF0EAIqngEKFEF1dG9TeW5jRGF0YVN5bmNSdWxlEh8KG0F1dG9TeW5jRGF0",
            "YVN5bmNSdWxlRGlzYWJsZRAAEh4KGkF1dG9TeW5jRGF0YVN5bmNSdWxlRHVw",
            "bGV4EAESIAocQXV0b1N5bmNEYXRhU3luY1J1bGVPbmx5U2VuZBACEiMKH0F1",
            "dG9TeW5jRGF0YVN5bmNSdWxlT25seVJlY2VpdmUQA0JEChhjb20uc2l4ZWxw",
            "LnNhbnFpbmduaWFvcGJQAVoPLjtzYW5xaW5nbmlhb3BiqgIUU2l4ZWxwLlNh",
            "blFpbmdOaWFvUGJiBnByb3RvMw=="));
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Solvinix.JalsaDexPb.SystemType), typeof(global::Solvinix.JalsaDexPb.VersionUpdateType), typeof(global::Solvinix.JalsaDexPb.AdvancedConfigKey), typeof(global::Solvinix.JalsaDexPb.ActivateCodeType), typeof(global::Solvinix.JalsaDexPb.WeightStatus), typeof(global::Solvinix.JalsaDexPb.LearningMode), typeof(global::Solvinix.JalsaDexPb.SkuDataImportMode), typeof(global::Solvinix.JalsaDexPb.SkuStatus), typeof(global::Solvinix.JalsaDexPb.LearnDataImportMode), typeof(global::Solvinix.JalsaDexPb.LearnDataExportMode), typeof(global::Solvinix.JalsaDexPb.AutoSyncDataSyncRule), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.VersionInfo), global::Solvinix.JalsaDexPb.VersionInfo.Parser, new[]{ "AppType", "Version", "InternalVersion" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.VersionDownloadInfo), global::Solvinix.JalsaDexPb.VersionDownloadInfo.Parser, new[]{ "VersionInfo", "Url" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraResolutionInfo), global::Solvinix.JalsaDexPb.CameraResolutionInfo.Parser, new[]{ "Width", "Height", "Fps", "Format" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.CameraInfo), global::Solvinix.JalsaDexPb.CameraInfo.Parser, new[]{ "Id", "Name", "UsbPath", "SysPath", "ResolutionInfoList" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.PlanePositionInfo), global::Solvinix.JalsaDexPb.PlanePositionInfo.Parser, new[]{ "X", "Y" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.VendorInfo), global::Solvinix.JalsaDexPb.VendorInfo.Parser, new[]{ "Code", "Key" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.ShopInfo), global::Solvinix.JalsaDexPb.ShopInfo.Parser, new[]{ "Code", "Name", "ScaleAlias", "ExternalCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.ActivateInfo), global::Solvinix.JalsaDexPb.ActivateInfo.Parser, new[]{ "ActivateCode", "ActivateExpireTime", "ActivateCodeType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.DeviceInfo), global::Solvinix.JalsaDexPb.DeviceInfo.Parser, new[]{ "DeviceSN", "ActivateInfo", "Shop" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AlgoModelInfo), global::Solvinix.JalsaDexPb.AlgoModelInfo.Parser, new[]{ "Code", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuInfo), global::Solvinix.JalsaDexPb.SkuInfo.Parser, new[]{ "Code", "Name", "SpuCode" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatImageInfo), global::Solvinix.JalsaDexPb.SkuFeatImageInfo.Parser, new[]{ "Id", "Path" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuFeatNumberInfo), global::Solvinix.JalsaDexPb.SkuFeatNumberInfo.Parser, new[]{ "Sku", "Number" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuSaleInfo), global::Solvinix.JalsaDexPb.SkuSaleInfo.Parser, new[]{ "Sales", "PriceUnit", "Price", "SalePrice", "Amount", "BarCode", "PriceChangeMode", "PriceType" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuStatusInfo), global::Solvinix.JalsaDexPb.SkuStatusInfo.Parser, new[]{ "Sku", "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.SkuIconInfo), global::Solvinix.JalsaDexPb.SkuIconInfo.Parser, new[]{ "Sku", "IconList", "KeywordList", "PreLearningLabel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncDeviceInfo), global::Solvinix.JalsaDexPb.AutoSyncDeviceInfo.Parser, new[]{ "DeviceSN", "HostName", "SystemType", "AlgoModel", "ServicePort", "IpAddrList", "DataSyncRule", "Status", "LatestPullAt" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Solvinix.JalsaDexPb.AutoSyncGroupInfo), global::Solvinix.JalsaDexPb.AutoSyncGroupInfo.Parser, new[]{ "GroupID", "GroupName", "GroupUpdateAt", "DeviceInfoList" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code

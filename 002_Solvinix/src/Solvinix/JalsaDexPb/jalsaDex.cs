#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Solvinix.JalsaDexPb {

  #region Messages

  #region Enums
  public enum AutoSyncDataSyncRule {
    /// <summary>
    /// Zero is the proto3 default, so a message that never sets this field reads as Disable.
    /// </summary>
    [pbr::OriginalName("AutoSyncDataSyncRuleDisable")] Disable = 0,
    /// <summary>
    /// 双向
    /// </summary>
    [pbr::OriginalName("AutoSyncDataSyncRuleDuplex")] Duplex = 1,
    /// <summary>
    /// 单向发出
    /// </summary>
    [pbr::OriginalName("AutoSyncDataSyncRuleOnlySend")] OnlySend = 2,
    /// <summary>
    /// 单向接收
    /// </summary>
    [pbr::OriginalName("AutoSyncDataSyncRuleOnlyReceive")] OnlyReceive = 3,
  }

  public enum LearnDataExportMode {
    /// <summary>
    /// Full is the zero value, so an unset export mode means a full export.
    /// </summary>
    [pbr::OriginalName("LearnDataExportModeFull")] Full = 0,
    [pbr::OriginalName("LearnDataExportModeIncrSku")] IncrSku = 1,
    [pbr::OriginalName("LearnDataExportModeIncrFeat")] IncrFeat = 2,
  }

  public enum LearnDataImportMode {
    /// <summary>
    /// Values 0 to 2 share names with the export modes, and each Strict variant sits exactly 3
    /// above its plain counterpart, e.g. IncrSku 1 pairs with StrictIncrSku 4.
    /// </summary>
    [pbr::OriginalName("LearnDataImportModeFull")] Full = 0,
    [pbr::OriginalName("LearnDataImportModeIncrSku")] IncrSku = 1,
    [pbr::OriginalName("LearnDataImportModeIncrFeat")] IncrFeat = 2,
    [pbr::OriginalName("LearnDataImportModeStrictFull")] StrictFull = 3,
    [pbr::OriginalName("LearnDataImportModeStrictIncrSku")] StrictIncrSku = 4,
    [pbr::OriginalName("LearnDataImportModeStrictIncrFeat")] StrictIncrFeat = 5,
  }

  public enum LearningMode {
    /// <summary>
    /// Search is the zero value and therefore the mode an unset field reports.
    /// </summary>
    [pbr::OriginalName("LearningModeSearch")] Search = 0,
    [pbr::OriginalName("LearningModeShortcut")] Shortcut = 1,
    [pbr::OriginalName("LearningModeOutput")] Output = 2,
    [pbr::OriginalName("LearningModeSkip")] Skip = 3,
  }

  /// <summary>
  /// 数据导入模式
  /// </summary>
  public enum SkuDataImportMode {
    /// <summary>
    /// 增量：已有不更新，没有添加（可能被过滤）
    /// </summary>
    [pbr::OriginalName("SkuDataImportModeIncr")] Incr = 0,
    /// <summary>
    /// 覆盖：已有更新，没有添加（可能被过滤）
    /// </summary>
    [pbr::OriginalName("SkuDataImportModeFull")] Full = 1,
  }

  public enum SkuStatus {
    /// <summary>
    /// None (0) is what an unset status reads as, distinct from Normal (1).
    /// </summary>
    [pbr::OriginalName("SkuStatusNone")] None = 0,
    [pbr::OriginalName("SkuStatusNormal")] Normal = 1,
    [pbr::OriginalName("SkuStatusTemporaryLock")] TemporaryLock = 2,
    [pbr::OriginalName("SkuStatusPermanentLock")] PermanentLock = 3,
  }

  public enum StatusCode {
    /// <summary>
    /// ErrUnknow is the zero value, so a reply whose status field was never set reads as an unknown
    /// error, not as Success.
    /// </summary>
    [pbr::OriginalName("ErrUnknow")] ErrUnknow = 0,
    [pbr::OriginalName("Success")] Success = 1,
    /// <summary>
    /// 1000~1999 通用错误
    /// </summary>
    [pbr::OriginalName("ErrPciNetCardDisabled")] ErrPciNetCardDisabled = 1000,
    [pbr::OriginalName("ErrCamera")] ErrCamera = 1001,
    [pbr::OriginalName("ErrImageDecode")] ErrImageDecode = 1002,
    [pbr::OriginalName("ErrImageEncode")] ErrImageEncode = 1003,
    [pbr::OriginalName("ErrNetwork")] ErrNetwork = 1004,
    [pbr::OriginalName("ErrCloudServer")] ErrCloudServer = 1005,
    [pbr::OriginalName("ErrInputParam")] ErrInputParam = 1006,
    [pbr::OriginalName("ErrExportLearnDataEmpty")] ErrExportLearnDataEmpty = 1007,
    /// <summary>
    /// 1500~1599 设备相关
    /// </summary>
    [pbr::OriginalName("ErrDeviceNotActivate")] ErrDeviceNotActivate = 1500,
    [pbr::OriginalName("ErrDeviceActivateExpire")] ErrDeviceActivateExpire = 1501,
    /// <summary>
    /// The numbering jumps from 1501 to 1503. A received 1502 is kept as a plain integer cast to
    /// this enum, with no named member.
    /// </summary>
    [pbr::OriginalName("ErrDeviceSystemTime")] ErrDeviceSystemTime = 1503,
    [pbr::OriginalName("ErrDeviceRepeatFreeTrial")] ErrDeviceRepeatFreeTrial = 1504,
    /// <summary>
    /// 2000~2999 二郎神算法相关错误
    /// </summary>
    [pbr::OriginalName("ErrErLangShenAlgo")] ErrErLangShenAlgo = 2000,
    /// <summary>
    /// 2500~2599 白泽算法相关错误
    /// </summary>
    [pbr::OriginalName("ErrBaiZeAlgo")] ErrBaiZeAlgo = 2500,
  }

  public enum SystemType {
    /// <summary>
    /// An unset system type reads as Unknown.
    /// </summary>
    [pbr::OriginalName("SystemTypeUnknown")] Unknown = 0,
    [pbr::OriginalName("SystemTypeWindows")] Windows = 1,
    [pbr::OriginalName("SystemTypeLinux")] Linux = 2,
    [pbr::OriginalName("SystemTypeAndroid")] Android = 3,
  }

  public enum VersionUpdateType {
    /// <summary>
    /// An unset update type reads as Unknown rather than as any real update policy.
    /// </summary>
    [pbr::OriginalName("VersionUpdateTypeUnknown")] Unknown = 0,
    [pbr::OriginalName("VersionUpdateTypeOptional")] Optional = 1,
    [pbr::OriginalName("VersionUpdateTypeQuiet")] Quiet = 2,
    [pbr::OriginalName("VersionUpdateTypeForce")] Force = 3,
  }

  public enum WeightStatus {
    /// <summary>
    /// Unstable is the zero value, so a reading with no status set is treated as unstable.
    /// </summary>
    [pbr::OriginalName("WeightStatusUnstable")] Unstable = 0,
    [pbr::OriginalName("WeightStatusStable")] Stable = 1,
    [pbr::OriginalName("WeightStatusUnder")] Under = 2,
    [pbr::OriginalName("WeightStatusOverflow")] Overflow = 3,
    [pbr::OriginalName("WeightStatusException")] Exception = 4,
  }

  #endregion

  #endregion

}

#endregion Designer generated code

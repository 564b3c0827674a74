/*
 * Translates weighing status values between the application's WeightStatus enum and the SDK's
 * WeightStatus enum, in both directions. Aliases tell the two identically named types apart. Error
 * on the application side pairs with Exception on the SDK side.
 */
using Solvinix.JalsaDexPb;
using NORVANOR.Common.Enums;
using WeightStatus = NORVANOR.Common.Enums.WeightStatus;
using SdkWeightStatus = Solvinix.JalsaDexPb.WeightStatus;

namespace WinApp.Common.Extensions;

/// <summary>
/// WeightStatus扩展
/// </summary>
public static class WeightStatusExtension
{
    public static SdkWeightStatus ToSDKStatus(this WeightStatus weightStatus)
    {
        // The switch has no discard arm, so any value other than the five listed throws
        // SwitchExpressionException at run time.
        return weightStatus switch
        {
            WeightStatus.Overflow => SdkWeightStatus.Overflow,
            WeightStatus.Under => SdkWeightStatus.Under,
            WeightStatus.Unstable => SdkWeightStatus.Unstable,
            WeightStatus.Stable => SdkWeightStatus.Stable,
            WeightStatus.Error => SdkWeightStatus.Exception
        };
    }
    
    public static WeightStatus ToCommonStatus(this SdkWeightStatus weightStatus)
    {
        // This is the same five-way mapping reversed, and an unlisted SDK value likewise throws.
        return weightStatus switch
        {
            SdkWeightStatus.Overflow => WeightStatus.Overflow,
            SdkWeightStatus.Under => WeightStatus.Under,
            SdkWeightStatus.Unstable => WeightStatus.Unstable,
            SdkWeightStatus.Stable => WeightStatus.Stable,
            SdkWeightStatus.Exception => WeightStatus.Error
        };
    }
}

/*
 * Scale reading states with Chinese Description text; Unstable is 0, so an unset status reads as
 * unstable.
 */
namespace NORVANOR.Common.Enums
{
    /// <summary>
    ///     称重状态
    /// </summary>
    public enum WeightStatus
    {
        [System.ComponentModel.Description("不稳定")]
        Unstable = 0,

        [System.ComponentModel.Description("稳定")]
        Stable = 1,

        [System.ComponentModel.Description("欠载")]
        Under = 2,

        [System.ComponentModel.Description("超载")]
        Overflow = 3,

        [System.ComponentModel.Description("异常")]
        Error = 4
    }
}

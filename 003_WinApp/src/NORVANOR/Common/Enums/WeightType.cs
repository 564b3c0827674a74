/*
 * Single or double weighing; Single is 0 and so the default.
 */
namespace NORVANOR.Common.Enums
{
    /// <summary>
    ///     称重类型
    /// </summary>
    public enum WeightType
    {
        Single = 0,
        Double = 1
    }
}

/*
 * A scale source exposes one event that reports each weight change.
 */
using NORVANOR.Common.Enums;

namespace WinApp.Extern
{
    /// <summary>
    /// Handlers receive the weight as an integer plus a WeightStatus, such as Stable or Overflow.
    /// </summary>
    public delegate void WeightDelegate(int weight, WeightStatus weightState);

    /// <summary>
    ///     电子秤接口
    /// </summary>
    public interface IWeight
    {
        /// <summary>
        ///     重量变化事件
        /// </summary>
        event WeightDelegate WeightEvent;
    }
}

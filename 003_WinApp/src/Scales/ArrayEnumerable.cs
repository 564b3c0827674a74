using System.Collections;

namespace Scales
{
    /// <summary>
    /// 按顺序枚举一个数组
    /// </summary>
    public class ArrayEnumerable<T>(T[] items) : IEnumerable<T>
    {
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)items).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

using System.Collections.ObjectModel;

namespace WinApp.Common.Tools
{
    /// <summary>
    /// 卡片列表分页：按页码取出一页
    /// </summary>
    public static class PageTurnUtils
    {
        public static ObservableCollection<T> GetPreviousPage<T>(IEnumerable<T> all, ObservableCollection<T> current, int pageSize, int totalPages, ref int pageIndex)
        {
            if (pageIndex <= 0)
            {
                return current;
            }
            pageIndex--;
            return new ObservableCollection<T>(all.Skip(pageIndex * pageSize).Take(pageSize));
        }

        /// <summary>
        /// 下一页；refreshCurrentPage 为 true 时重新取当前页
        /// </summary>
        public static ObservableCollection<T> GetNextPage<T>(IEnumerable<T> all, ObservableCollection<T> current, int pageSize, int totalPages, ref int pageIndex, bool refreshCurrentPage)
        {
            if (!refreshCurrentPage)
            {
                if (pageIndex >= totalPages - 1)
                {
                    return current;
                }
                pageIndex++;
            }
            return new ObservableCollection<T>(all.Skip(pageIndex * pageSize).Take(pageSize));
        }
    }
}

using System.Collections.ObjectModel;

namespace WinApp.Common.Tools
{
    /// <summary>
    /// 卡片列表分页：页码从 1 起，0 表示还没有显示任何一页；按页码取出一页
    /// </summary>
    public static class PageTurnUtils
    {
        /// <summary>
        /// 上一页；已在第一页时不动
        /// </summary>
        public static ObservableCollection<T> GetPreviousPage<T>(IEnumerable<T> all, ObservableCollection<T> current, int pageSize, int totalPages, ref int pageIndex)
        {
            if (pageIndex <= 1)
            {
                return current;
            }
            pageIndex = Math.Min(pageIndex - 1, totalPages);
            return Page(all, pageSize, pageIndex);
        }

        /// <summary>
        /// 下一页，已在最后一页时不动；refreshCurrentPage 为 true 时重新取当前页，页码先落到 1 与总页数之间
        /// （0 即第一页，超出即最后一页）
        /// </summary>
        public static ObservableCollection<T> GetNextPage<T>(IEnumerable<T> all, ObservableCollection<T> current, int pageSize, int totalPages, ref int pageIndex, bool refreshCurrentPage)
        {
            if (refreshCurrentPage)
            {
                pageIndex = Math.Clamp(pageIndex, Math.Min(1, totalPages), totalPages);
            }
            else if (pageIndex < totalPages)
            {
                pageIndex++;
            }
            else
            {
                return current;
            }
            return Page(all, pageSize, pageIndex);
        }

        private static ObservableCollection<T> Page<T>(IEnumerable<T> all, int pageSize, int pageIndex) =>
            new(all.Skip(Math.Max(0, pageIndex - 1) * pageSize).Take(pageSize));
    }
}

/*
 * Search modes numbered from 1, so 0 matches no member.
 */
namespace WinApp.Common
{
    /// <summary>
    ///     搜索类型
    /// </summary>
    public enum LuceneSearchType
    {
        Skucode = 1,
        Pinyin = 2,
        SkuItemNo = 3
    }
}

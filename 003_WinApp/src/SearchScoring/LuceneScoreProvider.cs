/*
 * Ranks Lucene hits by combining three values into one negative float. The first is where the
 * keyword appears in a stored field picked by search type. The second is a stored per-type sort
 * number. The third is the function query value. An earlier keyword position wins first, then a
 * smaller sort number, then a smaller function value. Documents without the keyword fall to the
 * bottom tier.
 */
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Queries;
using Lucene.Net.Search;
using SkuSearch;
using WinApp.Common;
namespace SearchScoring
{
    internal class LuceneScoreProvider : CustomScoreProvider
    {
        private readonly string _keyWord;
        private readonly WinApp.Common.LuceneSearchType _searchType;

        public LuceneScoreProvider(AtomicReaderContext atomicRrepContext, string keyWord, LuceneSearchType searchType) :
            base(atomicRrepContext)
        {
            _keyWord = keyWord;
            _searchType = searchType;
        }

        /// <summary>
        /// 自定义得分比重
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="subQueryScore"></param>
        /// <param name="valSrc"></param>
        /// <returns></returns>
        public override float CustomScore(int doc, float subQueryScore, float valSrc)
        {
            // Loads the stored fields of the document from this segment's reader, since the
            // ranking inputs are stored values rather than index terms.
            var document = m_context.AtomicReader.Document(doc);
            var field = GetSearchField(_searchType);
            // Gives the zero-based position of the first occurrence of the keyword, or -1 when the
            // keyword does not occur.
            var index = document.Get(field).IndexOf(_keyWord); // 关键字匹位置
            var sort = GetSortValue(document, _searchType); // 查询类型设置内部排序字段
            // Example: keyword at position 0, sort 3, valSrc 2 gives -10000*100 - 3000 - 2 =
            // -1003002. A missing keyword uses 999, giving -9990000 before the other terms. That
            // ranks below found positions up to 898.
            return -10000f * (index == -1 ? 999 : (100 + index)) - sort * 1000 - valSrc;
        }

        /// <summary>
        /// 得到内部排序字段
        /// </summary>
        /// <param name="document"></param>
        /// <param name="searchType"></param>
        /// <returns></returns>
        private int GetSortValue(Document document, LuceneSearchType searchType)
        {
            // When the sort field is missing or not an integer, TryParse leaves 0. Such documents
            // rank like sort 0. Search types other than the three listed also get 0.
            switch (searchType)
            {
                case LuceneSearchType.Skucode:
                    int.TryParse(document.Get("Sort_Code"), out int codeSort);
                    return codeSort;
                case LuceneSearchType.Pinyin:
                    int.TryParse(document.Get("Sort_Pinyin"), out int pinyinSort);
                    return pinyinSort;
                case LuceneSearchType.SkuItemNo:
                    int.TryParse(document.Get("Sort_ItemNo"), out int itemNoSort);
                    return itemNoSort;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// 按查询类型得到查询字段
        /// </summary>
        /// <param name="searchType"></param>
        /// <returns></returns>
        private string GetSearchField(LuceneSearchType searchType)
        {
            // Search types other than the three listed map to an empty field name.
            return searchType switch
            {
                LuceneSearchType.Skucode => "SkuCode",
                LuceneSearchType.Pinyin => "Search_Pinyin",
                LuceneSearchType.SkuItemNo => "SkuItemNo",
                _ => string.Empty,
            };
        }
    }
}

/*
 * Wraps a sub-query and a function query so that Lucene scores every matching document through a
 * LuceneScoreProvider, which receives the search keyword and search type stored at construction.
 */
using Lucene.Net.Queries;
using Lucene.Net.Queries.Function;
using Lucene.Net.Search;
namespace SearchQueries
{
    /// <summary>
    /// 自定义得分查询
    /// </summary>
    internal class LuceneCustomScoreQuery : CustomScoreQuery
    {
        private readonly string _searchKey;
        private readonly WinApp.Common.LuceneSearchType _searchType;

        internal LuceneCustomScoreQuery(Query subQuery, FunctionQuery scoringQuery, string searchKey, WinApp.Common.LuceneSearchType searchType) :
            base(subQuery, scoringQuery)
        {
            _searchKey = searchKey;
            _searchType = searchType;
        }

        /// <summary>
        /// Lucene calls this once per index segment, so each segment gets its own provider bound to
        /// that segment's reader context.
        /// </summary>
        protected override CustomScoreProvider GetCustomScoreProvider(Lucene.Net.Index.AtomicReaderContext context)
        {
            return new SearchScoring.LuceneScoreProvider(context, _searchKey, _searchType);
        }
    }
}

/*
 * Keeps an in-memory Lucene index of SKU records and answers wildcard lookups against it through
 * one shared instance. Callers add documents with IndexSku, optionally after ClearIndex, then call
 * CommitAndRefresh, which commits the writer and opens the searcher that every search method
 * reads. SearchSkus always runs the pinyin search. For queries accepted by NumberRegex it also
 * runs either the barcode or the code search, chosen by the barcode setting, and merges the
 * results. Each search wraps its wildcard clauses in a LuceneCustomScoreQuery with an ordinal
 * function, logs its elapsed time, and returns an empty sequence if it throws.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Lucene.Net.Queries.Function;
using Lucene.Net.Queries.Function.ValueSources;


using Serilog;
using WinApp.Common;
using SearchQueries;

namespace SkuSearch
{
    /// <summary>
    /// 搜索引擎
    /// </summary>
    internal class SkuSearchIndex
    {
        private readonly Lucene.Net.Analysis.Analyzer analyzer;
        private readonly IndexWriterConfig writerConfig;
        /// <summary>
        /// Opened once in the constructor and kept open for the object's lifetime; it holds the
        /// directory's write lock.
        /// </summary>
        private readonly IndexWriter indexWriter;
        /// <summary>
        /// Stays null until the first CommitAndRefresh, and is replaced by a new searcher on every
        /// later call.
        /// </summary>
        internal IndexSearcher? Searcher;
        /// <summary>
        /// Lazy with default settings creates the instance once, on the first GetInstance call,
        /// even under concurrent callers.
        /// </summary>
        private static readonly Lazy<SkuSearchIndex> instance = new(() => new SkuSearchIndex());
        /// <summary>
        /// Static, so every SkuSearchIndex instance writes to the same in-memory store, and its
        /// contents are lost when the process exits.
        /// </summary>
        private static readonly Lucene.Net.Store.Directory directory = new Lucene.Net.Store.RAMDirectory();

        public static SkuSearchIndex GetInstance()
        {
            return instance.Value;
        }
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public SkuSearchIndex()
        {
            analyzer = new StandardAnalyzer(LuceneVersion.LUCENE_48);
            writerConfig = new IndexWriterConfig(LuceneVersion.LUCENE_48, analyzer)
            {
                OpenMode = OpenMode.CREATE_OR_APPEND
            };
            // Lucene allows one open IndexWriter per directory, and this directory is shared, so
            // constructing a second instance fails to obtain the write lock while this writer is
            // open.
            indexWriter = new IndexWriter(directory, writerConfig);
        }
        #endregion
        /// <summary>
        /// 添加货号到索引
        /// </summary>
        /// <param name="skuModel"></param>
        public void IndexSku(WinApp.Models.SkuModel skuModel)
        {
            // StringField indexes each value as one untokenized term, so the analyzer does not
            // split it and wildcard terms match against the whole stored value.
            var document = new Document
            {
                new StringField(StringTable.StringLookup.Decode(367120942 << 1 ^ 734260356), skuModel.SkuCode, Field.Store.YES),
                new StringField(StringTable.StringLookup.Decode(~-1126519215 ^ 1126504776), skuModel.SkuCode, Field.Store.YES),
                new StringField(StringTable.StringLookup.Decode(~1945835722 ^ -1945849907), skuModel.Pinyin?.ToLower() ?? string.Empty, Field.Store.YES),
                new Int32Field(StringTable.StringLookup.Decode(1785522482 ^ 1785503802), skuModel.SkuCode.Length, Field.Store.YES),
                new Int32Field(StringTable.StringLookup.Decode(594550901 ^ 594569581), skuModel.SkuName.Length, Field.Store.YES)
            };
            // The item number and its length are added only when SkuItemNo is non-null, so
            // documents without it have no term in that field and cannot match the barcode search.
            if (skuModel.SkuItemNo != null)
            {
                document.Add(new StringField(StringTable.StringLookup.Decode(unchecked(1234678422 - -1104065990) ^ -1956241034), skuModel.SkuItemNo, Field.Store.YES));
                document.Add(new Int32Field(StringTable.StringLookup.Decode(unchecked(1150908071 - -812524040) ^ 1963446767), skuModel.SkuItemNo.Length, Field.Store.YES));
            }
            // Added documents sit in the writer's buffer and stay invisible to searches until
            // CommitAndRefresh opens a new reader.
            indexWriter.AddDocument(document);
        }
        /// <summary>
        /// 清除所有文档
        /// </summary>
        public void ClearIndex()
        {
            // Like additions, the deletion only reaches searches after CommitAndRefresh; until
            // then Searcher still sees the old documents.
            indexWriter.DeleteAll();
        }
        /// <summary>
        /// 提交
        /// </summary>
        public void CommitAndRefresh()
        {
            indexWriter.Commit();
            // The reader is a snapshot taken at this point, so documents added or deleted later
            // are not seen until the next call.
            Searcher = new IndexSearcher(DirectoryReader.Open(directory));
        }
        #region 查询方法
        /// <summary>
        /// 查询货号
        /// </summary>
        /// <param name="query"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IEnumerable<string> SearchSkus(string query, int count)
        {
            // Lucene returns hits in score order, and when the query fails NumberRegex this order
            // is passed back unchanged.
            IEnumerable<string> pinyinResults = SearchPinyin(query, count);
            if (AppConstants.NumberRegex.IsMatch(query))
            {
                IEnumerable<string> barcodeResults;
                // Only one of the two numeric searches runs: the barcode search when IsShowBarcode
                // is set, otherwise the code search.
                if (WinApp.Class.Settings.Instance.IsShowBarcode)
                {
                    barcodeResults = SearchBarcode(query, count);
                    // Union drops duplicates and OrderBy is stable, so equal lengths keep union
                    // order; for example, pinyin {"x12","x1"} and barcode {"x1","x123"} give
                    // {"x1","x12","x123"}, at most 2 × count items.
                    return pinyinResults.Union(barcodeResults).OrderBy((s) => s.Length);
                }
                IEnumerable<string> codeResults = SearchCode(query, count);
                return pinyinResults.Union(codeResults).OrderBy((s) => s.Length);
            }
            return pinyinResults;
        }
        /// <summary>
        /// 查询条形码
        /// </summary>
        /// <param name="query"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private IEnumerable<string> SearchBarcode(string query, int count)
        {
            var stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            try
            {
                var booleanQuery = new BooleanQuery();
                // Both clauses are SHOULD, so a document matching either wildcard term is a hit:
                // one term appends a decoded string after the query, the other prepends one before
                // it.
                booleanQuery.Add(new WildcardQuery(new Term(StringTable.StringLookup.Decode(~-585881358 ^ 585866791), query + StringTable.StringLookup.Decode(-1923643599 ^ -1923638767))), Occur.SHOULD);
                booleanQuery.Add(new WildcardQuery(new Term(StringTable.StringLookup.Decode(880724871 ^ 1613299005 ^ 1414954896), StringTable.StringLookup.Decode(725272109 ^ 725277453) + query)), Occur.SHOULD);
                // The custom score query gets the boolean match, an OrdFieldSource function
                // reading each document's term ordinal in the given field, the raw query and the
                // search type.
                Query scoreQuery = new LuceneCustomScoreQuery(booleanQuery, new FunctionQuery(new OrdFieldSource(StringTable.StringLookup.Decode(-1437346531 ^ -1437361097))), query, LuceneSearchType.SkuItemNo);
                // If CommitAndRefresh has not run yet, Searcher is null; the resulting exception
                // is caught below, logged, and the method returns an empty array.
                ScoreDoc[]? scoreDocs = Searcher!.Search(scoreQuery, count).ScoreDocs;
                if (scoreDocs != null && scoreDocs.Length > 0)
                {
                    // Select is lazy, so GetItemNoValue reads Searcher when the caller enumerates.
                    // That happens after the finally block, so any exception it throws is not
                    // caught here and its time is not included in the logged duration.
                    return scoreDocs.Select(GetItemNoValue);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"{StringTable.StringLookup.Decode(929216174 << 5 ^ -329868132)}{ex}");
            }
            finally
            {
                // The finally block logs the elapsed milliseconds on every path, whether the
                // search succeeded, failed or found nothing.
                stopwatch.Stop();
                Log.Information(StringTable.StringLookup.Decode(1670786522 << 5 ^ 1925575226) + stopwatch.ElapsedMilliseconds.ToString());
            }
            return Array.Empty<string>();
        }
        /// <summary>
        /// 查询款号
        /// </summary>
        /// <param name="query"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private IEnumerable<string> SearchCode(string query, int count)
        {
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();
            try
            {
                var booleanQuery = new BooleanQuery();
                booleanQuery.Add(new WildcardQuery(new Term(StringTable.StringLookup.Decode(~1137417549 ^ -1137431980), query + StringTable.StringLookup.Decode(unchecked(-1432954687 - 1307955317) ^ 1554060652))), Occur.SHOULD);
                booleanQuery.Add(new WildcardQuery(new Term(StringTable.StringLookup.Decode(~-736303963 ^ 736318396), StringTable.StringLookup.Decode(1669639197 ^ 1669640509) + query)), Occur.SHOULD);
                Query scoreQuery = new LuceneCustomScoreQuery(booleanQuery, new FunctionQuery(
                        new OrdFieldSource(StringTable.StringLookup.Decode(~722195890 ^ -722181461))), query, LuceneSearchType.Skucode);
                var scoreDocs = Searcher!.Search(scoreQuery, count).ScoreDocs;
                if (scoreDocs != null && scoreDocs.Length > 0)
                {
                    // As in the barcode search, values are read only when the caller enumerates
                    // the sequence.
                    return scoreDocs.Select(GetCodeValue);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, StringTable.StringLookup.Decode(-494227812 ^ -494213332));
            }
            finally
            {
                stopwatch.Stop();
                Serilog.Log.Information(StringTable.StringLookup.Decode(288195219 ^ 288213865) + stopwatch.ElapsedMilliseconds.ToString() + StringTable.StringLookup.Decode(-144097406 ^ -144083520));
            }
            return Enumerable.Empty<string>();
        }
        /// <summary>
        /// 查询拼音
        /// </summary>
        /// <param name="query"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        private IEnumerable<string> SearchPinyin(string query, int count)
        {
            var stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            try
            {
                var booleanQuery = new BooleanQuery();
                // The pinyin search uses three SHOULD clauses: a suffix added after the query,
                // strings on both sides of it, and a prefix before it.
                booleanQuery.Add(new WildcardQuery(new Term(StringTable.StringLookup.Decode(unchecked(-686557303 - -1755845943) ^ 1069302840), query + StringTable.StringLookup.Decode(233158318 ^ 233155470))), Occur.SHOULD);
                booleanQuery.Add(new WildcardQuery(new Term(StringTable.StringLookup.Decode(1498327263 >> 4 ^ 93626997), StringTable.StringLookup.Decode(281330064 ^ 281337008) + query + StringTable.StringLookup.Decode(1832673429 << 6 ^ 1326987360))), Occur.SHOULD);
                booleanQuery.Add(new WildcardQuery(new Term(StringTable.StringLookup.Decode(1669639197 ^ 1669653733), StringTable.StringLookup.Decode(1636277127 ^ 1636271783) + query)), Occur.SHOULD);
                Query scoreQuery = new LuceneCustomScoreQuery(booleanQuery, new FunctionQuery(
                        new OrdFieldSource(StringTable.StringLookup.Decode(1011308068 << 5 ^ -1997894536))), query, LuceneSearchType.Pinyin);
                ScoreDoc[]? scoreDocs = Searcher!.Search(scoreQuery, count).ScoreDocs;
                if (scoreDocs != null && scoreDocs.Length > 0)
                {
                    return scoreDocs.Select(GetPinyinValue);
                }
            }
            catch (Exception ex)
            {
                Log.Error($"{StringTable.StringLookup.Decode(unchecked(469121708 + 448741916) ^ 917845396)}{ex.ToString()}");
            }
            finally
            {
                stopwatch.Stop();
                Log.Information(StringTable.StringLookup.Decode(594550901 ^ 594569787) + stopwatch.ElapsedMilliseconds.ToString());
            }
            return Array.Empty<string>();
        }
        #endregion
        #region GetSku

        private string GetItemNoValue(ScoreDoc scoreDoc) => Searcher!.Doc(scoreDoc.Doc).GetField(StringTable.StringLookup.Decode(-719869679 ^ -719855159)).GetStringValue();
        /// <summary>
        /// Unlike its two neighbours, this getter returns an empty string when the stored field is
        /// missing; the other two dereference the field directly.
        /// </summary>
        private string GetCodeValue(ScoreDoc scoreDoc) => Searcher!.Doc(scoreDoc.Doc).GetField(StringTable.StringLookup.Decode(-250924319 >> 1 ^ -125447768))?.GetStringValue() ?? string.Empty;
        private string GetPinyinValue(ScoreDoc scoreDoc) => Searcher!.Doc(scoreDoc.Doc).GetField(StringTable.StringLookup.Decode(~1051838677 ^ -1051820046)).GetStringValue();

        #endregion
    }
}

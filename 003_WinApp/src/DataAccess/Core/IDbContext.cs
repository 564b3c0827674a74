using System;
using System.Collections.Generic;

namespace WinApp.DataAccess.Core
{
    /// <summary>
    ///     数据库上下文
    /// </summary>
    public interface IDbContext : IDisposable
    {
        /// <summary>
        ///     开启数据库连接
        /// </summary>
        void Open();

        /// <summary>
        ///     执行SQL查询
        /// </summary>
        /// <param name="query">SQL语句</param>
        /// <param name="parameters">命令参数</param>
        /// <returns>查询结果</returns>
        IEnumerable<IDictionary<string, object>>
            ExecuteQuery(string query, params object[] parameters);

        /// <summary>
        /// 获取第一条数据
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="top"></param>
        /// <returns></returns>
        IEnumerable<IDictionary<string, object>> GetTopItem(string sql, int top = 2);
    }
}

using System.ComponentModel;

namespace NORVANOR.Plugins.Sqlite.Domain {
    /// <summary>
    /// Deserialization is case-sensitive by default, so JSON property names must match exactly: Sql
    /// and Source.
    /// </summary>
    class DatabaseSetting {
        /// <summary>
        /// sql
        /// </summary>
        public string? Sql { get; set; }

        /// <summary>
        /// 数据库信息
        /// </summary>
        public DatabaseSource Source { get; set; } = new DatabaseSource();
    }

    public class DatabaseSource {
        /// <summary>
        /// 数据库类型
        /// </summary>
        [Description("数据库类型")]
        public int DbType { get; set; }

        /// <summary>
        /// 数据库地址
        /// </summary>
        [Description("数据库地址")]
        public string? Host { get; set; }

        /// <summary>
        /// 端口
        /// </summary>
        [Description("数据库端口")]
        public int Port { get; set; }

        /// <summary>
        /// 数据库帐号
        /// </summary>
        [Description("数据库帐号")]
        public string? Username { get; set; }

        /// <summary>
        /// 数据库密码
        /// </summary>
        [Description("数据库密码")]
        public string? Password { get; set; }

        /// <summary>
        /// 数据库库名
        /// </summary>
        [Description("数据库库名")]
        public string? Database { get; set; }
    }
}

// Stand-in for the SqlSugar ORM, which is not served by this machine's NuGet. It is written from
// the calls that 003_WinApp makes (DbContext, ReportService, SkuService, SettingsDbAccess,
// OtherUserControl and the models) and has only the members those calls use.
// Whatever DbType the config names, the work runs on SQLite: Microsoft.Data.Sqlite over the
// SQLite3 Multiple Ciphers provider (SQLite3MC.PCLRaw.bundle), so `Password=` in the connection
// string opens or creates an encrypted file. Each operation opens its own connection and closes
// it again (IsAutoCloseConnection). Tables map to the class name and columns to the public
// read-write properties; [SugarColumn] gives the primary key and the nullable columns. SQLite has
// no NOLOCK hint, so MoreSettings.IsWithNoLockQuery is kept but changes no statement.
using Microsoft.Data.Sqlite;

namespace SqlSugar
{
    public enum DbType { Sqlite }

    public enum InitKeyType { Attribute }

    public enum OrderByType { Asc, Desc }

    public class ConnMoreSettings
    {
        public bool IsWithNoLockQuery { get; set; }
    }

    public class ConnectionConfig
    {
        public string ConnectionString { get; set; }
        public DbType DbType { get; set; }
        public InitKeyType InitKeyType { get; set; }
        public bool IsAutoCloseConnection { get; set; }
        public ConnMoreSettings MoreSettings { get; set; }
    }

    public class SugarParameter
    {
        public SugarParameter(string name, object value)
        {
            ParameterName = name;
            Value = value;
        }

        public string ParameterName { get; }
        public object Value { get; }
    }

    /// <summary>A failed statement: its SQL and its parameters (a SugarParameter[]).</summary>
    public class SqlSugarException : Exception
    {
        internal SqlSugarException(Exception inner, string sql, SugarParameter[] parameters)
            : base(inner.Message, inner)
        {
            Sql = sql;
            Parametres = parameters;
        }

        public string Sql { get; set; }
        public object Parametres { get; }
    }

    /// <summary>Hooks called around every statement the client runs.</summary>
    public class AopProvider
    {
        public Action<string, SugarParameter[]> OnLogExecuting { get; set; }
        public Action<string, SugarParameter[]> OnLogExecuted { get; set; }
        public Action<SqlSugarException> OnError { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class SugarColumn : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool IsNullable { get; set; }
    }

    public class SqlSugarClient
    {
        static SqlSugarClient()
        {
            SQLitePCL.Batteries_V2.Init();
        }

        private readonly ConnectionConfig config;
        private readonly Action<SqlSugarClient> configAction;

        public SqlSugarClient(ConnectionConfig config, Action<SqlSugarClient> configAction)
        {
            this.config = config;
            this.configAction = configAction;
            Aop = new AopProvider();
            CodeFirst = new CodeFirstProvider(this);
            DbMaintenance = new DbMaintenanceProvider(this);
            Ado = new AdoProvider(this);
            configAction?.Invoke(this);
        }

        public AopProvider Aop { get; }
        public CodeFirstProvider CodeFirst { get; }
        public DbMaintenanceProvider DbMaintenance { get; }
        public AdoProvider Ado { get; }

        /// <summary>A new client on the same config, with the config action run again on it.</summary>
        public SqlSugarClient CopyNew() => new SqlSugarClient(config, configAction);

        public SugarQueryable<T> Queryable<T>() => new SugarQueryable<T>(this, new QueryState(EntityInfo.Of(typeof(T))));

        public SugarUpdateable<T> Updateable<T>(T entity) => new SugarUpdateable<T>(this, new List<T> { entity });

        public SugarUpdateable<T> Updateable<T>(IEnumerable<T> entities) => new SugarUpdateable<T>(this, entities.ToList());

        public SugarDeleteable<T> Deleteable<T>() => new SugarDeleteable<T>(this);

        public SugarStorageable<T> Storageable<T>(T entity) => new SugarStorageable<T>(this, new List<T> { entity });

        public SugarStorageable<T> Storageable<T>(List<T> entities) => new SugarStorageable<T>(this, entities.ToList());

        internal R Run<R>(bool transaction, Func<SqliteConnection, SqliteTransaction, R> work)
        {
            using var connection = new SqliteConnection(config.ConnectionString);
            connection.Open();
            using var tx = transaction ? connection.BeginTransaction() : null;
            var result = work(connection, tx);
            tx?.Commit();
            return result;
        }

        internal int Execute(SqliteConnection connection, SqliteTransaction tx, string sql, List<SugarParameter> parameters)
        {
            return Command(connection, tx, sql, parameters, c => c.ExecuteNonQuery());
        }

        internal List<R> Query<R>(SqliteConnection connection, SqliteTransaction tx, string sql,
            List<SugarParameter> parameters, Func<SqliteDataReader, R> map)
        {
            return Command(connection, tx, sql, parameters, c =>
            {
                var list = new List<R>();
                using var reader = c.ExecuteReader();
                while (reader.Read()) list.Add(map(reader));
                return list;
            });
        }

        private R Command<R>(SqliteConnection connection, SqliteTransaction tx, string sql,
            List<SugarParameter> parameters, Func<SqliteCommand, R> run)
        {
            var pars = parameters.ToArray();
            using var command = connection.CreateCommand();
            command.Transaction = tx;
            command.CommandText = sql;
            foreach (var p in pars) command.Parameters.AddWithValue(p.ParameterName, Mapper.ToDb(p.Value));
            Aop.OnLogExecuting?.Invoke(sql, pars);
            R result;
            try
            {
                result = run(command);
            }
            catch (Exception ex)
            {
                var error = new SqlSugarException(ex, sql, pars);
                Aop.OnError?.Invoke(error);
                throw error;
            }
            Aop.OnLogExecuted?.Invoke(sql, pars);
            return result;
        }
    }

    public class AdoProvider
    {
        private readonly SqlSugarClient client;

        internal AdoProvider(SqlSugarClient client) => this.client = client;

        /// <summary>Runs the SQL as given (several statements allowed); returns the rows changed.</summary>
        public int ExecuteCommand(string sql, params SugarParameter[] parameters)
        {
            return client.Run(false, (c, tx) => client.Execute(c, tx, sql, parameters?.ToList() ?? new List<SugarParameter>()));
        }
    }

    public class DbTableInfo
    {
        public string Name { get; internal set; }
    }

    public class DbMaintenanceProvider
    {
        private readonly SqlSugarClient client;

        internal DbMaintenanceProvider(SqlSugarClient client) => this.client = client;

        public List<DbTableInfo> GetTableInfoList()
        {
            const string sql = "SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite\\_%' ESCAPE '\\'";
            return client.Run(false, (c, tx) =>
                client.Query(c, tx, sql, new List<SugarParameter>(), r => new DbTableInfo { Name = r.GetString(0) }));
        }
    }

    public class CodeFirstProvider
    {
        private readonly SqlSugarClient client;

        internal CodeFirstProvider(SqlSugarClient client) => this.client = client;

        /// <summary>Creates each entity's table, or adds the columns an existing table lacks.</summary>
        public void InitTables(params Type[] entityTypes)
        {
            client.Run(true, (c, tx) =>
            {
                foreach (var type in entityTypes)
                {
                    var entity = EntityInfo.Of(type);
                    var pars = new List<SugarParameter> { new SugarParameter("@table", entity.Table) };
                    var existing = client.Query(c, tx, "SELECT name FROM pragma_table_info(@table)", pars, r => r.GetString(0));
                    if (existing.Count == 0)
                    {
                        var columns = entity.Columns.Select(col => $"{Mapper.Quote(col.Name)} {col.SqlType} {(col.AllowsNull ? "NULL" : "NOT NULL")}");
                        var keys = entity.Keys.Count > 0 ? $", PRIMARY KEY ({string.Join(", ", entity.Keys.Select(k => Mapper.Quote(k.Name)))})" : "";
                        client.Execute(c, tx, $"CREATE TABLE {Mapper.Quote(entity.Table)} ({string.Join(", ", columns)}{keys})", new List<SugarParameter>());
                        continue;
                    }
                    foreach (var col in entity.Columns.Where(col => !existing.Contains(col.Name, StringComparer.OrdinalIgnoreCase)))
                    {
                        // SQLite adds a NOT NULL column only with a default for the rows already there.
                        var nullity = col.AllowsNull ? "NULL" : "NOT NULL DEFAULT " + col.SqlDefault;
                        client.Execute(c, tx, $"ALTER TABLE {Mapper.Quote(entity.Table)} ADD COLUMN {Mapper.Quote(col.Name)} {col.SqlType} {nullity}", new List<SugarParameter>());
                    }
                }
                return 0;
            });
        }
    }
}

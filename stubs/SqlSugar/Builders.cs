// Part of the SqlSugar stand-in (see SqlSugarClient.cs): the query and write builders.
using System.Linq.Expressions;

namespace SqlSugar
{
    internal sealed class QueryState
    {
        public QueryState(EntityInfo entity) => Entity = entity;

        public EntityInfo Entity { get; }
        public List<string> Wheres { get; } = new List<string>();
        public List<string> Orders { get; } = new List<string>();
        public List<SugarParameter> Parameters { get; } = new List<SugarParameter>();
        public int? Take { get; set; }
        public string SelectColumn { get; set; }
    }

    /// <summary>SELECT over one entity's table; after Select it reads that one column as T.</summary>
    public class SugarQueryable<T>
    {
        private readonly SqlSugarClient client;
        private readonly QueryState state;

        internal SugarQueryable(SqlSugarClient client, QueryState state)
        {
            this.client = client;
            this.state = state;
        }

        public SugarQueryable<T> Where(Expression<Func<T, bool>> expression)
        {
            state.Wheres.Add(SqlExpression.Condition(state.Entity, expression, state.Parameters));
            return this;
        }

        public SugarQueryable<T> OrderBy(Expression<Func<T, object>> expression, OrderByType type)
        {
            state.Orders.Add(SqlExpression.Column(state.Entity, expression) + (type == OrderByType.Desc ? " DESC" : " ASC"));
            return this;
        }

        public SugarQueryable<T> Take(int count)
        {
            state.Take = count;
            return this;
        }

        public SugarQueryable<TResult> Select<TResult>(Expression<Func<T, TResult>> expression)
        {
            state.SelectColumn = SqlExpression.Column(state.Entity, expression);
            return new SugarQueryable<TResult>(client, state);
        }

        /// <summary>The first row, or default(T) when there is none.</summary>
        public T First()
        {
            state.Take = 1;
            return ToList().FirstOrDefault();
        }

        public T First(Expression<Func<T, bool>> expression) => Where(expression).First();

        public Task<T> FirstAsync(Expression<Func<T, bool>> expression) => Task.Run(() => First(expression));

        public List<T> ToList()
        {
            var entity = state.Entity;
            var sql = $"SELECT {state.SelectColumn ?? entity.ColumnList} FROM {Mapper.Quote(entity.Table)}";
            if (state.Wheres.Count > 0) sql += " WHERE " + string.Join(" AND ", state.Wheres);
            if (state.Orders.Count > 0) sql += " ORDER BY " + string.Join(", ", state.Orders);
            if (state.Take != null) sql += " LIMIT " + state.Take.Value;
            return client.Run(false, (c, tx) => client.Query(c, tx, sql, state.Parameters, r =>
            {
                var value = state.SelectColumn == null ? entity.Read(r) : Mapper.FromDb(r.GetValue(0), typeof(T));
                return value == null ? default : (T)value;
            }));
        }

        public Task<List<T>> ToListAsync() => Task.Run(ToList);
    }

    /// <summary>UPDATE of every non-key column, matched by the primary key, one row per entity.</summary>
    public class SugarUpdateable<T>
    {
        private readonly SqlSugarClient client;
        private readonly List<T> entities;

        internal SugarUpdateable(SqlSugarClient client, List<T> entities)
        {
            this.client = client;
            this.entities = entities;
        }

        public Task<int> ExecuteCommandAsync() => Task.Run(() =>
        {
            var entity = EntityInfo.Of(typeof(T)).RequireKeys("Updateable");
            return client.Run(true, (c, tx) =>
            {
                var count = 0;
                foreach (var item in entities)
                {
                    var pars = new List<SugarParameter>();
                    var set = string.Join(", ", entity.NonKeys.Select(col => $"{Mapper.Quote(col.Name)} = {Mapper.AddParameter(pars, col.Get(item))}"));
                    var where = string.Join(" AND ", entity.Keys.Select(col => $"{Mapper.Quote(col.Name)} = {Mapper.AddParameter(pars, col.Get(item))}"));
                    count += client.Execute(c, tx, $"UPDATE {Mapper.Quote(entity.Table)} SET {set} WHERE {where}", pars);
                }
                return count;
            });
        });
    }

    /// <summary>DELETE from the entity's table, of every row or of the rows the Where matches.</summary>
    public class SugarDeleteable<T>
    {
        private readonly SqlSugarClient client;
        private readonly List<string> wheres = new List<string>();
        private readonly List<SugarParameter> parameters = new List<SugarParameter>();

        internal SugarDeleteable(SqlSugarClient client) => this.client = client;

        public SugarDeleteable<T> Where(Expression<Func<T, bool>> expression)
        {
            wheres.Add(SqlExpression.Condition(EntityInfo.Of(typeof(T)), expression, parameters));
            return this;
        }

        public int ExecuteCommand()
        {
            var sql = "DELETE FROM " + Mapper.Quote(EntityInfo.Of(typeof(T)).Table);
            if (wheres.Count > 0) sql += " WHERE " + string.Join(" AND ", wheres);
            return client.Run(false, (c, tx) => client.Execute(c, tx, sql, parameters));
        }

        public Task<int> ExecuteCommandAsync() => Task.Run(ExecuteCommand);
    }

    /// <summary>Upsert by primary key: rows whose key is new are inserted, the others updated.</summary>
    public class SugarStorageable<T>
    {
        // Parameters per statement stay under SQLite's smallest default limit (999).
        private const int MaxParameters = 999;
        private readonly SqlSugarClient client;
        private readonly List<T> entities;

        internal SugarStorageable(SqlSugarClient client, List<T> entities)
        {
            this.client = client;
            this.entities = entities;
        }

        public int ExecuteCommand()
        {
            var entity = EntityInfo.Of(typeof(T)).RequireKeys("Storageable");
            var names = string.Join(", ", entity.Columns.Select(col => Mapper.Quote(col.Name)));
            var keys = string.Join(", ", entity.Keys.Select(col => Mapper.Quote(col.Name)));
            var onConflict = entity.NonKeys.Count == 0
                ? "NOTHING"
                : "UPDATE SET " + string.Join(", ", entity.NonKeys.Select(col => $"{Mapper.Quote(col.Name)} = excluded.{Mapper.Quote(col.Name)}"));
            var rowsPerStatement = Math.Max(1, MaxParameters / entity.Columns.Count);
            return client.Run(true, (c, tx) =>
            {
                var count = 0;
                foreach (var chunk in entities.Chunk(rowsPerStatement))
                {
                    var pars = new List<SugarParameter>();
                    var rows = string.Join(", ", chunk.Select(item =>
                        "(" + string.Join(", ", entity.Columns.Select(col => Mapper.AddParameter(pars, col.Get(item)))) + ")"));
                    var sql = $"INSERT INTO {Mapper.Quote(entity.Table)} ({names}) VALUES {rows} ON CONFLICT ({keys}) DO {onConflict}";
                    count += client.Execute(c, tx, sql, pars);
                }
                return count;
            });
        }

        public Task<int> ExecuteCommandAsync() => Task.Run(ExecuteCommand);
    }
}

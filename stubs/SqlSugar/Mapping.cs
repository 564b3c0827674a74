// Part of the SqlSugar stand-in (see SqlSugarClient.cs): entity mapping, value conversion and the
// translation of the lambda shapes the app uses into parameterised SQL.
using System.Collections;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace SqlSugar
{
    internal sealed class ColumnInfo
    {
        public PropertyInfo Property { get; init; }
        public string Name => Property.Name;
        public bool IsKey { get; init; }
        public bool AllowsNull { get; init; }
        public string SqlType { get; init; }

        public string SqlDefault => SqlType switch { "TEXT" => "''", "DATETIME" => "'0001-01-01 00:00:00'", _ => "0" };

        public object Get(object entity) => Property.GetValue(entity);
    }

    /// <summary>Table = class name; columns = public read-write properties, in declaration order.</summary>
    internal sealed class EntityInfo
    {
        private static readonly ConcurrentDictionary<Type, EntityInfo> Cache = new ConcurrentDictionary<Type, EntityInfo>();

        private EntityInfo(Type type)
        {
            if (type != typeof(string) && typeof(IEnumerable).IsAssignableFrom(type))
                throw new NotSupportedException($"{type.Name} is a collection, not an entity: give the entity type explicitly, e.g. Updateable<Model>(list).");
            Type = type;
            Table = type.Name;
            Columns = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .Select(p =>
                {
                    var attribute = p.GetCustomAttribute<SugarColumn>();
                    var isKey = attribute?.IsPrimaryKey == true;
                    return new ColumnInfo
                    {
                        Property = p,
                        IsKey = isKey,
                        AllowsNull = !isKey && attribute?.IsNullable == true,
                        SqlType = Mapper.SqlType(p.PropertyType)
                    };
                })
                .ToList();
            Keys = Columns.Where(c => c.IsKey).ToList();
            NonKeys = Columns.Where(c => !c.IsKey).ToList();
            ColumnList = string.Join(", ", Columns.Select(c => Mapper.Quote(c.Name)));
        }

        public Type Type { get; }
        public string Table { get; }
        public List<ColumnInfo> Columns { get; }
        public List<ColumnInfo> Keys { get; }
        public List<ColumnInfo> NonKeys { get; }
        public string ColumnList { get; }

        public static EntityInfo Of(Type type) => Cache.GetOrAdd(type, t => new EntityInfo(t));

        public EntityInfo RequireKeys(string operation)
        {
            if (Keys.Count == 0) throw new InvalidOperationException($"{operation} needs a primary key on {Type.Name} ([SugarColumn(IsPrimaryKey = true)]).");
            return this;
        }

        public ColumnInfo Column(string propertyName)
        {
            return Columns.FirstOrDefault(c => c.Property.Name == propertyName)
                   ?? throw new NotSupportedException($"{Type.Name}.{propertyName} is not a mapped column.");
        }

        /// <summary>Reads a row selected with ColumnList; NULL leaves the property as constructed.</summary>
        public object Read(SqliteDataReader reader)
        {
            var item = Activator.CreateInstance(Type);
            for (var i = 0; i < Columns.Count; i++)
            {
                var value = reader.GetValue(i);
                if (value is not DBNull) Columns[i].Property.SetValue(item, Mapper.FromDb(value, Columns[i].Property.PropertyType));
            }
            return item;
        }
    }

    internal static class Mapper
    {
        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        public static string SqlType(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string)) return "TEXT";
            if (type == typeof(DateTime)) return "DATETIME";
            if (type.IsEnum || type == typeof(bool) || type == typeof(int) || type == typeof(long)
                || type == typeof(short) || type == typeof(byte)) return "INTEGER";
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal)) return "REAL";
            throw new NotSupportedException($"No SQLite column type for {type.Name}.");
        }

        /// <summary>Enums are stored as their number; null as NULL; the rest as Microsoft.Data.Sqlite binds them.</summary>
        public static object ToDb(object value)
        {
            if (value == null) return DBNull.Value;
            if (value is Enum) return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            return value;
        }

        public static object FromDb(object value, Type type)
        {
            if (value == null || value is DBNull) return null;
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return value is string s ? Enum.Parse(type, s) : Enum.ToObject(type, value);
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static string AddParameter(List<SugarParameter> parameters, object value)
        {
            var name = "@p" + parameters.Count;
            parameters.Add(new SugarParameter(name, value));
            return name;
        }
    }

    /// <summary>
    /// The lambda shapes the app writes: a member of the row (`c => c.Date`, also boxed to object
    /// for OrderBy) and `member == value`, where the value is a constant or a captured variable and
    /// an enum comparison arrives as numbers. Any other shape throws NotSupportedException.
    /// </summary>
    internal static class SqlExpression
    {
        public static string Column(EntityInfo entity, LambdaExpression lambda)
        {
            return ColumnOf(entity, lambda.Body, lambda.Parameters[0])
                   ?? throw new NotSupportedException("Expected a member of the row: " + lambda);
        }

        public static string Condition(EntityInfo entity, LambdaExpression lambda, List<SugarParameter> parameters)
        {
            if (lambda.Body is BinaryExpression { NodeType: ExpressionType.Equal } equal)
            {
                var row = lambda.Parameters[0];
                var column = ColumnOf(entity, equal.Left, row);
                var other = equal.Right;
                if (column == null)
                {
                    column = ColumnOf(entity, equal.Right, row);
                    other = equal.Left;
                }
                if (column != null)
                {
                    var value = Evaluate(other);
                    return value == null ? column + " IS NULL" : column + " = " + Mapper.AddParameter(parameters, value);
                }
            }
            throw new NotSupportedException("The SqlSugar stand-in translates `member == value` only: " + lambda);
        }

        private static string ColumnOf(EntityInfo entity, Expression expression, ParameterExpression row)
        {
            while (expression is UnaryExpression { NodeType: ExpressionType.Convert or ExpressionType.ConvertChecked } convert)
                expression = convert.Operand;
            return expression is MemberExpression member && member.Expression == row
                ? Mapper.Quote(entity.Column(member.Member.Name).Name)
                : null;
        }

        private static object Evaluate(Expression expression)
        {
            if (expression is ConstantExpression constant) return constant.Value;
            return Expression.Lambda(expression).Compile(preferInterpretation: true).DynamicInvoke();
        }
    }
}

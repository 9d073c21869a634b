// stubs/：PetaPoco（微型 ORM，NuGet 上没有）的小替代品，只有 Happy.Query.PetaPoco.QuerySource 调用的成员。
// 经 DbProviderFactories 执行 SQL，按列名（忽略大小写）把行映射到属性；分页用 COUNT 加 LIMIT/OFFSET（SQLite 语法）。
// 每个 SQL 片段的 @0、@1 … 占位符各自编号，拼接时重新编号。
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace PetaPoco
{
    /// <summary>
    /// 分页结果
    /// </summary>
    public class Page<T>
    {
        public long CurrentPage { get; set; }
        public long TotalPages { get; set; }
        public long TotalItems { get; set; }
        public long ItemsPerPage { get; set; }
        public List<T> Items { get; set; }
    }

    /// <summary>
    /// 由片段拼接的 SQL
    /// </summary>
    public class Sql
    {
        private enum Kind { Text, Where, OrderBy }

        private readonly List<Tuple<Kind, string, object[]>> _fragments = new List<Tuple<Kind, string, object[]>>();

        public static Sql Builder
        {
            get { return new Sql(); }
        }

        public Sql Select(params object[] columns)
        {
            return Append("SELECT " + string.Join(", ", columns));
        }

        public Sql Append(string sql, params object[] args)
        {
            return Add(Kind.Text, sql, args);
        }

        public Sql Where(string sql, params object[] args)
        {
            return Add(Kind.Where, sql, args);
        }

        public Sql OrderBy(params object[] columns)
        {
            return Add(Kind.OrderBy, string.Join(", ", columns), new object[0]);
        }

        private Sql Add(Kind kind, string sql, object[] args)
        {
            _fragments.Add(Tuple.Create(kind, sql, args ?? new object[0]));
            return this;
        }

        internal string Build(bool withOrderBy, List<object> arguments)
        {
            var sb = new StringBuilder();
            Kind? previous = null;
            foreach (var fragment in _fragments.Where(x => withOrderBy || x.Item1 != Kind.OrderBy))
            {
                if (fragment.Item1 == Kind.Where)
                    sb.Append(previous == Kind.Where ? " AND (" : " WHERE (");
                else if (fragment.Item1 == Kind.OrderBy)
                    sb.Append(previous == Kind.OrderBy ? ", " : " ORDER BY ");
                else
                    sb.Append(" ");

                var offset = arguments.Count;
                sb.Append(Regex.Replace(fragment.Item2, @"@(\d+)", m => "@" + (int.Parse(m.Groups[1].Value) + offset)));
                arguments.AddRange(fragment.Item3);
                if (fragment.Item1 == Kind.Where)
                    sb.Append(")");
                previous = fragment.Item1;
            }
            return sb.ToString().Trim();
        }
    }

    /// <summary>
    /// 数据库操作
    /// </summary>
    public class Database : IDisposable
    {
        private readonly DbConnection _connection;

        public Database(string connectionStringName)
            : this(ConfigurationManager.ConnectionStrings[connectionStringName].ConnectionString,
                   ConfigurationManager.ConnectionStrings[connectionStringName].ProviderName)
        {
        }

        public Database(string connectionString, string providerName)
        {
            _connection = DbProviderFactories.GetFactory(providerName).CreateConnection();
            _connection.ConnectionString = connectionString;
        }

        /// <summary>
        /// The SQL is run exactly as built, and no SELECT or FROM clause is added when it is
        /// missing, unlike PetaPoco's auto-select.
        /// </summary>
        public List<T> Fetch<T>(Sql sql)
        {
            var arguments = new List<object>();
            return Query<T>(sql.Build(true, arguments), arguments);
        }

        public T SingleOrDefault<T>(Sql sql)
        {
            return Fetch<T>(sql).SingleOrDefault();
        }

        public List<T> SkipTake<T>(long skip, long take, Sql sql)
        {
            var arguments = new List<object>();
            return Query<T>(sql.Build(true, arguments) + " LIMIT " + take + " OFFSET " + skip, arguments);
        }

        public Page<T> Page<T>(long page, long itemsPerPage, Sql sql)
        {
            var arguments = new List<object>();
            var total = Convert.ToInt64(Command("SELECT COUNT(*) FROM (" + sql.Build(false, arguments) + ")", arguments).ExecuteScalar());
            return new Page<T>
            {
                CurrentPage = page,
                ItemsPerPage = itemsPerPage,
                TotalItems = total,
                TotalPages = itemsPerPage > 0 ? (total + itemsPerPage - 1) / itemsPerPage : 0,
                Items = SkipTake<T>((page - 1) * itemsPerPage, itemsPerPage, sql)
            };
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        /// <summary>
        /// The connection is opened on first use and stays open until Dispose, whereas PetaPoco
        /// opens and closes it for each operation unless a shared connection is kept.
        /// </summary>
        private DbCommand Command(string sql, List<object> arguments)
        {
            if (_connection.State != ConnectionState.Open)
                _connection.Open();

            var command = _connection.CreateCommand();
            command.CommandText = sql;
            for (var i = 0; i < arguments.Count; i++)
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@" + i;
                parameter.Value = arguments[i] ?? DBNull.Value;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private List<T> Query<T>(string sql, List<object> arguments)
        {
            var result = new List<T>();
            using (var reader = Command(sql, arguments).ExecuteReader())
            {
                while (reader.Read())
                {
                    // A scalar T such as int is not filled from the first column as in PetaPoco,
                    // because each row only becomes a new T whose matching properties are set.
                    var item = Activator.CreateInstance<T>();
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        // Columns match properties by name alone, so Column and Ignore attributes
                        // are not read, unlike PetaPoco.
                        var property = typeof(T).GetProperty(reader.GetName(i),
                            BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                        if (property == null || !property.CanWrite || reader.IsDBNull(i))
                            continue;

                        var value = reader.GetValue(i);
                        var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                        property.SetValue(item, type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type));
                    }
                    result.Add(item);
                }
            }
            return result;
        }
    }
}

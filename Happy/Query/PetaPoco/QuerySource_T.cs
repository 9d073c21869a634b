/*
 * Builds PetaPoco SQL from a QueryArgument against one fixed FROM target and maps the result rows
 * to T. Each public query method checks its argument, opens a Database with CreateDatabase, and
 * passes it to a protected virtual overload. That overload turns the query into SQL through
 * CreateSqlFromQuery and runs it. The connection settings and the FROM text are fixed at
 * construction and shared by every call. Subclasses can override the overloads or
 * DefaultOrderClauses to change how queries run or to supply a default ordering.
 */
using System.Collections.Generic;
using System.Linq;
using PetaPoco;
using Happy.ExtentionMethods;

namespace Happy.Query.PetaPoco
{
    /// <summary>
    /// 一个通用的PetaPoco数据源类
    /// </summary>
    public class QuerySource<T> : IQuerySource<T>
    {

        /// <summary>
        /// Web.config中数据库连接的名字
        /// </summary>
        private readonly string _connectionStringName;

        /// <summary>
        /// 连接字符串
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// 提供者
        /// </summary>
        private readonly string _providerName;


        /// <summary>
        /// 数据访问From语句
        /// </summary>
        private readonly string _fromClause;


        /// <summary>
        /// 使用 web.config中一个数据库连接，自动使用类名作为表名.
        /// </summary>
        /// <param name="connectionStringName"></param>
        public QuerySource(string connectionStringName)
        {
            connectionStringName.MustNotNullAndNotWhiteSpace("connectionStringName");
            _connectionStringName = connectionStringName;
            // With no explicit table, the FROM text is T's type name passed through ToPluralize,
            // so the table name depends on the entity class name.
            _fromClause = typeof(T).Name.ToPluralize();
        }

        /// <summary>
        /// 使用 web.config中一个数据库连接，自定表名.
        /// </summary>
        /// <param name="connectionStringName">web.config中一个数据库连接的名字</param>
        /// <param name="fromClause">表名</param>
        public QuerySource(string connectionStringName, string fromClause)
        {
            connectionStringName.MustNotNullAndNotWhiteSpace("connectionStringName");
            fromClause.MustNotNullAndNotWhiteSpace("fromClause");

            // Only _connectionStringName is set here, so CreateDatabase takes the named-connection
            // branch and _connectionString and _providerName stay null.
            _connectionStringName = connectionStringName;
            _fromClause = fromClause;
        }


        /// <summary>
        /// 使用原始类型的的连接字符串和提供者
        /// </summary>
        /// <param name="connectionString">连接字符串／数据库服务器，操作用户，密码等</param>
        /// <param name="providerName">数据库提供者,如oracle(Oracle提供者)</param>
        /// <param name="fromClause">表名</param>
        public QuerySource(string connectionString, string providerName, string fromClause)
        {
            connectionString.MustNotNullAndNotWhiteSpace("connectionString");
            providerName.MustNotNullAndNotWhiteSpace("providerName");
            fromClause.MustNotNullAndNotWhiteSpace("fromClause");

            // _connectionStringName stays null here, which makes CreateDatabase use this raw
            // connection string and provider pair.
            _connectionString = connectionString;
            _providerName = providerName;
            _fromClause = fromClause;
        }


        #region IQuerySource<T> 成员

        /// <summary>
        /// 返回分页的结果(包含分页信息)
        /// </summary>
        /// <param name="query">查询参数</param>
        /// <param name="page">当前页</param>
        /// <param name="itemsPerPage">每一页的数据项</param>
        /// <returns>分页对结果</returns>
        public PageResult<T> Page(QueryArgument query, long page, long itemsPerPage)
        {
            query.MustNotNull("query");
            // The database lives only for this call and is disposed when the using block exits.
            using (var database = this.CreateDatabase())
            {
                return this.Page(database, query, page, itemsPerPage);
            }
        }

        /// <summary>
        /// 返回分页的结果(包含分页信息)
        /// </summary>
        /// <param name="db">数据库操作</param>
        /// <param name="query">查询参数</param>
        /// <param name="page">当前页</param>
        /// <param name="itemsPerPage">每一页的数据项</param>
        /// <returns>分页对结果</returns>
        protected virtual PageResult<T> Page(Database db, QueryArgument query, long page, long itemsPerPage)
        {
            var sql = this.CreateSqlFromQuery(query);
            // PetaPoco's Page counts page from 1, so page 3 with 20 items per page skips 40 rows
            // and reads rows 41 to 60. It also reports total counts, which CreatePageResult copies
            // into the returned PageResult.
            return this.CreatePageResult(db.Page<T>(page, itemsPerPage, sql));
        }

        /// <summary>
        /// 截取指定数目的数据项
        /// </summary>
        /// <param name="query">查询参数</param>
        /// <param name="skip">要忽略的数据项个数</param>
        /// <param name="take">要截取的数据项数目</param>
        /// <returns>指定数目的数据项</returns>
        public IEnumerable<T> SkipTake(QueryArgument query, long skip, long take)
        {
            query.MustNotNull("query");
            using (var database = this.CreateDatabase())
            {
                return this.SkipTake(database, query, skip, take);
            }
        }

        /// <summary>
        /// 截取指定数目的数据项
        /// </summary>
        /// <param name="db">数据库操作</param>
        /// <param name="query">查询参数</param>
        /// <param name="skip">要忽略的数据项个数</param>
        /// <param name="take">要截取的数据项数目</param>
        /// <returns>指定数目的数据项</returns>
        protected virtual IEnumerable<T> SkipTake(Database db, QueryArgument query, long skip, long take)
        {
            var sql = this.CreateSqlFromQuery(query);
            // Unlike Page, this takes a raw row offset, so skip 40 and take 20 return rows 41 to
            // 60 with no totals.
            return db.SkipTake<T>(skip, take, sql);
        }


        /// <summary>
        /// 获取所有满足查询条件的数据项
        /// </summary>
        /// <param name="query">查询参数</param>
        /// <returns>所有满足查询条件的数据项</returns>
        public IEnumerable<T> Fetch(QueryArgument query)
        {
            query.MustNotNull("query");
            using (var database = this.CreateDatabase())
            {
                return this.Fetch(database, query);
            }
        }

        /// <summary>
        /// 获取所有满足查询条件的数据项
        /// </summary>
        /// <param name="db">数据库操作</param>
        /// <param name="query">查询参数</param>
        /// <returns>所有满足查询条件的数据项</returns>
        protected virtual IEnumerable<T> Fetch(Database db, QueryArgument query)
        {
            var sql = this.CreateSqlFromQuery(query);
            // Returns every row that matches the query, with no paging.
            return db.Fetch<T>(sql);
        }


        /// <summary>
        /// 返回符合查询条件的一个值
        /// </summary>
        /// <param name="query">查询参数</param>
        /// <returns>返回符合查询条件的一个值</returns>
        public T SingleOrDefault(QueryArgument query)
        {
            query.MustNotNull("query");
            using (var database = this.CreateDatabase())
            {
                return this.SingleOrDefault(database, query);
            }
        }

        /// <summary>
        /// 返回符合查询条件的一个值
        /// </summary>
        /// <param name="db">数据库操作</param>
        /// <param name="query">查询参数</param>
        /// <returns>返回符合查询条件的一个值</returns>
        protected virtual T SingleOrDefault(Database db, QueryArgument query)
        {
            var sql = this.CreateSqlFromQuery(query);
            // PetaPoco returns default(T) when no row matches and throws when more than one row
            // matches.
            return db.SingleOrDefault<T>(sql);
        }

        /// <summary>
        /// 返回指定ID的数据
        /// </summary>
        /// <param name="id">传入的实体ID数据，一般为主键</param>
        public T SingleOrDefault(object id, bool includeRelation = true)
        {
            id.MustNotNull("id");
            using (var database = this.CreateDatabase())
            {
                return this.SingleOrDefault(database, id, includeRelation);
            }
        }

        /// <summary>
        /// 返回指定ID的数据
        /// </summary>
        /// <param name="id">传入的实体ID数据，一般为主键</param>
        protected virtual T SingleOrDefault(Database db, object id, bool includeRelation = true)
        {
            // The id is wrapped in an anonymous object with an ID property, so the lookup reuses
            // the same SQL path as any other query.
            var query = QueryArgument.Create(new { ID = id });
            var sql = this.CreateSqlFromQuery(query);
            return db.SingleOrDefault<T>(sql);
        }

        #endregion

        #region 辅助方法
        /// <summary>
        /// 构造一个数据库连接实例
        /// </summary>
        protected Database CreateDatabase()
        {
            // A non-null connection name takes priority. Only the three-argument constructor
            // leaves it null, and that constructor guarantees a connection string and a provider.
            if (_connectionStringName != null)
                return new Database(_connectionStringName);
            return new Database(_connectionString,_providerName);
        }

        /// <summary>
        /// 根据查询条件构造Sql
        /// </summary>
        private Sql CreateSqlFromQuery(QueryArgument query)
        {
            // SQL is built in a fixed order: SELECT, FROM, WHERE, then ORDER BY.
            var sql = Sql.Builder;

            // A null or empty column list falls back to SELECT *, so callers can leave Columns
            // unset to get whole rows.
            if (query.Columns != null && query.Columns.Any())
            {
                sql.Select(query.Columns.ToArray());
            }
            else
            {
                sql.Select("*");
            }

            // The FROM text is inserted as written, so a value such as "Orders o" yields "FROM
            // Orders o" and may include an alias or a join.
            sql.Append(string.Format("FROM {0}", _fromClause));

            if (query.WhereClauses != null)
            {
                foreach (var w in query.WhereClauses)
                {
                    // Blank clauses are skipped, which lets callers pass optional filters without
                    // producing an empty WHERE.
                    if (!string.IsNullOrWhiteSpace(w.Clause))
                    {
                        // PetaPoco joins consecutive Where calls with AND, so "Age > @0" followed
                        // by "Name = @0" becomes WHERE (Age > @0) AND (Name = @0), with each
                        // clause keeping its own arguments.
                        sql.Where(w.Clause, w.Arguments);
                    }
                }
            }

            // When the query supplies any ordering, the defaults are ignored entirely rather than
            // merged with it.
            if (query.OrderClauses.Any())
            {
                foreach (var orderClause in query.OrderClauses)
                {
                    // Consecutive OrderBy calls are joined with commas, so "Name" then "ID DESC"
                    // gives ORDER BY Name, ID DESC.
                    sql.OrderBy(orderClause);
                }
            }
            else if (this.DefaultOrderClauses.Any())
            {
                // The default ordering applies only when the caller gives none. By default there
                // is none, and then the SQL has no ORDER BY at all.
                foreach (var orderClause in this.DefaultOrderClauses)
                {
                    sql.OrderBy(orderClause);
                }
            }
            return sql;
        }

        /// <summary>
        /// 由PetaPoco的Page构造自定义分页
        /// </summary>
        /// <param name="page">PetaPoco.Page</param>
        protected PageResult<T> CreatePageResult(Page<T> page)
        {
            // PetaPoco's Page is copied field by field into this library's own PageResult, so
            // callers do not depend on the PetaPoco type.
            var pageResult = new PageResult<T>();
            pageResult.CurrentPage = page.CurrentPage;
            pageResult.Items = page.Items;
            pageResult.ItemsPerPage = page.ItemsPerPage;
            pageResult.TotalItems = page.TotalItems;
            pageResult.TotalPages = page.TotalPages;
            return pageResult;
        }

        /// <summary>
        /// 定义排序，默认为空
        /// </summary>
        protected virtual string[] DefaultOrderClauses
        {
            // Returns an empty array, so no default ordering is applied unless a subclass
            // overrides this to supply order clauses.
            get { return new string[]{}; }
        }

        #endregion

    }
}

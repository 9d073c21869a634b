/*
 * Holds the parts of a database query (selected columns, where clauses with positional arguments,
 * and order clauses) and builds them through factory methods. The column and order overloads start
 * from the where-clause overload, then set Columns or append to OrderClauses. Create(object) turns
 * each public property into a "Name = @i" test joined with AND. All hands out one instance created
 * once for the class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Happy.ExtentionMethods;

namespace Happy.Query
{
    /// <summary>
    /// query数据库的参数对象
    /// </summary>
    public sealed class QueryArgument
    {
        /// <summary>
        /// 查询所有
        /// </summary>
        private static readonly QueryArgument _All = new QueryArgument();

        /// <summary>
        /// Lists start empty rather than null, so the factories can add to them directly.
        /// </summary>
        public QueryArgument()
        {
            Columns = new List<string>();
            WhereClauses = new List<WhereClause>();
            OrderClauses = new List<string>();
        }

        /// <summary>
        /// 要获取的字段
        /// </summary>
        public List<string> Columns { get; set; }
        /// <summary>
        /// where的条件
        /// </summary>
        public List<WhereClause> WhereClauses { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        public List<string> OrderClauses { get; set; }

        public static QueryArgument All
        {
            get
            {
                // Every caller receives this same instance, so anything added to its lists is seen
                // by all later callers.
                return _All;
            }
        }

        /// <summary>
        /// 创建参数
        /// </summary>
        public static QueryArgument Create(string whereClause, object[] whereClauseArguments)
        {
            // The collection initializer adds to the constructor's list, leaving exactly one where
            // clause.
            return new QueryArgument { WhereClauses = { WhereClause.Create(whereClause, whereClauseArguments) } };
        }

        /// <summary>
        /// 创建参数
        /// </summary>
        public static QueryArgument Create(string whereClause, object[] whereClauseArguments, params string[] orderClauses)
        {
            var newQueryArgument = Create(whereClause, whereClauseArguments);
            // With no order arguments, params gives an empty array and the list stays empty.
            newQueryArgument.OrderClauses.AddRange(orderClauses);
            return newQueryArgument;
        }

        /// <summary>
        /// 创建参数
        /// </summary>
        public static QueryArgument Create(List<string> columns, string whereClause, object[] whereClauseArguments)
        {
            var newQueryArgument = Create(whereClause, whereClauseArguments);
            // Stores the caller's list itself, so later changes on either side are shared, and a
            // null list leaves Columns null.
            newQueryArgument.Columns = columns;
            return newQueryArgument;
        }

        /// <summary>
        /// 创建参数
        /// </summary>
        public static QueryArgument Create(List<string> columns, string whereClause, object[] whereClauseArguments, params string[] orderClauses)
        {
            var newQueryArgument = Create(columns, whereClause, whereClauseArguments);
            newQueryArgument.OrderClauses.AddRange(orderClauses);
            return newQueryArgument;
        }


        /// <summary>
        /// 创建参数
        /// </summary>
        /// <example>
        /// QueryArgument p = QueryArgument.Create(new {Header = "header", Content = "content",  ... })
        /// //p.WhereClause = "Header = @0 AND Content = @1 and ..."
        /// //p.WhereClauseArguments = "header", "content"
        /// </example>
        public static QueryArgument Create(object condition)
        {
            Check.MustNotNull(condition, "condition");

            var properties = condition.GetType().GetProperties();
            var sb = new StringBuilder();
            // An object with no public properties yields an empty where clause and no arguments.
            var parameters = new object[properties.Length];

            for (var i = 0; i < properties.Length; i++)
            {
                if (i != 0)
                {
                    sb.Append(" AND ");
                }

                // For new { Header = "h", Content = "c" } this builds "Header = @0 AND Content =
                // @1" with arguments "h", "c".
                sb.AppendFormat("{0} = @{1}", properties[i].Name, i);
                // A null property value is stored as a null argument, not skipped.
                parameters[i] = properties[i].GetValue(condition);
            }

            // The result has no columns and no order clauses.
            return Create(sb.ToString(), parameters);
        }
    }
}

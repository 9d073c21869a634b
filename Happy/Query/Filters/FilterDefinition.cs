/*
 * Turns a tree of Filter and FilterGroup nodes into one WhereClause. BuildWhereClause walks the
 * tree with a private visitor that appends SQL text to a StringBuilder and collects each constant
 * or parameter value into a list, writing @n in the text, where n is the value's index in that
 * list. Property operands are written as raw column names instead. A _first flag keeps the first
 * filter of the clause, and of each group, from getting an AND or OR in front.
 */
using System.Collections.Generic;
using System.Text;
using Happy.ExtentionMethods;

namespace Happy.Query.Filters
{
    /// <summary>
    /// 过滤定义：把过滤器树转为一个带 @0、@1 … 占位符的where条件
    /// </summary>
    public class FilterDefinition
    {
        /// <summary>
        /// Maps each operator to its SQL text; an operator missing from this table throws
        /// KeyNotFoundException in Visit(Filter). Contains and NotContains become LIKE, and ToSql
        /// wraps their value in %.
        /// </summary>
        private static readonly Dictionary<Operator, string> _operators = new Dictionary<Operator, string>
        {
            { Operator.Equal, "=" },
            { Operator.NotEqual, "<>" },
            { Operator.GreaterThan, ">" },
            { Operator.LessThan, "<" },
            { Operator.GreaterThanOrEquals, ">=" },
            { Operator.LessThanOrEquals, "<=" },
            { Operator.Contains, "LIKE" },
            { Operator.NotContains, "NOT LIKE" },
            { Operator.Between, "BETWEEN" },
            { Operator.NotBetween, "NOT BETWEEN" }
        };

        private readonly IFilter _filter;

        public FilterDefinition(IFilter filter)
        {
            Check.MustNotNull(filter, "filter");
            _filter = filter;
        }

        /// <summary>
        /// 生成where条件
        /// </summary>
        public WhereClause BuildWhereClause()
        {
            // With this empty dictionary, any Parameter operand fails with KeyNotFoundException.
            return BuildWhereClause(new Dictionary<string, object>());
        }

        /// <summary>
        /// 生成where条件，参数类型的操作数从arguments取值
        /// </summary>
        public WhereClause BuildWhereClause(IDictionary<string, object> arguments)
        {
            Check.MustNotNull(arguments, "arguments");
            // A new visitor is made for each call, so one FilterDefinition can build clauses
            // repeatedly with different arguments.
            var visitor = new WhereClauseVisitor(arguments);
            _filter.Accept(visitor);
            // E.g. Filter(And, "Title", Contains, constant "ab") gives Clause "Title LIKE @0" with
            // Arguments ["%ab%"].
            return WhereClause.Create(visitor.Clause.ToString(), visitor.Arguments.ToArray());
        }

        private sealed class WhereClauseVisitor : IFilterVisitor
        {
            private readonly IDictionary<string, object> _arguments;
            /// <summary>
            /// True until something has been written at the current level. One flag serves all
            /// levels, so a group resets it on entry and clears it after its closing parenthesis.
            /// </summary>
            private bool _first = true;

            public WhereClauseVisitor(IDictionary<string, object> arguments)
            {
                _arguments = arguments;
            }

            public readonly StringBuilder Clause = new StringBuilder();

            public readonly List<object> Arguments = new List<object>();

            public void Visit(FilterGroup group)
            {
                // An empty group writes nothing, not even its connector, and leaves _first as it
                // was, so the next filter is still joined correctly.
                if (group.Filters.Length == 0)
                    return;

                AppendConnector(group.Connector);
                Clause.Append("(");
                // Reset so the group's first member gets no connector inside the parentheses:
                // filter A, then a group of B and C with Or, gives "A = @0 AND (B = @1 OR C =
                // @2)".
                _first = true;
                foreach (var filter in group.Filters)
                {
                    filter.Accept(this);
                }
                Clause.Append(")");
                // After the closing parenthesis the group counts as written, so its next sibling
                // is joined with that sibling's connector.
                _first = false;
            }

            public void Visit(Filter filter)
            {
                AppendConnector(filter.Connector);
                // The property name is written into the SQL text as it is, not as a parameter.
                Clause.Append(filter.Property).Append(" ").Append(_operators[filter.Operator]).Append(" ");
                bool isLike = filter.Operator == Operator.Contains || filter.Operator == Operator.NotContains;
                Clause.Append(ToSql(filter.Operands[0], isLike));
                // Only Between and NotBetween read a second operand, giving "P BETWEEN @0 AND @1";
                // operands past those read are ignored.
                if (filter.Operator == Operator.Between || filter.Operator == Operator.NotBetween)
                {
                    Clause.Append(" AND ").Append(ToSql(filter.Operands[1], false));
                }
                _first = false;
            }

            /// <summary>
            /// 与前一个过滤器的连接；第一个过滤器只保留“非”
            /// </summary>
            private void AppendConnector(Connector connector)
            {
                // NOT comes from the connector, not from position, so a first filter with OrNot
                // still writes "NOT Title = @0" and only the OR is dropped. A later one writes "
                // OR NOT …", and Not on its own joins with AND.
                bool not = connector == Connector.Not || connector == Connector.AndNot || connector == Connector.OrNot;
                if (!_first)
                {
                    Clause.Append(connector == Connector.Or || connector == Connector.OrNot ? " OR " : " AND ");
                }
                if (not)
                {
                    Clause.Append("NOT ");
                }
            }

            private string ToSql(Operand operand, bool isLike)
            {
                // Property operands go in as raw column names with no placeholder, e.g. "Start <
                // End".
                if (operand.OperandType == OperandType.Property)
                    return (string)operand.Value;

                // A Parameter operand is looked up by name in the arguments, and a missing name
                // throws KeyNotFoundException; any other operand's value is used as it is.
                object value = operand.OperandType == OperandType.Parameter
                    ? _arguments[(string)operand.Value]
                    : operand.Value;
                // The value is added before the count is read, so the first value becomes @0 and
                // the second @1. For LIKE the value becomes the text %value%, and a null value
                // gives "%%".
                Arguments.Add(isLike ? "%" + value + "%" : value);
                return "@" + (Arguments.Count - 1);
            }
        }
    }
}

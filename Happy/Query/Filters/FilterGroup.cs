/*
 * Composite node of the filter tree: a connector plus child filters, which FilterDefinition writes
 * inside parentheses, joined by each child's own connector; groups can nest. Accept dispatches to
 * the visitor's Visit(FilterGroup).
 */
using Happy.ExtentionMethods;

namespace Happy.Query.Filters
{
    /// <summary>
    /// 过滤器分组，生成SQL时加括号
    /// </summary>
    public sealed class FilterGroup : IFilter
    {
        public FilterGroup(Connector connector, params IFilter[] filters)
        {
            // An empty array is allowed; FilterDefinition writes nothing for such a group.
            Check.MustNotNull(filters, "filters");

            Connector = connector;
            Filters = filters;
        }

        public Connector Connector { get; private set; }

        public IFilter[] Filters { get; private set; }

        public void Accept(IFilterVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

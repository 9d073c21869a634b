/*
 * A single comparison in a filter tree: a property, an operator and its operands, plus the
 * connector that joins it to the previous filter. Accept hands the filter to the visitor's
 * Visit(Filter) overload, which is how FilterDefinition writes it as SQL.
 */
using Happy.ExtentionMethods;

namespace Happy.Query.Filters
{
    /// <summary>
    /// 过滤条件：属性 操作符 操作数
    /// </summary>
    public sealed class Filter : IFilter
    {
        public Filter(Connector connector, string property, Operator @operator, params Operand[] operands)
        {
            // The operand count is not checked here: FilterDefinition reads Operands[0] for every
            // operator and Operands[1] for Between and NotBetween, and an array that is too short
            // fails there with IndexOutOfRangeException.
            Check.MustNotNullAndNotWhiteSpace(property, "property");
            Check.MustNotNull(operands, "operands");

            Connector = connector;
            Property = property;
            Operator = @operator;
            Operands = operands;
        }

        public Connector Connector { get; private set; }

        public string Property { get; private set; }

        public Operator Operator { get; private set; }

        public Operand[] Operands { get; private set; }

        public void Accept(IFilterVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}

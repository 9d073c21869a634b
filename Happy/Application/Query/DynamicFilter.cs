/*
 * Describes one client-supplied condition (property, operator, connector and constant values) and
 * turns it into a query Filter.
 */
using Happy.Query.Filters;
using System.Linq;

namespace Happy.Application.Query
{
    public sealed class DynamicFilter
    {
        public Connector Connector { get; set; }

        public string Property { get; set; }

        public Operator Operator { get; set; }

        public DataValue[] Values { get; set; }

        internal IFilter ToFilter()
        {
            Operand[] operands = GetOperands();
            return new Filter(Connector, Property, Operator, operands);
        }

        private Operand[] GetOperands()
        {
            // Each value becomes a constant operand without DataType conversion. A string array
            // keeps only its first element, so any extra elements are dropped and an empty array
            // throws IndexOutOfRangeException.
            return Values.Select(x =>
                       {
                           return new Operand(
                                 OperandType.Constant,
                                 x.Value is string[] ? ((string[])x.Value)[0] : x.Value); // 表单字段绑定到object时为string[]
                       }).ToArray();
        }
    }
}

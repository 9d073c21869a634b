/*
 * The value side of a filter comparison, tagged with how FilterDefinition writes it: a Property
 * value is inserted as a column name, a Parameter value names an entry in the arguments
 * dictionary, and any other type's value becomes a placeholder argument as it is.
 */
namespace Happy.Query.Filters
{
    /// <summary>
    /// 操作数
    /// </summary>
    public sealed class Operand
    {
        /// <summary>
        /// Nothing is checked here; for Property and Parameter the value must be a string, because
        /// FilterDefinition casts it with (string).
        /// </summary>
        public Operand(OperandType operandType, object value)
        {
            OperandType = operandType;
            Value = value;
        }

        /// <summary>
        /// 操作数类型：常量、属性（列名）或参数（参数名）
        /// </summary>
        public OperandType OperandType { get; private set; }

        /// <summary>
        /// 常量值、属性名或参数名
        /// </summary>
        public object Value { get; private set; }
    }
}

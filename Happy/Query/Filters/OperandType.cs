/*
 * Says whether an operand is a constant, a property or a parameter.
 */
namespace Happy.Query.Filters
{
    public enum OperandType
    {
        Constant,
        Property,
        Parameter
    }
}

/*
 * Comparison operators a filter can apply: equality, ordering, containment and range, with negated
 * containment and range.
 */
namespace Happy.Query.Filters
{
    /// <summary>
    /// 用于持久化时的判断符号
    /// </summary>
    public enum Operator
    {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        GreaterThanOrEquals,
        LessThanOrEquals,
        Contains,
        NotContains,
        Between,
        NotBetween,
    }
}

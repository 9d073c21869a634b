/*
 * Pairs a property with a sort direction and renders them as an order clause.
 */
namespace Happy.Application.Query
{
    public sealed class Sorter
    {
        public string Property { get; set; }

        public SorterDirection Direction { get; set; }

        internal string ToSorterClause()
        {
            // Writes the property, a space, and the name of the enum member, not its numeric
            // value.
            return string.Format("{0} {1}", Property, Direction);
        }
    }
}

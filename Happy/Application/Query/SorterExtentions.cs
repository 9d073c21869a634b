/*
 * Converts sorters into order-clause strings while keeping their order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Happy.Application.Query
{
    public static class SorterExtentions
    {
        internal static List<string> ToOrderClauses(this IEnumerable<Sorter> that)
        {
            // Null input yields an empty list, so callers never receive null.
            if (that == null)
                return new List<string>();
            else
                return that.Select(x => x.ToSorterClause()).ToList();
        }
    }
}

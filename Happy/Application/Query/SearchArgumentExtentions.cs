/*
 * Turns search arguments into a property-to-value dictionary for filter definitions.
 */
using System.Collections.Generic;
using System.Linq;

namespace Happy.Application.Query
{
    public static class SearchArgumentExtentions
    {
        internal static IDictionary<string, object> ToArguments(this IEnumerable<SearchArgument> that)
        {
            // Null input gives an empty dictionary. A repeated Property makes ToDictionary throw,
            // and each value is converted according to its own DataType.
            if (that == null)
                return new Dictionary<string, object>();
            else
                return that.ToDictionary(x => x.Property, x => x.Value.ToConvertedValue());
        }
    }
}

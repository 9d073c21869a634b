/*
 * Converts a nested, client-supplied tree of filter groups into query filters and then a where
 * clause. Each group recursively converts its sub-groups, then its own filters, and combines them
 * all under its connector as one FilterGroup. Only the root group is wrapped in a FilterDefinition
 * to build the clause.
 */
using Happy.Query;
using Happy.Query.Filters;
using System.Collections.Generic;
using System.Linq;

namespace Happy.Application.Query
{
    public sealed class DynamicFilterGroup
    {
        public Connector Connector { get; set; }

        public DynamicFilterGroup[] Groups { get; set; }

        public DynamicFilter[] Filters { get; set; }

        internal WhereClause ToWhereClause()
        {
            FilterDefinition filterDefinition = new FilterDefinition(ToFilter());
            return filterDefinition.BuildWhereClause();
        }

        internal IFilter ToFilter()
        {
            IFilter[] filters = GetFilters();
            return new FilterGroup(Connector, filters);
        }

        private IFilter[] GetFilters()
        {
            List<IFilter> filters = new List<IFilter>();
            // Null arrays are skipped, so a group that has neither yields an empty FilterGroup.
            // Sub-groups always come before plain filters in the result.
            if (Groups != null)
            {
                filters.AddRange(
                    Groups.Select(x => x.ToFilter())
                    );
            }
            if (Filters != null)
            {
                filters.AddRange(
                    Filters.Select(x => x.ToFilter())
                    );
            }

            return filters.ToArray();
        }

    }
}

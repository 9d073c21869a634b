/*
 * Front end for read queries. Each public entry point turns a QueryRequest into a QueryArgument
 * using the subclass's FilterDefinition and passes it to the IQuerySource resolved from the
 * service locator. QueryRequest carries client input (columns, search arguments, a dynamic filter
 * tree, sorters and paging). Its ToQueryArgument builds the order clauses plus up to two where
 * clauses, one from the filter tree and one from the fixed definition. The protected overloads let
 * subclasses change how paging and fetching run once the argument is built.
 */
using Happy.Primitive;
using Happy.Query;
using Happy.Query.Filters;
using System.Collections.Generic;

namespace Happy.Application.Query
{
    public abstract class QueryService<T, TId> : ServiceBase, IQueryService<T, TId>
    {
        public PageResult<T> Page(QueryRequest request)
        {
            QueryArgument queryArgument = request.ToQueryArgument(FilterDefinition);
            // Page and ItemsPerPage are passed through exactly as sent; no range check happens at
            // this level.
            return Page(queryArgument, request.Page, request.ItemsPerPage);
        }

        protected virtual PageResult<T> Page(QueryArgument queryArgument, long page, long itemsPerPage)
        {
            return QuerySource.Page(queryArgument, page, itemsPerPage);
        }


        public IEnumerable<T> Fetch(QueryRequest request)
        {
            QueryArgument queryArgument = request.ToQueryArgument(FilterDefinition);
            return Fetch(queryArgument);
        }

        protected virtual IEnumerable<T> Fetch(QueryArgument queryArgument)
        {
            return QuerySource.Fetch(queryArgument);
        }

        public T SingleOrDefault(QueryRequest request)
        {
            QueryArgument queryArgument = request.ToQueryArgument(FilterDefinition);
            // Unlike Page and Fetch, this path has no protected overload, so subclasses cannot
            // intercept it.
            return QuerySource.SingleOrDefault(queryArgument);
        }

        public T SingleOrDefault(TId id, bool includeRelation = true)
        {
            return QuerySource.SingleOrDefault(id, includeRelation);
        }

        protected IQuerySource<T> QuerySource
        {
            get { return Service<IQuerySource<T>>(); }
        }

        /// <summary>
        /// May return null; ToQueryArgument then adds no definition-based where clause, and the
        /// request's search arguments are not used.
        /// </summary>
        protected abstract FilterDefinition FilterDefinition { get; }
    }

    public abstract class QueryService<T> : QueryService<T, System.Guid>
    {
    }

    public sealed class QueryRequest
    {
        public List<string> Columns { get; set; }
        
        public SearchArgument[] Arguments { get; set; }

        public DynamicFilterGroup Group { get; set; }

        public Sorter[] Sorters { get; set; }

        public long Page { get; set; }

        public long ItemsPerPage { get; set; }

        internal QueryArgument ToQueryArgument(FilterDefinition filterDefinition)
        {
            QueryArgument queryArgument = new QueryArgument();
            // The request's list object is assigned as is, so later changes to it are visible
            // through the query argument.
            queryArgument.Columns = Columns;

            if (Sorters != null)
            {
                // Without sorters, OrderClauses keeps whatever default QueryArgument gives it.
                queryArgument.OrderClauses = Sorters.ToOrderClauses();
            }

            // Example: a request with a Group and a non-null definition yields two where clauses,
            // with the group's clause first.
            List<WhereClause> whereClauses = new List<WhereClause>();

            if(Group != null)
            {
                whereClauses.Add(Group.ToWhereClause());
            }
            if(filterDefinition != null)
            {
                // Null Arguments become an empty dictionary in ToArguments, so the definition's
                // clause is still built.
                whereClauses.Add(filterDefinition.BuildWhereClause(Arguments.ToArguments()));
            }

            queryArgument.WhereClauses = whereClauses;

            return queryArgument;
        }
    }
}

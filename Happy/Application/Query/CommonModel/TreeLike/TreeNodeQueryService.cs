/*
 * Adds a child-listing query to the generic query service for tree-shaped views. The request is
 * turned into a query argument using the service's filter definition, and the query source then
 * returns the children of the given id. The single-parameter form fixes the id type to Guid.
 */
using Happy.Dto.CommonModel.TreeLike;
using Happy.Query;
using Happy.Query.CommonModel.TreeLike;
using System.Collections.Generic;

namespace Happy.Application.Query.CommonModel.TreeLike
{
    public abstract class TreeNodeQueryService<T, TId> : QueryService<T, TId>,
        ITreeNodeQueryService<T, TId>
        where T : ITreeNodeView<TId>
        where TId : struct
    {
        public IEnumerable<T> Children(QueryRequest request, TId? id)
        {
            QueryArgument queryArgument = request.ToQueryArgument(FilterDefinition);
            return Children(queryArgument, id);
        }

        /// <summary>
        /// Overridable hook; a null id is passed straight through to the query source.
        /// </summary>
        protected virtual IEnumerable<T> Children(QueryArgument queryArgument, TId? id)
        {
            return QuerySource.Children(queryArgument, id);
        }
    }

    public abstract class TreeNodeQueryService<T> : TreeNodeQueryService<T, System.Guid>
        where T : ITreeNodeView<System.Guid>
    {
    }
}

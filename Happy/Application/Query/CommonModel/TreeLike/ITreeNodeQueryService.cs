/*
 * Extends the query service for tree-shaped views with a lookup of child nodes; Children takes a
 * nullable id, so a caller may pass null.
 */
using Happy.Application.Query;
using Happy.Dto.CommonModel.TreeLike;
using System.Collections.Generic;

namespace Happy.Application.Query.CommonModel.TreeLike
{
    public interface ITreeNodeQueryService<T, TId> : IQueryService<T, TId> where T : ITreeNodeView<TId> where TId : struct
    {
        IEnumerable<T> Children(QueryRequest request, TId? id);
    }
}

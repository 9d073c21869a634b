/*
 * Application-level query contract driven by QueryRequest: paged, listed and single-result reads,
 * plus a lookup by id that includes relations unless told otherwise.
 */
using Happy.Query;
using System.Collections.Generic;

namespace Happy.Application.Query
{
    public interface IQueryService<T, TId>
    {
        PageResult<T> Page(QueryRequest request);
        IEnumerable<T> Fetch(QueryRequest request);
        T SingleOrDefault(QueryRequest request);
        T SingleOrDefault(TId id, bool includeRelation = true);
    }
}

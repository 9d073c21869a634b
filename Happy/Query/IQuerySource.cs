/*
 * Data-source contract driven by QueryArgument: paged reads by page number and size, skip/take
 * slices, full lists, a single match, and lookup by an untyped id.
 */
using System.Collections.Generic;

namespace Happy.Query
{
    public interface IQuerySource<T>
    {
        /// <summary>
        /// 分页方法
        /// </summary>
        PageResult<T> Page(
               QueryArgument query,
               long page, long itemsPerPage);

        /// <summary>
        /// Takes offsets and counts rather than a page number and page size.
        /// </summary>
        IEnumerable<T> SkipTake(QueryArgument query, long skip, long take);

        /// <summary>
        /// 根据条件获取实体列表 
        /// </summary>
        IEnumerable<T> Fetch(QueryArgument query);

        /// <summary>
        /// 获取单个实体
        /// </summary>
        T SingleOrDefault(QueryArgument query);

        /// <summary>
        /// 根据键获取实体
        /// </summary>
        T SingleOrDefault(object id, bool includeRelation = true);
    }
}

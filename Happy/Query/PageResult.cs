/*
 * One page of results with its paging totals: current page, page count, total item count and page
 * size.
 */
using System.Collections;
using System.Collections.Generic;

namespace Happy.Query
{
    public class PageResult<T>
    {
        public long CurrentPage { get; set; }
        public long TotalPages { get; set; }
        public long TotalItems { get; set; }
        public long ItemsPerPage { get; set; }
        public IEnumerable<T> Items { get; set; }
    }
}

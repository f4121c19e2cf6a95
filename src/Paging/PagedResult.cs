/*
 * Holds one page of items, its count, the total across all pages, and the offset and limit that
 * were used.
 */
using System.Collections.Generic;

namespace RalraTra.Common.Paging
{
    public class PagedResult<T>
    {
        public IEnumerable<T>? Items { get; set; }
        public long ItemsCount { get; set; }
        public long TotalItemsCount { get; set; }
        public int? Offset { get; set; } = 0;
        public int? Limit { get; set; } = 0;
    }
}

/*
 * Holds the client's paging request, bounded by annotations: offset from 0 to 9999 and limit from
 * 1 to 100. Null values pass validation.
 */
using System.ComponentModel.DataAnnotations;

namespace RalraTra.Common.Paging
{
    public class PagingOptions
    {
        [Range(0, 9999, ErrorMessage = "Offset must be greater than zero")]
        public int? Offset { get; set; }

        [Range(1, 100, ErrorMessage = "Limit must be greater than 0 and less than 100")]
        public int? Limit { get; set; }
    }
}

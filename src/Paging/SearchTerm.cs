/*
 * Holds one parsed search term: name, operator, value, whether all three parts were present, and
 * the provider that builds its filter.
 */
using RalraTra.Common.Paging.Providers;

namespace RalraTra.Common.Paging
{
    public class SearchTerm
    {
        public string? Name { get; set; }
        public string? Operator { get; set; }
        public string? Value { get; set; }
        public bool ValidSyntax { get; set; }
        public ISearchExpressionProvider? ExpressionProvider { get; set; }
    }
}

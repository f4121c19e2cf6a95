/*
 * Holds one sort request: the property name, its direction, and whether it is a default sort.
 */
namespace RalraTra.Common.Paging
{
    public class SortTerm
    {
        public string? Name { get; set; }
        public bool Descending { get; set; }
        public bool Default { get; set; }
    }
}

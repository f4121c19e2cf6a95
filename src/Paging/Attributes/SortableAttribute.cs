using System;

namespace RalraTra.Common.Paging.Attributes
{
    /// <summary>
    /// Marks a TModel property as sortable. Names match in any case and are resolved against
    /// TEntity.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SortableAttribute : Attribute
    {
        public string[]? OrderBy { get; set; }

        /// <summary>
        /// Gets or sets whether this sort term should be used as the default
        /// if no sort is supplied.
        /// </summary>
        /// <remarks>
        /// The default value is <see langword="false"  />. Only one term should 
        /// be marked as the <see cref="Default"/>. Marking multiple will yield
        /// undefined results.
        /// </remarks>
        public bool Default { get; set; }
    }
}

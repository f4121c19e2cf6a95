using RalraTra.Common.Paging.Providers;
using System;

namespace RalraTra.Common.Paging.Attributes
{
    /// <summary>
    /// Marks a TModel property as filterable. Its name is resolved against TEntity when a filter is
    /// applied.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SearchableAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the provider that should be used to compose the LINQ expression. The default
        /// provider is equivalent to a straight up equality comparison.
        /// </summary>
        public ISearchExpressionProvider ExpressionProvider { get; set; } =
            new DefaultSearchExpressionProvider();
    }

    /// <summary>
    /// The subclasses below only swap the provider. The processors still find them because
    /// GetCustomAttributes&lt;SearchableAttribute&gt; matches derived attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SearchableContainsAttribute : SearchableAttribute
    {
        /// <summary>
        /// Configures this property to also be searchable using the <see cref="SearchableAttribute"/>.
        /// </summary>
        /// <remarks>
        /// The <see cref="SearchableContainsAttribute"/> performs case-insensitve comparisons.
        /// </remarks>
        public SearchableContainsAttribute()
        {
            // The target property must be a string, or building the filter throws.
            ExpressionProvider = new ContainsSearchExpressionProvider();
        }
    }

    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SearchableDecimalAttribute : SearchableAttribute
    {
        /// <summary>
        /// Configures this property to accept decimals and be searchable using the <see cref="SearchableAttribute"/> and 
        /// will handle comparison to decimal amounts stored as ints in hundredths (a precision of 2).
        /// </summary>
        public SearchableDecimalAttribute()
        {
            // The target property must be an int, because the scaled input is an int constant.
            ExpressionProvider = new DecimalToIntSearchExpressionProvider();
        }
    }
}

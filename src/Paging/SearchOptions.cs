/*
 * Holds the search terms bound from a request. It validates them and applies them to a query, each
 * time through a new SearchOptionsProcessor. Validate reports term names that have no valid match.
 */
using RalraTra.Common.Paging.Processors;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace RalraTra.Common.Paging
{
    public class SearchOptions<TEntity, TModel> : IValidatableObject
    {
        public string[] Search { get; set; } = Array.Empty<string>();

        public IEnumerable<ValidationResult> Validate(
            ValidationContext validationContext)
        {
            var processor = new SearchOptionsProcessor<TEntity, TModel>(Search);

            var allTerms = processor.GetValidTerms().Select(x => x.Name);
            // A malformed term is flagged unless a valid term shares its name: "Price gt" alone is
            // reported even if Price is searchable. Except lists each name only once.
            var invalidTerms = processor.GetAllTerms().Select(x => x.Name).Except(allTerms, StringComparer.OrdinalIgnoreCase);

            foreach (var term in invalidTerms)
            {
                yield return new ValidationResult($"Invalid search term '{term}'", new[] { nameof(Search) });
            }
        }

        public IQueryable<TEntity> Apply(IQueryable<TEntity> query)
        {
            var processor = new SearchOptionsProcessor<TEntity, TModel>(Search);
            return processor.Apply(query);
        }
    }
}

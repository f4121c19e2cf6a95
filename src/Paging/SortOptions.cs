/*
 * Holds the requested sort terms. It validates them against the Sortable properties of TModel and
 * applies them to a query, creating a new SortOptionsProcessor for each call.
 */
using RalraTra.Common.Extensions;
using RalraTra.Common.Paging.Processors;
using RalraTra.Primitives.Types.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;


namespace RalraTra.Common.Paging
{
    public class SortOptions<TEntity, TModel> : IValidatableObject 
    {
        /// <summary>
        /// Null is allowed: the processor then yields no terms, so validation passes and Apply
        /// falls back to the default sort.
        /// </summary>
        public string[]? OrderBy { get; set; }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var processor = new SortOptionsProcessor<TEntity, TModel>(OrderBy!);

            var allTerms = processor.GetValidTerms().Select(x => x.Name);
            // Parsing always keeps a name, so unknown names are the only ones reported, each once
            // and without regard to case.
            var invalidTerms = processor.GetAllTerms().Select(x => x.Name)
                .Except(allTerms!, StringComparer.OrdinalIgnoreCase);

            foreach (var term in invalidTerms)
            {
                yield return new ValidationResult($"Invalid sort term '{term}'", new[] { nameof(OrderBy) });
            }
        }

        public IQueryable<TEntity> Apply(IQueryable<TEntity> query)
        {
            var processor = new SortOptionsProcessor<TEntity, TModel>(OrderBy!);

            return processor.Apply(query);
        }


    }
}

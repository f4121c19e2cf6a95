/*
 * Turns terms of the form "name" or "name direction" into OrderBy and ThenBy calls. GetAllTerms
 * parses the terms, and GetValidTerms keeps the names that match a Sortable property on TModel.
 * Apply sorts by those terms in the order given. When no valid term remains, it falls back to the
 * properties marked Default. Each name is then looked up as a property on TEntity.
 */
using RalraTra.Common.Extensions;
using RalraTra.Common.Helpers;
using RalraTra.Common.Paging.Attributes;
using RalraTra.Primitives.Types.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace RalraTra.Common.Paging.Processors
{
    public class SortOptionsProcessor<TEntity, TModel> 
    {
        string[] _orderBy;

        public SortOptionsProcessor(params string[] orderBy)
        {
            _orderBy = orderBy;
        }

        public IEnumerable<SortTerm> GetAllTerms()
        {
            if (_orderBy == null) yield break;

            string[] parts;
            foreach (var term in _orderBy)
            {
                if (string.IsNullOrEmpty(term))
                {
                    continue;
                }
                parts = term.Split(' ');

                if (parts.Length == 0)
                {
                    yield return new SortTerm {Name = term};
                }
                else
                {
                    // Only a second word equal to OrderDirection.DESC's description, ignoring
                    // case, sorts descending. Any other word, or none, sorts ascending, and words
                    // after the second are ignored.
                    var isDesc = parts.Length > 1
                              && parts[1].Equals(OrderDirection.DESC.GetDescription(), StringComparison.OrdinalIgnoreCase);

                    yield return new SortTerm { Name = parts[0], Descending = isDesc };
                }
            }
        }

        public IEnumerable<SortTerm> GetValidTerms()
        {
            // Create an array so that we only call GetTerms once
            SortTerm[] terms = GetAllTerms().ToArray();
            if (!terms.Any())
            {
                yield break;
            }

            // The declared terms are evaluated lazily and reflected again for each requested term.
            var declaredTerms = GetTermsFromModel();

            // Find all the terms that were declared on the entity model
            foreach (var term in terms)
            {
                // Names match without regard to case. SingleOrDefault throws if two declared
                // properties differ only in case.
                var declaredTerm = declaredTerms
                    .SingleOrDefault(x => !string.IsNullOrEmpty(x.Name)
                        && x.Name.Equals(term.Name, StringComparison.OrdinalIgnoreCase));

                // Only yield valid sorts
                if (declaredTerm != null)
                {
                    // Default is copied from the attribute, but Apply only uses it for the
                    // fallback list.
                    yield return new SortTerm
                    {
                        Name = declaredTerm.Name,
                        Descending = term.Descending,
                        Default = declaredTerm.Default
                    };
                }
            }
        }

        /// <summary>
        /// Only properties declared directly on TModel count.
        /// </summary>
        static IEnumerable<SortTerm> GetTermsFromModel()
        {
            return typeof(TModel).GetTypeInfo().DeclaredProperties
                  .Where(p => p.GetCustomAttributes<SortableAttribute>().Any())
                  .Select(p => new SortTerm
                  {
                      Name = p.Name,
                      Default = p.GetCustomAttribute<SortableAttribute>()?.Default ?? false
                  });
        }

        public IQueryable<TEntity> Apply(IQueryable<TEntity> query)
        {
            SortTerm[] sorts = GetValidTerms().ToArray();

            if (!sorts.Any())
            {
                // Every Default-marked property is used, in the order reflection returns them.
                sorts = GetTermsFromModel().Where(t => t.Default).ToArray();
            }

            if (!sorts.Any())
            {
                return query;
            }

            var result = query;
            // The first applied term uses OrderBy and each later one uses ThenBy, so earlier terms
            // take precedence. A term with an empty name does not flip the flag.
            var useThenBy = false;

            foreach (var term in sorts)
            {
                if (!string.IsNullOrEmpty(term.Name))
                {
                    PropertyInfo propertyInfo = ExpressionHelper.GetPropertyInfo<TEntity>(term.Name);
                    ParameterExpression parameterExpression = ExpressionHelper.Parameter<TEntity>();
                    MemberExpression memberExpression = ExpressionHelper.GetPropertyExpression(parameterExpression, propertyInfo)!;
                    // The lambda is typed with the property's own type, so the key type of the
                    // ordering call matches.
                    LambdaExpression lambdaExpression = ExpressionHelper.GetLambda(typeof(TEntity),
                       propertyInfo.PropertyType, parameterExpression, memberExpression!);
                    result = result.CallOrderByOrThenBy(useThenBy, term.Descending,
                        propertyInfo.PropertyType, lambdaExpression);
                    useThenBy = true;
                }
            }
            return result;
        }
    }
}

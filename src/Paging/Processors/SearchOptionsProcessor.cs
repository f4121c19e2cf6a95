/*
 * Turns text terms of the form "name operator value" into Where filters on a query. GetAllTerms
 * splits each term on spaces. GetValidTerms keeps the terms whose name matches a Searchable
 * property on TModel and attaches that attribute's expression provider. Apply builds one lambda
 * per term against the property of the same name on TEntity and chains Where calls, so every term
 * must match.
 */
using RalraTra.Common.Helpers;
using RalraTra.Common.Paging.Attributes;
using RalraTra.Common.Paging.Providers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace RalraTra.Common.Paging.Processors
{
    public class SearchOptionsProcessor<TEntity, TModel>
    {
        public readonly string[] _searchQuery;

        public SearchOptionsProcessor(string[] searchQuery)
        {
            _searchQuery = searchQuery;
        }

        public IEnumerable<SearchTerm> GetAllTerms()
        {
            if (_searchQuery == null) yield break;

            string[] parts;
            foreach (var term in _searchQuery)
            {
                if (string.IsNullOrEmpty(term))
                {
                    continue;
                }
                // Example: "Name contains John Smith" splits into Name, contains, John and Smith,
                // and the value rejoins the rest as "John Smith". A doubled space yields empty
                // parts, so "Name  eq x" gets an empty operator.
                parts = term.Split(' ');

                if (parts.Length == 0)
                {
                    yield return new SearchTerm { ValidSyntax = false, Name = term };
                }
                else if (parts.Length < 3)
                {
                    // Fewer than three parts, as in "Price gt", is kept but marked invalid so that
                    // validation can report it.
                    yield return new SearchTerm { ValidSyntax = false, Name = parts[0] };
                }
                else
                {
                    yield return new SearchTerm
                    {
                        ValidSyntax = true,
                        Name = parts[0],
                        Operator = parts[1],
                        Value = string.Join(' ', parts.Skip(2))
                    };
                }
            }
        }

        public IEnumerable<SearchTerm> GetValidTerms()
        {
            // Create an array so that we only call GetTerms once
            var validTerms = GetAllTerms()
                .Where(x => x.ValidSyntax).ToArray();
            if (validTerms.Length == 0)
            {
                yield break;
            }

            // The declared terms are evaluated lazily, so TModel's attributes are read again for
            // each valid term.
            var declaredTerms = GetTermsFromModel();

            // Find all the terms that were declared on the entity model
            foreach (var term in validTerms)
            {
                // Names match without regard to case. SingleOrDefault throws if two declared
                // properties differ only in case.
                var declaredTerm = declaredTerms
                    .SingleOrDefault(x => !string.IsNullOrEmpty(x.Name)
                        && x.Name.Equals(term.Name, StringComparison.OrdinalIgnoreCase));

                // Only yield valid searches
                if (declaredTerm != null)
                {
                    // The declared spelling replaces the user's, so "price" becomes "Price" for
                    // the property lookup on TEntity.
                    yield return new SearchTerm
                    {
                        ValidSyntax = term.ValidSyntax,
                        Name = declaredTerm!.Name,
                        Operator = term.Operator,
                        Value = term.Value,
                        ExpressionProvider = declaredTerm.ExpressionProvider
                    };
                }
            }
        }

        public IQueryable<TEntity> Apply(IQueryable<TEntity> query)
        {
            SearchTerm[] searchQueries = GetValidTerms().ToArray();
            if (!searchQueries.Any())
            {
                return query;
            }

            IQueryable<TEntity> result = query;
            foreach (SearchTerm searchTerm in searchQueries)
            {
                // A term with an empty operator or value is skipped silently; for example, "Name
                // eq " has an empty value.
                if (!string.IsNullOrEmpty(searchTerm.Name) &&
                    !string.IsNullOrEmpty(searchTerm.Operator) &&
                    !string.IsNullOrEmpty(searchTerm.Value))
                {
                    // The lookup uses the model's property name, so TEntity needs a property with
                    // that exact name.
                    PropertyInfo propertyInfo = ExpressionHelper.GetPropertyInfo<TEntity>(searchTerm.Name);
                    ParameterExpression parameterExpression = ExpressionHelper.Parameter<TEntity>();
                    MemberExpression memberExpression = ExpressionHelper.GetPropertyExpression(parameterExpression, propertyInfo);
                    // The provider first turns the text into a typed constant. GetComparison then
                    // checks the operator and throws for one it does not support.
                    ConstantExpression constantExpression = searchTerm.ExpressionProvider!.GetValue(searchTerm.Value);
                    Expression expression = searchTerm.ExpressionProvider.GetComparison(memberExpression, searchTerm.Operator, constantExpression);
                    LambdaExpression lambdaExpression = ExpressionHelper.GetLambda<TEntity, bool>(parameterExpression, expression);
                    result = result.CallWhere(lambdaExpression);
                }
            }

            return result;
        }
        /// <summary>
        /// Only properties declared directly on TModel count, so inherited Searchable properties
        /// are ignored.
        /// </summary>
        private static IEnumerable<SearchTerm> GetTermsFromModel()
        {
            return typeof(TModel).GetTypeInfo().DeclaredProperties
                .Where(p => p.GetCustomAttributes<SearchableAttribute>().Any())
                .Select(p =>
                {
                    var attribute = p.GetCustomAttribute<SearchableAttribute>();
                    return new SearchTerm
                    {
                        Name = p.Name,
                        ExpressionProvider = attribute?.ExpressionProvider ?? new DefaultSearchExpressionProvider()
                    };
                });
        }
    }
}

/*
 * Helpers for shaping queries: skip and take paging from PagingOptions, a compiled delegate that
 * copies only named properties into a new T, and an IQueryable projection into TResult built as an
 * expression tree so the query provider receives an ordinary Select call.
 */
using RalraTra.Common.Paging;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace RalraTra.Common.Extensions
{
    public static class QueryExtensions
    {
        public static IQueryable<T> ApplyPagination<T>(this IQueryable<T> query, PagingOptions options)
        {
            // A null options object gives skip 0 and take int.MaxValue, which leaves the query
            // effectively unpaged.
            var skip = options?.Offset ?? 0;
            var take = options?.Limit ?? int.MaxValue;

            query = query.Skip(skip).Take(take);
            return query;
        }
        /// <summary>
        /// For "Id, Name" the delegate is o =&gt; new T { Id = o.Id, Name = o.Name }, and unlisted
        /// properties keep their constructor defaults. Names are trimmed and matched
        /// case-sensitively; an unknown or blank name, as in "Id,", gives a null property and
        /// Expression.Property throws. T needs a parameterless constructor, and the lambda is
        /// compiled again on every call.
        /// </summary>
        public static Func<T, T> QueryFields<T>(string fields = "")
        {
            string[] fieldArray;
            // Only the exact empty string selects all settable, non-indexer properties; null
            // reaches Split and throws.
            if (fields == "")
            {
                var properties = typeof(T).GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0);
                fieldArray = [.. properties.Select(propertyInfo => propertyInfo.Name)];
            }
            else
            {
                fieldArray = fields.Split(',');
            }

            var xParameter = Expression.Parameter(typeof(T), "o");
            var xNew = Expression.New(typeof(T));

            // Select only supplied field names
            var bindings = fieldArray.Select(o => o.Trim()).Select(o =>
            {
                // Get property from field name
                PropertyInfo mi = typeof(T).GetProperty(o);

                // xp => xp.FieldName
                MemberExpression xOriginal = Expression.Property(xParameter, mi);
                return Expression.Bind(mi, xOriginal);
            });

            // A name listed twice binds the same member twice, which MemberInit rejects.
            var xInit = Expression.MemberInit(xNew, bindings);

            var lambda = Expression.Lambda<Func<T, T>>(xInit, xParameter);
            return lambda.Compile();
        }

        /// <summary>
        /// For ["Id", "Name"] this builds source.Select(e =&gt; new TResult { Id = e.Id, Name =
        /// e.Name }). Names missing on TResult are dropped without error, but a name found on
        /// TResult and missing on the source element throws from PropertyOrField. Quote keeps the
        /// selector as an expression tree the provider can translate.
        /// </summary>
        public static IQueryable<TResult> SelectFields<TResult>(this IQueryable source, string[] fields)
        {
            Type entityType = source.ElementType;
            Type resultType = typeof(TResult);

            var parameter = Expression.Parameter(entityType, "e");

            var bindings = fields.Select(column =>
            {
                var property = resultType.GetProperty(column);
                return property is not null ? Expression.Bind(property, Expression.PropertyOrField(parameter, column)) : null;
            }).Where(binding => binding != null).Cast<MemberBinding>().ToList();

            var selector = Expression.Lambda(
                Expression.MemberInit(Expression.New(resultType), bindings), parameter);

            var query = Expression.Call(
                typeof(Queryable), "Select",
                new Type[] { entityType, resultType },
                source.Expression, Expression.Quote(selector));

            return source.Provider.CreateQuery<TResult>(query);
        }
    }
}

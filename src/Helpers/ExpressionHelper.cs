using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace RalraTra.Common.Helpers
{
    /// <summary>
    /// Builds the expressions of the search and sort processors. CallWhere and CallOrderByOrThenBy
    /// compose into the query's own expression tree, so a database provider can translate them.
    /// </summary>
    public static class ExpressionHelper
    {
        public static PropertyInfo GetPropertyInfo<T>(string name) => typeof(T).GetProperty(name)!;

        public static ParameterExpression Parameter<T>() => Expression.Parameter(typeof(T), "x");

        public static MemberExpression GetPropertyExpression(ParameterExpression parameter, PropertyInfo property)
            => Expression.Property(parameter, property);

        public static Expression<Func<TSource, TResult>> GetLambda<TSource, TResult>(ParameterExpression parameter, Expression body)
            => Expression.Lambda<Func<TSource, TResult>>(body, parameter);

        public static LambdaExpression GetLambda(Type sourceType, Type resultType, ParameterExpression parameter, Expression body)
            => Expression.Lambda(typeof(Func<,>).MakeGenericType(sourceType, resultType), body, parameter);

        public static IQueryable<T> CallWhere<T>(this IQueryable<T> query, LambdaExpression predicate)
        {
            var call = Expression.Call(typeof(Queryable), nameof(Queryable.Where), new[] { typeof(T) },
                query.Expression, Expression.Quote(predicate));
            return query.Provider.CreateQuery<T>(call);
        }

        /// <summary>
        /// The first key uses OrderBy or OrderByDescending, later keys ThenBy or ThenByDescending.
        /// </summary>
        public static IQueryable<T> CallOrderByOrThenBy<T>(this IQueryable<T> query, bool useThenBy, bool descending,
            Type propertyType, LambdaExpression keySelector)
        {
            string method = useThenBy
                ? (descending ? nameof(Queryable.ThenByDescending) : nameof(Queryable.ThenBy))
                : (descending ? nameof(Queryable.OrderByDescending) : nameof(Queryable.OrderBy));
            var call = Expression.Call(typeof(Queryable), method, new[] { typeof(T), propertyType },
                query.Expression, Expression.Quote(keySelector));
            return query.Provider.CreateQuery<T>(call);
        }
    }
}

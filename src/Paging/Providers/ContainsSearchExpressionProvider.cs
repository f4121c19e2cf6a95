/*
 * Builds a filter that matches a substring without regard to case. It accepts only the "contains"
 * operator and only on string properties. It lowercases both sides with ToLower and then calls
 * string.Contains.
 */
using System;
using System.Linq.Expressions;

namespace RalraTra.Common.Paging.Providers
{
    public class ContainsSearchExpressionProvider : ISearchExpressionProvider
    {
        public virtual Expression GetComparison(
            MemberExpression left,
            string op,
            ConstantExpression right)
        {
            if (!op.Equals("contains", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid operator '" + op + "'.");
            }

            if (left.Type != typeof(string))
            {
                throw new InvalidOperationException("Contains operator can only be applied to string properties.");
            }

            var toLower = typeof(string).GetMethod("ToLower", Type.EmptyTypes);
            var contains = typeof(string).GetMethod("Contains", new[] { typeof(string) });

            // In an in-memory query, a null property value makes this ToLower call throw.
            var leftLower = Expression.Call(left, toLower!);
            var rightLower = Expression.Call(right, toLower!);

            return Expression.Call(leftLower, contains!, rightLower);
        }

        public virtual ConstantExpression GetValue(string? input)
        {
            // Null input becomes an empty string, which every string contains, so the filter then
            // matches all rows.
            return Expression.Constant(input ?? string.Empty);
        }
    }
}

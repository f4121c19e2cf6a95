/*
 * Builds plain equality filters and accepts only the "eq" operator, ignoring case.
 */
using System;
using System.Linq.Expressions;

namespace RalraTra.Common.Paging.Providers
{
    public class DefaultSearchExpressionProvider : ISearchExpressionProvider
    {
        public virtual Expression GetComparison(
            MemberExpression left,
            string op,
            ConstantExpression right)
        {
            if (!op.Equals("eq", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Invalid operator '" + op + "'.");
            }

            return Expression.Equal(left, right);
        }

        public virtual ConstantExpression GetValue(string? input)
        {
            // The constant stays a string, so Expression.Equal throws for a property of another
            // type unless a subclass converts the value first.
            return Expression.Constant(input);
        }
    }
}

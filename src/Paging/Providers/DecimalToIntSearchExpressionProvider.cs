using System;
using System.Linq.Expressions;

namespace RalraTra.Common.Paging.Providers
{
    /// <summary>
    /// Turns the input decimal into an int in hundredths, rounding it to two places and shifting
    /// its decimal point two places. The property must be int for the comparison to build.
    /// </summary>
    public class DecimalToIntSearchExpressionProvider : DefaultSearchExpressionProvider
    {
        public override ConstantExpression GetValue(string? input)
        {
            // Parsing follows the current culture. Non-numeric input throws ArgumentException.
            if (!decimal.TryParse(input, out decimal value))
            {
                throw new ArgumentException("Individual search value");
            }

            // Always hundredths, whatever digits the input has: "12.5" gives 1250, "1.100" gives
            // 110, and "1.234" is rounded to 1.23, giving 123.
            var multipliedValue = Math.Round(value, 2) * 100;

            return Expression.Constant((int)multipliedValue);
        }

        public override Expression GetComparison(
            MemberExpression left,
            string op,
            ConstantExpression right)
        {
            // Any other operator, eq included, goes to the base class, which accepts only eq.
            switch (op.ToLower())
            {
                case "gt":
                    
                    return Expression.GreaterThan(left, right);
                case "gte":
                    return Expression.GreaterThanOrEqual(left, right);
                case "lt":
                    return Expression.LessThan(left, right);
                case "lte":
                    return Expression.LessThanOrEqual(left, right);
                default:
                    return base.GetComparison(left, op, right);
            }
        }
    }
}

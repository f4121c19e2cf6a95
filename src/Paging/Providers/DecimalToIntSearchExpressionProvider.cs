using System;
using System.Linq.Expressions;

namespace RalraTra.Common.Paging.Providers
{
    /// <summary>
    /// Turns the input decimal into an int by shifting its decimal point at least two places. The
    /// property must be int for the comparison to build.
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

            // Byte 2 of the flags word is the decimal's scale, the number of digits after the
            // point.
            byte scale = BitConverter.GetBytes(Decimal.GetBits(value)[3])[2];
            if (scale < 2)
            {
                scale = 2;
            }

            // Example: "12.5" has scale 1, raised to 2, giving 1250. "1.234" keeps scale 3, giving
            // 1234.
            var multipliedValue = value * (decimal)Math.Pow(10, scale);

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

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

            // Rounded first, so that the scale below is at most 2 whatever digits the input has.
            value = Math.Round(value, 2);

            // Byte 2 of the flags word is the decimal's scale, the number of digits after the
            // point.
            byte scale = BitConverter.GetBytes(Decimal.GetBits(value)[3])[2];
            if (scale < 2)
            {
                scale = 2;
            }

            // Example: "12.5" has scale 1, raised to 2, giving 1250. "1.234" is rounded to 1.23,
            // giving 123, and "1.100" to 1.10, giving 110.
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

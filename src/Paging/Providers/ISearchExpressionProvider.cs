/*
 * Contract for turning search input into a constant and comparing a member expression with it by
 * an operator string.
 */
using System.Linq.Expressions;

namespace RalraTra.Common.Paging.Providers
{
    public interface ISearchExpressionProvider
    {
        ConstantExpression GetValue(string input);

        Expression GetComparison(MemberExpression left, string op, ConstantExpression right);
    }
}

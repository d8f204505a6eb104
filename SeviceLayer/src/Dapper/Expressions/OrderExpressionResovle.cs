/*
 * Turns a sort lambda into ORDER BY terms: x => x.Sort gives "Sort ASC" (or DESC), x => new {
 * x.A, x.B } gives "A ASC,B ASC".
 */
using System.Linq;
using System.Linq.Expressions;

namespace Dapper.Expressions
{
    public class OrderExpressionResovle : ExpressionResovle
    {
        private readonly Expression _expression;
        private readonly bool _isAsc;

        public OrderExpressionResovle(Expression expression, bool isAsc) : base(expression)
        {
            _expression = expression;
            _isAsc = isAsc;
        }

        public override string Resovle()
        {
            var columns = new GroupExpressionResovle(_expression).Resovle().Split(',');
            return string.Join(",", columns.Select(c => c + (_isAsc ? " ASC" : " DESC")));
        }
    }
}

/*
 * Turns a projection lambda into a select list: x => x.Amount gives "Amount", x => new { x.Id,
 * Total = x.Amount } gives "Id AS Id,Amount AS Total", so the rows map onto the projected members.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Dapper.Expressions
{
    public class SelectExpressionResovle : ExpressionResovle
    {
        private readonly List<string> _columns = new List<string>();

        public SelectExpressionResovle(Expression expression) : base(expression)
        {
        }

        public override string Resovle()
        {
            base.Resovle();
            return string.Join(",", _columns);
        }

        protected override Expression VisitNew(NewExpression node)
        {
            for (int i = 0; i < node.Arguments.Count; i++)
            {
                var column = new SelectExpressionResovle(node.Arguments[i]).Resovle();
                _columns.Add(node.Members != null ? column + " AS " + node.Members[i].Name : column);
            }
            return node;
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            _columns.Add(GetColumnName(node.Member.DeclaringType, node.Member.Name));
            return node;
        }
    }
}

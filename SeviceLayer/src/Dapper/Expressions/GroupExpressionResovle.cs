/*
 * Turns a column lambda into a comma-separated list of column names: x => x.Id gives "Id",
 * x => new { x.Id, x.Name } gives "Id,Name". A null expression gives an empty string.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Dapper.Expressions
{
    public class GroupExpressionResovle : ExpressionResovle
    {
        private readonly List<string> _columns = new List<string>();

        public GroupExpressionResovle(Expression expression) : base(expression)
        {
        }

        public override string Resovle()
        {
            base.Resovle();
            return string.Join(",", _columns);
        }

        protected override Expression VisitMember(MemberExpression node)
        {
            _columns.Add(GetColumnName(node.Member.DeclaringType, node.Member.Name));
            return node;
        }
    }
}

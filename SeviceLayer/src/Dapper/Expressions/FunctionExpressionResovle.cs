/*
 * Writes a call to a method of a class marked [Function] as the SQL function of the same name:
 * its arguments are columns of the lambda's parameter or literal values, e.g. SqlFun.MAX(x.Id)
 * gives "MAX(Id)".
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Dapper.Expressions
{
    public class FunctionExpressionResovle : ExpressionResovle
    {
        private readonly MethodCallExpression _expression;

        public FunctionExpressionResovle(Expression expression) : base(expression)
        {
            _expression = (MethodCallExpression)expression;
        }

        public override string Resovle()
        {
            var args = new List<string>();
            foreach (var argument in _expression.Arguments)
            {
                if (argument is MemberExpression member && member.Expression?.NodeType == ExpressionType.Parameter)
                {
                    args.Add(GetColumnName(member.Member.DeclaringType, member.Member.Name));
                }
                else
                {
                    var value = VisitConstantValue(argument);
                    args.Add(value is string ? "'" + value.ToString().Replace("'", "''") + "'" : value?.ToString() ?? "NULL");
                }
            }
            return _expression.Method.Name + "(" + string.Join(",", args) + ")";
        }
    }
}

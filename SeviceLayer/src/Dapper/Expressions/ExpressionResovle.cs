/*
 * Base of the resolvers that turn a lambda into SQL text: each one visits the expression tree and
 * writes its piece of SQL into _textBuilder, which Resovle returns. Member names become column
 * names through the table metadata of the member's type, and any other expression is evaluated to
 * its value.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Dapper.Expressions
{
    public abstract class ExpressionResovle : ExpressionVisitor
    {
        protected readonly StringBuilder _textBuilder = new StringBuilder();

        private readonly Expression _expression;

        protected ExpressionResovle(Expression expression)
        {
            _expression = expression;
        }

        public virtual string Resovle()
        {
            Visit(_expression);
            return _textBuilder.ToString();
        }

        /// <summary>
        /// The value of an expression that does not depend on the lambda's parameter, such as a
        /// constant, a captured local or a method call.
        /// </summary>
        protected object VisitConstantValue(Expression expression)
        {
            if (expression is ConstantExpression constant)
            {
                return constant.Value;
            }
            var lambda = Expression.Lambda<Func<object>>(Expression.Convert(expression, typeof(object)));
            return lambda.Compile()();
        }

        protected string GetColumnName(Type type, string csharpName)
        {
            var column = GlobalSettings.DbMetaInfoProvider.GetColumns(type).FirstOrDefault(c => c.CsharpName == csharpName);
            return column != null ? column.ColumnName : csharpName;
        }
    }
}

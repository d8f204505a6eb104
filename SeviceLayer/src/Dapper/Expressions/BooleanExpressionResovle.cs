/*
 * Translates a boolean lambda body into SQL condition text in the inherited _textBuilder while
 * collecting the compared values into a name-to-value parameter dictionary. Each Visit override
 * emits its own piece of text, and every binary or matching node is wrapped in parentheses so that
 * nesting follows the tree. Members of the lambda's parameter become mapped column names, and any
 * other member, constant, object creation or unrecognised call becomes a numbered parameter. A
 * logical Not over a string or collection Contains sets a one-shot flag before the operand is
 * visited, so that branch writes NOT LIKE or NOT IN instead of a prefix.
 */
using Dapper.Expressions.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Model.Attributes;

namespace Dapper.Expressions
{
    public class BooleanExpressionResovle : ExpressionResovle
    {
        /// <summary>
        /// One-shot negation flag. VisitUnary sets it before visiting a string or Enumerable
        /// Contains call, and that call's branch reads it and clears it so later matches are not
        /// negated.
        /// </summary>
        private bool _used = false;

        private readonly string Parameterprefix = "@";

        /// <summary>
        /// The second constructor replaces this with a caller's dictionary, so several resolvers
        /// can share one parameter set; names are derived from Count, which keeps them unique
        /// across resolvers.
        /// </summary>
        private readonly Dictionary<string, object> _parameters = new  Dictionary<string,object>();
        /// <summary>
        /// 解析表达式，附加where 
        /// </summary>
        /// <param name="expression">表达式</param>
        public BooleanExpressionResovle(Expression expression) : base(expression)
        {
            _parameters = new Dictionary<string, object>();


        }
        /// <summary>
        /// 解析表达式，附加where 
        /// </summary>
        /// <param name="expression">表达式</param>
        public BooleanExpressionResovle(Expression expression, Dictionary<string, object> parameters) : base(expression)
        {
            Parameterprefix = "@";
            _parameters = new Dictionary<string, object>();
            _parameters = parameters;

        }
        protected override Expression VisitMember(MemberExpression node)
        {
            // A member whose owner is the lambda parameter, as in x.Name, is a column; a captured
            // local or field is written out as a parameter holding its value.
            if (IsColumnMember(node))
                VisitMemberAccess(node);
            else
                AppendParameter(node);
            return node;
        }

        protected override Expression VisitMethodCall(MethodCallExpression node)
        {
            if (node.Method.DeclaringType == typeof(Operator))
            {
                // Only two-argument Operator calls write text; the first argument must be a column
                // member and the second is read as a value.
                if (node.Arguments.Count == 2)
                {
                    _textBuilder.Append(" ( ");
                    VisitMemberAccess(node.Arguments[0] as MemberExpression);
                    var op = Operator.GetMethodOperator(node.Method.Name);
                    _textBuilder.Append(" " + op + " ");
                    var constantValue = VisitConstantValue(node.Arguments[1]);
                    // The match methods wrap the value in LIKE wildcards, e.g. Contains with "ab"
                    // stores "%ab%" and StartsWith stores "ab%".
                    if(node.Method.Name=="Contains" || node.Method.Name== "NotContains")
                    {
                        AppendParameter(Expression.Constant(string.Format(@"%{0}%", constantValue), typeof(string)));
                    }
                    else if (node.Method.Name == "StartsWith" || node.Method.Name == "NotStartsWith")
                    {
                        AppendParameter(Expression.Constant(string.Format(@"{0}%", constantValue), typeof(string)));
                    }
                    else if (node.Method.Name == "EndsWith" || node.Method.Name == "NotEndsWith")
                    {
                        AppendParameter(Expression.Constant(string.Format(@"%{0}", constantValue), typeof(string)));
                    }
                    else
                    {
                        AppendParameter(Expression.Constant(constantValue));
                    }
                        _textBuilder.Append(" ) ");
                }
            }
            else
            if (IsStringContainsMethod(node))
            {
                _textBuilder.Append(" ( ");
                object value = null;
                // Accepts either orientation, x.Name.Contains(v) or v.Contains(x.Name), but always
                // writes the column on the left of LIKE with the other side as the pattern.
                if (IsColumnMember(node.Object))
                {
                    VisitMemberAccess(node.Object as MemberExpression);
                    value = VisitConstantValue(node.Arguments[0]);
                }
                else
                {
                    VisitMemberAccess(node.Arguments[0] as MemberExpression);
                    value = VisitConstantValue(node.Object);
                }
                if (_used)
                {
                    _used = false;
                    _textBuilder.Append(" NOT LIKE ");
                }
                else
                {
                    _textBuilder.Append(" LIKE ");
                }
                // StartsWith is the remaining case and gets a trailing wildcard. For example
                // !x.Name.EndsWith("z") gives " ( column NOT LIKE param ) " with the value "%z".
                if(node.Method.Name=="EndsWith")
                    AppendParameter(Expression.Constant(string.Format(@"%{0}", value)));
                else if(node.Method.Name == "Contains")
                    AppendParameter(Expression.Constant(string.Format(@"%{0}%", value)));
                else
                    AppendParameter(Expression.Constant(string.Format(@"{0}%", value)));

                _textBuilder.Append(" ) ");
            }
            else if (IsEnumerableContainsMethod(node))
            {
                _textBuilder.Append(" ( ");
                // For the static call ids.Contains(x.Id), Arguments[0] is the collection and
                // Arguments[1] is the column. The whole collection becomes one parameter value
                // after IN.
                VisitMemberAccess(node.Arguments[1] as MemberExpression);
                if (_used)
                {
                    _used = false;
                    _textBuilder.Append(" NOT IN ");
                }
                else
                {
                    _textBuilder.Append(" IN ");
                }
                AppendParameter(node.Arguments[0] as MemberExpression);


                _textBuilder.Append(" ) ");
            }

            else if (node.Method.DeclaringType.GetCustomAttribute(typeof(FunctionAttribute), true) != null)
            {
                var functionexpressionresovle = new FunctionExpressionResovle(node);
                var funcname = functionexpressionresovle.Resovle();
                _textBuilder.Append(funcname);
            }
            else
            {
                // Any other call, such as one that computes a date, is added as a single parameter
                // holding its value.
                AppendParameter(node);
            }
            return node;
        }

        protected override Expression VisitBinary(BinaryExpression node)
        {
            _textBuilder.Append(" ( ");
            Visit(node.Left);

            // Only a null constant on the right side with == or != is matched. x.Name == null
            // gives " ( column IS NULL ) " and adds no parameter.
            if (node.Right is ConstantExpression constantExpression && constantExpression.Value == null
                && (node.NodeType == ExpressionType.Equal || node.NodeType == ExpressionType.NotEqual))
            {
                _textBuilder.AppendFormat(" IS {0} NULL ", node.NodeType == ExpressionType.Equal ? "" : "NOT"); // 参数化容易让查询优化器无法充分优化SQL，导致执行非常慢
            }
            else
            {
                _textBuilder.Append(" " + Operator.GetBinaryOperator(node.NodeType) + " ");
                Visit(node.Right);
            }
            _textBuilder.Append(" ) ");

            return node;
        }

        protected override Expression VisitNew(NewExpression node)
        {
            AppendParameter(node);
            return node;
        }

        protected override Expression VisitUnary(UnaryExpression node)
        {
            // Other unary nodes, such as a Convert from a nullable cast, are passed through so
            // that only their operand produces text.
            if (node.NodeType == ExpressionType.Not)
            {
                if (node.Operand is MethodCallExpression methodCallExpression)
                {
                    // For these calls the flag alone negates the call, and no NOT prefix is
                    // written. The flag must be set before Visit(node.Operand) runs.
                    if (IsEnumerableContainsMethod(methodCallExpression) || IsStringContainsMethod(methodCallExpression))
                    {
                        _used = true;
                    }
                    else
                    {
                        _textBuilder.AppendFormat(" {0} ", Operator.GetBinaryOperator(ExpressionType.Not));
                    }
                }
                else
                {
                    _textBuilder.AppendFormat(" {0} ", Operator.GetBinaryOperator(ExpressionType.Not));
                }
                Visit(node.Operand);
            }
            else
            {
                Visit(node.Operand);
            }
            return node;
        }

        /// <summary>
        /// Constants reached here, such as the 3 in x.Age &gt; 3, always become parameters rather
        /// than literal SQL text.
        /// </summary>
        protected override Expression VisitConstant(ConstantExpression node)
        {
            AppendParameter(node);
            return node;
        }

        private void VisitMemberAccess(MemberExpression memberExpression)
        {
            // Maps the member through its declaring type, so the column name can differ from the
            // property name.
            var column = GetColumnName(memberExpression.Member.DeclaringType, memberExpression.Member.Name);
            _textBuilder.Append(column);
        }
        /// <summary>
        /// 附加参数
        /// </summary>
        /// <param name="expression"></param>
        private void AppendParameter(Expression expression)
        {
            var value = VisitConstantValue(expression);
            // Names come from the dictionary's current size: with two entries already present, the
            // next value is stored under "P_2". Dictionary.Add throws on a repeated key, so
            // entries are only ever added.
            var pname = string.Format("P_{0}",_parameters.Count);
            _parameters.Add(pname,value);
            _textBuilder.Append(Parameterprefix + pname);
        }

        private bool IsStringContainsMethod(MethodCallExpression node)
        {
            var methodNames = new[] { "Contains", "StartsWith", "EndsWith" };
            return node.Method.DeclaringType == typeof(string) && methodNames.Contains(node.Method.Name) && node.Arguments.Count == 1;
        }

        private bool IsColumnMember(Expression expression)
        {
            var memberExpression = expression as MemberExpression;
            // The null-conditional covers static members, whose Expression is null; these count as
            // values, not columns.
            return memberExpression != null && memberExpression.Expression?.NodeType == ExpressionType.Parameter;
        }

        private bool IsEnumerableContainsMethod(MethodCallExpression node)
        {
            // This matches only the static Enumerable.Contains(source, item) form with two
            // arguments; an instance List.Contains call falls through to the other branches.
            return node.Method.DeclaringType == typeof(Enumerable) && node.Method.Name == "Contains" && node.Arguments.Count == 2;
        }
    }
}

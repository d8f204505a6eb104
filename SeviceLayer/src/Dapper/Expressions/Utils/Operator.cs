/*
 * SQL operators for the expression resolvers: the operator of a binary or unary expression node,
 * and the operator of the match methods (Contains, StartsWith, EndsWith and their Not forms).
 */
using System;
using System.Linq.Expressions;

namespace Dapper.Expressions.Utils
{
    public static class Operator
    {
        public static string GetBinaryOperator(ExpressionType type)
        {
            switch (type)
            {
                case ExpressionType.Equal: return "=";
                case ExpressionType.NotEqual: return "<>";
                case ExpressionType.GreaterThan: return ">";
                case ExpressionType.GreaterThanOrEqual: return ">=";
                case ExpressionType.LessThan: return "<";
                case ExpressionType.LessThanOrEqual: return "<=";
                case ExpressionType.AndAlso: return "AND";
                case ExpressionType.OrElse: return "OR";
                case ExpressionType.Not: return "NOT";
                case ExpressionType.Add: return "+";
                case ExpressionType.Subtract: return "-";
                case ExpressionType.Multiply: return "*";
                case ExpressionType.Divide: return "/";
                case ExpressionType.Modulo: return "%";
                case ExpressionType.And: return "&";
                case ExpressionType.Or: return "|";
                default: throw new NotSupportedException("不支持的运算：" + type);
            }
        }

        public static string GetMethodOperator(string methodName)
        {
            return methodName.StartsWith("Not") ? "NOT LIKE" : "LIKE";
        }
    }
}

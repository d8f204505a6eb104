using System;
using System.Linq;
using System.Linq.Expressions;

namespace ComBusinessLayer.ServiceHelper
{
    /// <summary>
    /// 动态构建复杂Lamder查询条件
    /// </summary>
    public static class PredicateBuilder
    {
        /// <summary>
        /// Creates a predicate that evaluates to true.
        /// </summary>
        /// <typeparam name="T">The type of the parameter in the generated predicate.</typeparam>
        /// <returns>
        ///     Returns the created predicate.
        /// </returns>
        public static Expression<Func<T, bool>> True<T>()
        {
            ParameterExpression pe = Expression.Parameter(typeof(T), "f");
            return Expression.Lambda<Func<T, bool>>(Expression.Constant(true), pe);
        }

        /// <summary>
        /// Creates a predicate that evaluates to false.
        /// </summary>
        /// <typeparam name="T">The type of the parameter in the generated predicate.</typeparam>
        /// <returns>
        ///     Returns the created predicate.
        /// </returns>
        public static Expression<Func<T, bool>> False<T>()
        {
            ParameterExpression pe = Expression.Parameter(typeof(T), "f");
            return Expression.Lambda<Func<T, bool>>(Expression.Constant(false), pe);
        }

        /// <summary>
        ///   Combines the first predicate with the second using the logical "or".
        /// </summary>
        /// <typeparam name="T">The type of the parameter in the generated predicate.</typeparam>
        /// <param name="expr1">The first predicate to combine.</param>
        /// <param name="expr2">The second predicate to combine.</param>
        /// <returns>
        ///     Returns the combined predicate.
        /// </returns>
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            InvocationExpression right = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, bool>>(Expression.Or(expr1.Body, right), expr1.Parameters);
        }

        /// <summary>
        ///   Combines the first predicate with the second using the logical "and".
        /// </summary>
        /// <typeparam name="T">The type of the parameter in the generated predicate.</typeparam>
        /// <param name="expr1">The first predicate to combine.</param>
        /// <param name="expr2">The second predicate to combine.</param>
        /// <returns>
        ///     Returns the combined predicate.
        /// </returns>
        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            InvocationExpression right = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            return Expression.Lambda<Func<T, bool>>(Expression.And(expr1.Body, right), expr1.Parameters);
        }
    }
}

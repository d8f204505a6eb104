/*
 * Builds LINQ expression-tree predicates that can be combined at run time. True and False give
 * constant starting lambdas. And and Or join two predicates into one lambda that keeps the first
 * predicate's parameter. They invoke the second predicate with that parameter instead of merging
 * bodies. A typical chain starts from True and adds conditions with And, or starts from False and
 * adds alternatives with Or.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

namespace ComBusinessLayer.ServiceHelper
{
    public static class PredicateBuilder
    {
        /// <summary>生成条件永真新式(Func委托方法格式 f=>true:使用AsExpandable().Where()函数访问EFdbContex)
        /// </summary>
        public static Expression<Func<T, bool>> True<T>()
        {
            // The parameter is named "f" only for readability of the printed tree; the constant
            // body never uses it.
            ParameterExpression parameter = Expression.Parameter(typeof(T), "f");
            Expression left = Expression.Constant(true, typeof(bool));
            return Expression.Lambda<Func<T, bool>>(left, new ParameterExpression[] { parameter });
        }

        /// <summary>生成条件永假新式(Func委托方法格式  f=>false:使用AsExpandable().Where()函数访问EFdbContex)
        /// </summary>
        public static Expression<Func<T, bool>> False<T>()
        {
            ParameterExpression parameter = Expression.Parameter(typeof(T), "f");
            Expression left = Expression.Constant(false, typeof(bool));
            return Expression.Lambda<Func<T, bool>>(left, new ParameterExpression[] { parameter });

        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1,
                                                             Expression<Func<T, bool>> expr2)
        {
            // The second lambda is invoked with the first one's parameters, so both halves read
            // the same input object.
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            // Expression.Or is the non-short-circuiting operator on bool, so both sides are always
            // evaluated.
            return Expression.Lambda<Func<T, bool>>
                  (Expression.Or(expr1.Body, invokedExpr), expr1.Parameters);
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> expr1,
                                                              Expression<Func<T, bool>> expr2)
        {
            var invokedExpr = Expression.Invoke(expr2, expr1.Parameters.Cast<Expression>());
            // Example: True<T>().And(x => x.Flag) yields f => true & Invoke(x => x.Flag, f).
            return Expression.Lambda<Func<T, bool>>
                  (Expression.And(expr1.Body, invokedExpr), expr1.Parameters);
        }
         
    }

}

/*
 * Turns expression strings into LINQ expression trees using the ExpressionParser from
 * System.Linq.Dynamic.Core, and hands out runtime property-bag types from the shared ClassFactory.
 * The generic ParseLambda narrows to the Type-based overload, which wraps the element type in a
 * single unnamed parameter and passes it to the array-based overload. That overload parses the
 * body and builds the lambda over the same parameter objects. The fourth parser argument is null
 * throughout, which leaves the library's default parsing configuration in effect.
 */
using System;
using System.Linq.Dynamic.Core.Parser;
using System.Linq.Expressions;
using System.Reflection.Emit;
using System.Diagnostics.CodeAnalysis;

namespace Library.Linq.Microsoft
{
    /// <summary>
    /// 把字符串解析成Linq表达式
    /// </summary>
    static class DynamicExpression
    {
        /// <summary>
        /// 把字符串解析成表达式
        /// </summary>
        /// <param name="resultType">解析后返回的类型</param>
        /// <param name="expression">字符串所表达的内容</param>
        /// <param name="values">替换expression变量的参数</param> 
        /// <returns>经过解析的表达式</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static Expression Parse(Type resultType, string expression, params object[] values)
        {
            // With a null parameter list the parser has no element parameter in scope, so the text
            // can use only constants, @ placeholders and static members.
            var parser = new ExpressionParser(null, expression, values, null);
            // Passing resultType makes the parser convert the result to that type or reject it
            // with a parse exception.
            return parser.Parse(resultType);
        }

        /// <summary>
        /// 把lambdastring解析成Lambda的表达式
        /// </summary>
        /// <param name="itType">如果是dbclass.t_SEC_User则itType是t_SEC_User</param>
        /// <param name="resultType">需要返回值的类型</param>
        /// <param name="expression">解析的字符串</param>
        /// <param name="values">expression中的变量从左往右一次对应"@0",@1,@2....</param>
        /// <returns></returns>
        public static LambdaExpression ParseLambda(Type itType, Type resultType, string expression, params object[] values)
        {
            // The empty parameter name makes the element implicit, so members are written bare,
            // for example "Age > @0" rather than "x.Age > @0".
            return ParseLambda(new[] { Expression.Parameter(itType, "") }, resultType, expression, values);
        }

        /// <summary>
        /// 把lambdastring解析成Lambda的表达式
        /// </summary>
        /// <param name="parameters">用到的参数数组</param>
        /// <param name="resultType">需要返回值的类型</param>
        /// <param name="expression">解析的字符串</param>
        /// <param name="values">expression中的变量从左往右一次对应"@0",@1,@2....</param>
        /// <returns></returns>
        public static LambdaExpression ParseLambda(ParameterExpression[] parameters, Type resultType, string expression, params object[] values)
        {
            // The same ParameterExpression objects go to the parser and to Expression.Lambda; new
            // instances would leave the body referring to parameters that the lambda does not
            // declare.
            var parser = new ExpressionParser(parameters, expression, values, null);
            return Expression.Lambda(parser.Parse(resultType), parameters);
        }

        /// <summary>
        /// 把lambdastring解析成Lambda的表达式
        /// </summary>
        /// <typeparam name="T">包含类型，如果是dbclass.t_SEC_User则T是t_SEC_User</typeparam>
        /// <typeparam name="TValueType">需要返回值的类型</typeparam>
        /// <param name="expression">解析的字符串</param>
        /// <param name="values">expression中的变量从左往右一次对应"@0",@1,@2....</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static Expression<Func<T, TValueType>> ParseLambda<T, TValueType>(string expression, params object[] values)
        {
            // The cast holds because the lambda has one parameter of type T and a body converted
            // to TValueType, so Expression.Lambda infers Func<T, TValueType>.
            return (Expression<Func<T, TValueType>>)ParseLambda(typeof(T), typeof(TValueType), expression, values);
        }

        /// <summary>
        /// 动态创建一个类型，类中包含dynamic的DynamicProperty等属性，但是不具有方法
        /// </summary>
        /// <param name="properties">属性的数组</param>
        /// <returns>返回一个动态类型</returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public static Type CreateClass(params DynamicProperty[] properties)
        {
            // Shares the ClassFactory cache with the other overload, so an identical property list
            // from either overload returns the same Type.
            return ClassFactory.Instance.GetDynamicClass(properties);
        }

        /// <summary>
        /// 动态创建一个类型，类中包含dynamic的DynamicProperty等属性，但是不具有方法
        /// </summary>
        /// <param name="properties">属性的集合</param>
        /// <returns>返回一个动态类型</returns>
        public static Type CreateClass(System.Collections.Generic.IEnumerable<DynamicProperty> properties)
        {
            // The sequence is read twice by ClassFactory, once for the cache key and once to emit
            // the members.
            return ClassFactory.Instance.GetDynamicClass(properties);
        }
    }
}

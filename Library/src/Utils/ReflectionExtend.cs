/*
 * Takes the member name from a lambda such as o => o.Value. The Convert that boxes a value-type
 * property to object is unwrapped first.
 */
using System;
using System.Linq.Expressions;

namespace Library.Utils
{
    /// <summary>
    /// 反射拓展
    /// </summary>
    public static class ReflectionExtend
    {
        /// <summary>
        /// 获得属性名字符串：o =&gt; o.Value 返回 "Value"
        /// <para>值类型的属性会被 Convert(...) 包住，取其中的成员</para>
        /// </summary>
        public static string MyPropName<T>(this Expression<Func<T, object>> keySelector)
        {
            Expression body = keySelector.Body;
            var unary = body as UnaryExpression;
            if (unary != null && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.TypeAs))
            {
                body = unary.Operand;
            }
            // Nested access gives the last name: o => o.A.B returns "B". Any other body, such as a
            // method call, fails this cast with InvalidCastException.
            return ((MemberExpression)body).Member.Name;
        }
    }
}

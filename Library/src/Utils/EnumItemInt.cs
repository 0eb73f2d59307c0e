using System.Linq.Expressions;

namespace Library.Utils
{
    /// <summary>
    /// 枚举项中的ID为 int ：OrderBy(o => o.ID)
    /// </summary>
    public class EnumItemInt : EnumItem<int>
    {
        /// <summary>
        /// 初始化 EnumItemInt 对象
        /// </summary>
        public EnumItemInt()
        {
        }

        /// <summary>
        /// 获得属性名字符串
        /// <para>PropName( o =&gt; o.Value)</para>
        /// <para>如果 lambda 中的对象表达式使用的是 Convert(.....) 转换方法导致不能正确的获得参数名，</para>
        /// <para>则使用 as 关键字来获得属性名</para>
        /// </summary>
        public static string PropName(Expression<System.Func<EnumItemInt, object>> keySelector)
        {
            // Returns the member name named by the lambda, for use as a sort or filter column name
            // of EnumItemInt.
            return ReflectionExtend.MyPropName(keySelector);
        }
    }
}

/*
 * Filter value list that stores EnumValue items but presents them as integers: ValueType reports
 * int, and ToList projects each stored item to its Value member.
 */
using System;
using System.Collections;
using System.Linq;

namespace Library.Linq.Filter
{
    /// <summary>
    /// 枚举值
    /// </summary>
    [Serializable]
    public class InValueEnum : InValue<EnumValue>
    {
        /// <summary>
        /// 构造
        /// </summary>
        public InValueEnum()
        {
        }

        /// <summary>
        /// 值类型
        /// </summary>
        public override Type ValueType
        {
            get { return typeof(int); }
        }

        /// <summary>
        /// 转换成一个IList
        /// </summary>
        /// <returns>IList</returns>
        public override IList ToList()
        {
            // Builds a new list on each call from the base items, so changing the returned list
            // does not change the stored values.
            return base.ToList().Cast<EnumValue>().Select(o => o.Value).ToList();
        }
    }
}

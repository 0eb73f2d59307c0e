using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Library.Linq.Filter
{
    /// <summary>
    /// 作为And In(...)语句时的赋值对象
    /// </summary>
    [Serializable]
    public class InValue<T> : BindingList<InValueItem<T>>, IInValue
    {
        /// <summary>
        /// 构造 InValue 泛型对象
        /// </summary>
        public InValue()
        {
        }

        /// <summary>
        /// 将 泛型对象，转换为 IList 对象
        /// </summary>
        public virtual IList ToList()
        {
            // Copied into a List<T> of the raw values so an In condition can call
            // Enumerable.Contains<T> with ValueType as the type argument; item order is kept.
            List<T> list = new List<T>();
            foreach (InValueItem<T> item in this)
            {
                list.Add(item.Value);
            }
            return list;
        }

        /// <summary>
        /// 获得值的静态类型
        /// </summary>
        public virtual Type ValueType
        {
            // Static type T, used as the generic argument of Contains when building the In
            // expression.
            get { return typeof(T); }
        }
    }
}

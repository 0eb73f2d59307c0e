using System;
using System.Collections;

namespace Library.Linq.Filter
{
    /// <summary>
    /// In(...)语句的值列表
    /// </summary>
    public interface IInValue
    {
        /// <summary>
        /// 转换为值的 IList 对象
        /// </summary>
        IList ToList();

        /// <summary>
        /// 值的静态类型
        /// </summary>
        Type ValueType { get; }
    }
}

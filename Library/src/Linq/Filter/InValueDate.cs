using System;

namespace Library.Linq.Filter
{
    /// <summary>
    /// 日期类型(年-月-日)
    /// </summary>
    [Serializable]
    public class InValueDate : InValue<DateTime>
    {
        /// <summary>
        /// 构造
        /// </summary>
        public InValueDate()
        {
        }
    }
}

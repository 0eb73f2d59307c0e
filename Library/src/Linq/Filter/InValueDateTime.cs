using System;

namespace Library.Linq.Filter
{
    /// <summary>
    /// 日期时间类型(年-月-日 小时:分钟:秒)
    /// </summary>
    [Serializable]
    public class InValueDateTime : InValue<DateTime>
    {
        /// <summary>
        /// 构造
        /// </summary>
        public InValueDateTime()
        {
        }
    }
}

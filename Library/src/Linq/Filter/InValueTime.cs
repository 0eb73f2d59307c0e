using System;

namespace Library.Linq.Filter
{
    /// <summary>
    /// 时间(小时:分钟:秒)
    /// </summary>
    [Serializable]
    public class InValueTime : InValue<DateTime>
    {
        /// <summary>
        /// 构造
        /// </summary>
        public InValueTime()
        {
        }
    }
}

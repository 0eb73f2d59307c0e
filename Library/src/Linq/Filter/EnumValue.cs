using System;

namespace Library.Linq.Filter
{
    /// <summary>
    /// 枚举值，以 int 参与 In(...)语句
    /// </summary>
    [Serializable]
    public class EnumValue
    {
        /// <summary>
        /// 枚举的 int 值
        /// </summary>
        public int Value { get; set; }
    }
}

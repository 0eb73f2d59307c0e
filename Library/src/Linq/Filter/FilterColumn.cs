using System;

namespace Library.Linq.Filter
{
    /// <summary>
    /// 过滤条件中的一列
    /// </summary>
    [Serializable]
    public class FilterColumn
    {
        /// <summary>
        /// 属性名字，可用 . 连接嵌套的属性
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// 操作符号
        /// </summary>
        public OperationSymbol OperationSymbol { get; set; }

        /// <summary>
        /// 值；Between 时为 BetweenValueBase，In 时为数组或 IInValue
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// 与之前条件的连接符号
        /// </summary>
        public LinkSymbol LinkSymbol { get; set; }
    }
}

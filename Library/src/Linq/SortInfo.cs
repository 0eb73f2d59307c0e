using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Library.Linq
{
    /// <summary>
    /// 排序資訊儲存類別
    /// Key Value 依照 屬性名稱 與 是否為遞增 表示
    /// </summary>
    [System.Serializable()] 
    public class SortInfo : Dictionary<string, bool>
    {
        /// <summary>
        /// Needed because Dictionary deserializes through ISerializable. Without it, deserializing
        /// a SortInfo fails.
        /// </summary>
        protected SortInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// 建構子
        /// </summary>
        public SortInfo()
        {
        }

        /// <summary>
        /// 建構子
        /// </summary>
        public SortInfo(IDictionary<string, bool> dictionary)
            : base(dictionary)
        {
        }

        /// <summary>
        /// 以 Key Value 型式建構
        /// </summary>
        /// <param name="field">屬性名稱</param>
        /// <param name="isAsc">是否為遞增</param>
        public SortInfo(string field, bool isAsc)
        {
            // Key is a property name and the value is true for ascending. Add throws on a null
            // field.
            this.Add(field, isAsc);
        }
    }
}

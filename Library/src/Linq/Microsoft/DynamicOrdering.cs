/*
 * Holds one sort key: the selector expression and whether it sorts ascending.
 */
using System.Linq.Expressions;

namespace Library.Linq.Microsoft
{
    /// <summary>
    /// 動態排序
    /// </summary>
    internal class DynamicOrdering
    {
        public Expression Selector;
        public bool Ascending;
    }
}

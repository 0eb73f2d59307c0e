/*
 * Lists the comparison operators that a filter column applies to its value.
 */
namespace Library.Linq.Filter
{
    /// <summary>
    /// 操作符号
    /// </summary>
    public enum OperationSymbol
    {
        Null,
        Equal,
        GreaterThanOrEqual,
        LessThanOrEqual,
        Like,
        In,
        Between
    }
}

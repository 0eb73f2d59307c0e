namespace Library.Linq.Filter
{
    /// <summary>
    /// 条件连接符号
    /// </summary>
    public enum LinkSymbol
    {
        AND,
        OR
    }
}

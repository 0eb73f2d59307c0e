namespace Zalroza.Comm.Enumerate
{
    /// <summary>
    /// 网货公司类型
    /// </summary>
    public enum CompanyType
    {
    }
}

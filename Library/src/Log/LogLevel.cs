namespace Library.Log
{
    /// <summary>
    /// 記錄等級，越詳細的等級值越大
    /// </summary>
    public enum LogLevel
    {
        Fatal,
        Error,
        Linq
    }
}

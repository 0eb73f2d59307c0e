namespace Library.Log
{
    /// <summary>
    /// log 呈現方式類型
    /// </summary>
    public enum LoggerDiaplayType
    {
        None,
        Console
    }
}

namespace Library.Log
{
    /// <summary>
    /// log 寫入器類型
    /// </summary>
    public enum LoggerWriterType
    {
        None,
        TextFile
    }
}

namespace Library.Log
{
	/// <summary>
	/// 日誌定義類別
	/// </summary>
	public class LogDefinition
	{
        /// <summary>
        /// Level and description are fixed here. LogDesc appears before the message in each
        /// formatted line.
        /// </summary>
        public LogDefinition(LogLevel logLevel, string logDesc)
		{
			this.LogLevel = logLevel;
            this.LogDesc = logDesc;
		}

        /// <summary>
        /// 記錄等級
        /// </summary>
        public LogLevel LogLevel { get; private set; }

        /// <summary>
        /// 記錄描述
        /// </summary>
        public string LogDesc { get; private set; }
	}
}

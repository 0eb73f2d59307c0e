using System;

namespace Library.Log
{
    /// <summary>
    /// Logger 初始化參數
    /// </summary>
    public abstract class LoggerInitParms
    {
        /// <summary>
        /// Display type and level are set only here and cannot change afterwards.
        /// </summary>
        protected LoggerInitParms(LoggerDiaplayType loggerDiaplayType, LogLevel logLevel)
        {
            LoggerDiaplayType = loggerDiaplayType;
            LogLevel = logLevel;
        }

        /// <summary>
        /// log 呈現方式類型
        /// </summary>
        public LoggerDiaplayType LoggerDiaplayType { get; private set; }

        /// <summary>
        /// log 等級
        /// </summary>
        public LogLevel LogLevel { get; private set; }

        /// <summary>
        /// log 寫入器類型
        /// </summary>
        public virtual LoggerWriterType LoggerWriterType { get { return LoggerWriterType.None; } }
    }

    /// <summary>
    /// Logger 初始化參數 文本記錄方式
    /// </summary>
    public class LoggerInitParmsTextFile : LoggerInitParms
    {
        /// <summary>
        /// MaxFileSize is in KB. MaxFileSizeByte multiplies it by 1024, so 1024 gives 1,048,576
        /// bytes.
        /// </summary>
        public LoggerInitParmsTextFile(LoggerDiaplayType loggerDiaplayType, LogLevel logLevel, string fileName, int maxFileSize, int maxFileCount)
            : base(loggerDiaplayType, logLevel)
        {
            this.FileName = fileName;
            this.MaxFileSize = maxFileSize;
            this.MaxFileCount = maxFileCount;
        }

        /// <summary>
        /// Defaults to 1024 KB per file (1 MB) and at most 10 files.
        /// </summary>
        public LoggerInitParmsTextFile(LoggerDiaplayType loggerDiaplayType, LogLevel logLevel, string fileName)
            : this(loggerDiaplayType, logLevel, fileName, 1024, 10)
        {
        }

        /// <summary>
        /// 檔案名稱
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// 檔案名稱 兌應 fatal log
        /// </summary>
        public string FileNameFatal { get { return FileName + ".Fatal"; } }

        /// <summary>
        /// Log 檔案大小 KByte
        /// 至多 512 MB
        /// </summary>
        public int MaxFileSize { get; private set; }

        /// <summary>
        /// Log 最大檔案數
        /// </summary>
        public int MaxFileCount { get; set; }

        /// <summary>
        /// Marks these settings as text-file output. The base class reports None.
        /// </summary>
        public override LoggerWriterType LoggerWriterType
        {
            get
            {
                return LoggerWriterType.TextFile;
            }
        }

        /// <summary>
        /// 最大 File 檔案大小 Byte
        /// </summary>
        public long MaxFileSizeByte { get { return MaxFileSize * 1024; } }
    }
}

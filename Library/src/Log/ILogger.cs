using System;

namespace Library.Log
{
    /// <summary>
    /// 日志记录接口
    /// </summary>
    public interface ILogger
    {
        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="logDefinition">日志类型定义</param>
        /// <param name="message">要写入的日志</param>
        /// <param name="exception">异常对象(可选)</param>
        void Log(LogDefinition logDefinition, string message, Exception exception);
    }
}

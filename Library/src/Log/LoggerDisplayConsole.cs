/*
 * Writes each log entry to the console as text built by LoggerFormatter.
 */
namespace Library.Log {

    using System;

    /// <summary>
    /// 控制台输出日志
    /// </summary>
    class LoggerDisplayConsole : ILogger {

        public LoggerDisplayConsole() {
        }

        public void Log(LogDefinition logDefinition, string message, Exception exception) {
            Console.Write(LoggerFormatter.Format(logDefinition, message));
            // The exception is written as a second block only when one is given.
            if (exception != null) {
                Console.Write(LoggerFormatter.Format(exception));
            }
        }
    }
}

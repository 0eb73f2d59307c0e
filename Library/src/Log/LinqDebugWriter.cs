/*
 * TextWriter that forwards LINQ to SQL log lines to LoggerManager under the Linq log level. Only
 * WriteLine(string) forwards text; the other writes use the base TextWriter behaviour. Lines
 * beginning with "-- Context:" are dropped, and every other line is logged as a separate entry.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Library.Log
{
    /// <summary>
    /// Linq的调试输出
    /// </summary>
    public class LinqDebugWriter : TextWriter
    {
        /// <summary>
        /// A single shared log definition and writer; Default lets any DataContext.Log use the same
        /// instance.
        /// </summary>
        private static LogDefinition _LogDef = new LogDefinition(LogLevel.Linq, "LinqDebug");
        private static LinqDebugWriter _Default = new LinqDebugWriter();

        /// <summary>
        /// 构造
        /// </summary>
        public LinqDebugWriter()
            : base(CultureInfo.InvariantCulture)
        {
        }

        /// <summary>
        /// 编码为Unicode编码
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.Unicode; }
        }

        /// <summary>
        /// 写入一行数据，并执行加行
        /// </summary>
        /// <param name="value"></param>
        public override void WriteLine(string value)
        {
            // Drops the provider/context footer that LINQ to SQL writes after each command,
            // keeping the SQL text and parameter lines; a null value throws here.
            if (value.StartsWith("-- Context:", StringComparison.CurrentCultureIgnoreCase))
            {
                return;
            }

            // The leading newline starts each entry, such as a multi-line SQL statement, on a
            // fresh line in the log.
            LoggerManager.Ins.Log(_LogDef, Environment.NewLine + value);
        }

        /// <summary>
        /// 默认的实例
        /// </summary>
        public static LinqDebugWriter Default
        {
            get { return _Default; }
        }
    }
}

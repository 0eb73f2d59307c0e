/*
 * Turns a log definition and message, or an exception, into one text line ending in CRLF. Both
 * Format methods first call Init. Init fills a static map from each LogLevel value to its
 * description, once. The message form also walks the call stack to name the logged caller's class,
 * method and line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;

namespace Library.Log
{
    /// <summary>
    /// Log 訊息格式器
    /// </summary>
    internal static class LoggerFormatter
    {
        /// <summary>
        /// Keyed by level value; Add throws if two LogLevel members share a value.
        /// </summary>
        private static Dictionary<LogLevel, string> _DictLevelDesc;

        private static void Init()
        {
            // The map is built only on the first call; later calls return here.
            if (_DictLevelDesc != null)
                return;
            _DictLevelDesc = new Dictionary<LogLevel, string>();
            var enumItems = Utils.EnumItem<int>.GetEnumItemList<LogLevel>();
            foreach (var enumItem in enumItems)
                _DictLevelDesc.Add((LogLevel)enumItem.EnumValue, enumItem.EnumDesc);
        }

        /// <summary>
        /// 格式化 Log 訊息
        /// </summary>
        public static string Format(LogDefinition logDefinition, string message)
        {
            Init();
            string stackInfo = "";
            // True requests file information; without symbols, the line number reads 0.
            StackTrace stackTrace = new StackTrace(true);
            // The caller being logged is the first frame past the LoggerManager frames nearest this
            // one, whether it called the three-argument Log or a wrapper overload; frame 4 when no
            // LoggerManager frame comes first.
            int index = 4;
            // Example: if only frame 1 is a LoggerManager frame, index becomes 2 and the scan
            // stops at i 3. If no frame is, frames 1 to 4 are checked and index stays 4.
            for (int i = 1; i < stackTrace.FrameCount && i <= index; i++)
            {
                MethodBase method = stackTrace.GetFrame(i).GetMethod();
                if (method != null && method.DeclaringType == typeof(LoggerManager))
                    index = i + 1;
            }
            // With no frame at index, stackInfo stays empty.
            if (stackTrace.FrameCount > index)
            {
                StackFrame stackFrame = stackTrace.GetFrame(index);
                MethodBase methodBase = stackFrame.GetMethod();
                if (methodBase == null)
                    stackInfo = "Class:None, Method:None, Line:None";
                else
                {
                    // A method with no declaring type is shown as Class:None.
                    if (methodBase.DeclaringType == null)
                        stackInfo = string.Format(CultureInfo.InvariantCulture, "Class:None, Method:{0}, Line:{1}", methodBase.Name, stackFrame.GetFileLineNumber());
                    else
                        stackInfo = string.Format(CultureInfo.InvariantCulture, "Class:{0}, Method:{1}, Line:{2}", methodBase.DeclaringType.Name, methodBase.Name, stackFrame.GetFileLineNumber());
                }
            }
            if (string.IsNullOrEmpty(message))
            {
                // Lists the time to four fractional digits, the level description, the stack info
                // and the description, split by arrows; an undefined level throws
                // KeyNotFoundException on lookup.
                return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss:ffff},{1}->{2}->{3}\r\n",
                    DateTime.Now, _DictLevelDesc[logDefinition.LogLevel], stackInfo, logDefinition.LogDesc);
            }
            else
            {
                return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss:ffff},{1}->{2}->{3}->{4}\r\n",
                    DateTime.Now, _DictLevelDesc[logDefinition.LogLevel], stackInfo, logDefinition.LogDesc, message);
            }
        }

        /// <summary>
        /// 格式化 例外訊息
        /// </summary>
        public static string Format(Exception exception)
        {
            Init();
            // When an inner exception exists, only its text is written, so the outer message is
            // dropped.
            if(exception.InnerException == null)
                return string.Format(CultureInfo.InvariantCulture, "   {0}\r\n", exception);
            else
                return string.Format(CultureInfo.InvariantCulture, "   {0}\r\n",exception.InnerException);
        }
    }
}

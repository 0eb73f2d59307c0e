/*
 * Gives one process-wide logger that sends each entry to a display and a writer chosen at
 * initialisation. Ins creates the single instance lazily and, on its first creation, tries to
 * register a Windows event log source under the configurable source and log names. Init must run
 * once before output appears; until then both targets are null and Log drops everything after the
 * level check. Log filters by level, then calls the display and the writer in turn under a lock; a
 * failure in either is written to the event log, and a failure there is swallowed, so logging
 * never throws out of those calls.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;

namespace Library.Log
{
    /// <summary>
    /// 日志管理器
    /// </summary>
    /// <remarks>用于管理所有的日志操作</remarks>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    public class LoggerManager : ILogger
    {
        /// <summary>
        /// Read both by the event source registration in Ins and by every error entry Log writes to
        /// the event log.
        /// </summary>
        private static string _SystemLogSource = "LoggerManager";

        /// <summary>
        /// Used only when the event source is first registered, so it must be set before the first
        /// read of Ins.
        /// </summary>
        private static string _SystemLogName = "Zalroza";

        /// <summary>
        /// 系统日志源
        /// </summary>
        public static string SystemLogSource
        {
            get { return _SystemLogSource; }
            set { _SystemLogSource = value; }
        }

        /// <summary>
        /// 系统日志表名
        /// </summary>
        public static string SystemLogName
        {
            get { return _SystemLogName; }
            set { _SystemLogName = value; }
        }

        #region 初始化变量

        // 显示类型
        private ILogger _Display;

        // 写进文件
        private ILogger _Writer;

        // 日志级别
        private LogLevel _LogLevel;

        // 已经初始化
        private bool _InitFinish;

        #endregion

        /// <summary>
        /// Set once through Ins and never reset.
        /// </summary>
        private static LoggerManager _Ins;

        /// <summary>
        /// Private, so Ins is the only way to obtain the instance.
        /// </summary>
        private LoggerManager()
        {
        }


        /// <summary>
        /// 获取实例
        /// </summary>
        public static LoggerManager Ins
        {
            get
            {
                if (_Ins == null)
                {
                    // Threads that get here together each offer an instance; only the first is
                    // kept, so every caller gets the same one.
                    Interlocked.CompareExchange(ref _Ins, new LoggerManager(), null);
                    // Any exception from checking or creating the event source is swallowed, so
                    // Ins still returns the instance; later event log writes may then fail and are
                    // swallowed by Log.
                    try
                    {
                        if (!EventLog.SourceExists(SystemLogSource))
                        {
                            EventLog.CreateEventSource(SystemLogSource, SystemLogName);
                        }
                    }
                        // ReSharper disable EmptyGeneralCatchClause
                    catch (Exception)
                        // ReSharper restore EmptyGeneralCatchClause
                    {
                    }
                }

                // Reads the field again rather than the instance created above, which may have
                // lost the exchange to another thread.
                return _Ins;
            }
        }

        #region ILogger 成员

        /// <summary>
        /// 初始化日志管理
        /// </summary>
        /// <param name="loggerInitParms">日志初始化参数，不能为空</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public void Init(LoggerInitParms  loggerInitParms)
        {
            // _InitFinish is set only at the end, so an Init that throws partway leaves it false
            // and can be retried.
            if (_InitFinish)
            {
                throw new NotSupportedException("日志管理器不支持重复初始化");
            }

            if (loggerInitParms == null)
            {
                throw new ArgumentNullException("loggerInitParms");
            }

            _LogLevel = loggerInitParms.LogLevel;
            switch (loggerInitParms.LoggerDiaplayType)
            {
                // Console is the only display handled; any other value leaves _Display null and
                // Log skips the display.
                case LoggerDiaplayType.Console:
                    _Display = new LoggerDisplayConsole();
                    break;
            }
            switch (loggerInitParms.LoggerWriterType)
            {
                // A TextFile writer needs the parameters to be a LoggerInitParmsTextFile; any
                // other type makes the cast throw InvalidCastException.
                case LoggerWriterType.TextFile:
                    _Writer = new LoggerWriterTextFile((LoggerInitParmsTextFile ) loggerInitParms);
                    break;
            }
            _InitFinish = true;
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="logDefinition">日志类型定义</param>
        /// <param name="message">要写入的日志</param>
        /// <param name="exception">异常对象(可选)</param>
        public void Log(LogDefinition logDefinition, string message, Exception exception)
        {
            // The lock serialises the display and the writer, so entries from several threads
            // reach both in the same order.
            lock (this)
            {
                // Entries whose level compares greater than the configured level are dropped.
                if (logDefinition.LogLevel > _LogLevel)
                {
                    return;
                }

                if (_Display != null)
                {
                    try
                    {
                        // Each target has its own try, so a display failure does not stop the
                        // writer from getting the entry.
                        _Display.Log(logDefinition, message, exception);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            // Only the exception's message is recorded, under the configurable
                            // source name.
                            EventLog.WriteEntry(SystemLogSource, string.Format(CultureInfo.InvariantCulture, "Display Error: {0}", ex.Message));
                        }
                        // ReSharper disable EmptyGeneralCatchClause
                        catch (Exception)
                            // ReSharper restore EmptyGeneralCatchClause
                        {
                        }
                    }
                }
                if (_Writer != null)
                {
                    try
                    {
                        _Writer.Log(logDefinition, message, exception);
                    }
                    catch (Exception ex)
                    {
                        try
                        {
                            EventLog.WriteEntry(SystemLogSource, string.Format(CultureInfo.InvariantCulture, "Writer Error: {0}", ex.Message));
                        }
                        // ReSharper disable EmptyGeneralCatchClause
                        catch (Exception)
                            // ReSharper restore EmptyGeneralCatchClause
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="logDefinition">日志类型定义</param>
        public void Log(LogDefinition logDefinition)
        {
            // The level is checked here as well, so a dropped entry returns before the lock is
            // taken.
            if (logDefinition.LogLevel > _LogLevel)
            {
                return;
            }
            Log(logDefinition, string.Empty, null);
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="logDefinition">日志类型定义</param>
        /// <param name="message">要写入的日志</param>
        public void Log(LogDefinition logDefinition, string message)
        {
            if (logDefinition.LogLevel > _LogLevel)
            {
                return;
            }
            Log(logDefinition, message, null);
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="logDefinition">日志类型定义</param>
        /// <param name="exception">异常对象</param>
        public void Log(LogDefinition logDefinition, Exception exception)
        {
            if (logDefinition.LogLevel > _LogLevel)
            {
                return;
            }
            Log(logDefinition, string.Empty, exception);
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="logDefinition">日志类型定义</param>
        /// <param name="exception">异常对象(可选)</param>
        /// <param name="format">要写入的日志内容</param>
        /// <param name="args">可选参数</param>
        public void LogFormat(LogDefinition logDefinition, Exception exception, string format, params object[] args)
        {
            // Checking first skips the formatting cost for dropped entries.
            if (logDefinition.LogLevel > _LogLevel)
            {
                return;
            }
            // Formatting runs outside Log's try blocks, so a bad format string or missing argument
            // throws FormatException to the caller.
            Log(logDefinition, string.Format(CultureInfo.InvariantCulture, format, args), exception);
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="logDefinition">日志类型定义</param>
        /// <param name="format">要写入的日志内容</param>
        /// <param name="args">可选参数</param>
        public void LogFormat(LogDefinition logDefinition, string format, params object[] args)
        {
            if (logDefinition.LogLevel > _LogLevel)
            {
                return;
            }
            // Same as the overload above but with no exception; the invariant culture keeps
            // numbers and dates the same on every machine.
            Log(logDefinition, string.Format(CultureInfo.InvariantCulture, format, args), null);
        }

        #endregion
    }
}

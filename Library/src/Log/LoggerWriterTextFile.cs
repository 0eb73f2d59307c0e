/*
 * Appends formatted log entries to a main text file, and copies Error and Fatal entries, with any
 * exception text, to a second file. Each Log call runs under a lock on the instance. It makes sure
 * both files are open through CheckFile and CheckFileFatal, writes the entry, then flushes. The
 * two check methods share one rotation scheme: a file already over the size limit is closed and
 * renamed with a timestamp prefix, archives beyond the count limit are deleted, and a fresh file
 * is opened. Dispose releases both writers, and a later Log reopens them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Globalization;
using System.IO;

namespace Library.Log
{
    /// <summary>
    /// 写日志文本文件
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    internal class LoggerWriterTextFile : ILogger, IDisposable
    {
        /// <summary>
        /// Supplies both file paths and the size and archive-count limits, which the two files
        /// share.
        /// </summary>
        private readonly LoggerInitParmsTextFile _Parms;
        /// <summary>
        /// Writer for the main file. It is null until the first Log, after a rotation and after
        /// Dispose, and CheckFile reopens it whenever it is null.
        /// </summary>
        private StreamWriter _Fs;
        /// <summary>
        /// Writer for the Error/Fatal file, managed by CheckFileFatal in the same way.
        /// </summary>
        private StreamWriter _FsFatal;
        public LoggerWriterTextFile(LoggerInitParmsTextFile parms)
        {
            _Parms = parms;
        }

        public void Log(LogDefinition logDefinition, string message, Exception exception)
        {
            // Locking serialises writing and rotation, so two threads never rename or reopen a
            // file at the same time.
            lock (this)
            {
                CheckFile();
                // The fatal file is opened on every call, even when the entry is below Error.
                CheckFileFatal();
                var log=LoggerFormatter.Format(logDefinition, message);
                _Fs.Write(log);
                // Only Error and Fatal entries are copied into the second file, and the same test
                // guards the exception text and the flush below.
                if (logDefinition.LogLevel == LogLevel.Fatal ||
                    logDefinition.LogLevel == LogLevel.Error)
                {
                    _FsFatal.Write(log);
                }
                if (exception != null)
                {
                    var exceptionString = LoggerFormatter.Format(exception);
                    _Fs.Write(exceptionString);
                    if (logDefinition.LogLevel == LogLevel.Fatal ||
                        logDefinition.LogLevel == LogLevel.Error)
                    {
                        _FsFatal.Write(exceptionString);
                    }
                }
                // Flushing after each entry means its text has reached the file before the lock is
                // released.
                _Fs.Flush();
                if (logDefinition.LogLevel == LogLevel.Fatal ||
                    logDefinition.LogLevel == LogLevel.Error)
                {
                    _FsFatal.Flush();
                }
            }
        }

        /// <summary>
        /// 检察档案夹以及文件. 若有必要则创建之; 若满了则创建一个新档.
        /// </summary>
        private void CheckFile()
        {
            // FileInfo is used only for its Directory: to create the folder and to list archives.
            var fi = new FileInfo(_Parms.FileName);

            //路径是否存在
            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }

            //创建web文件
            if (_Fs == null)
            {
                // The system code page is kept when it is gb2312; otherwise the file is written as
                // UTF-16 (Encoding.Unicode). Opening in append mode keeps earlier content across
                // restarts.
                if (System.Text.Encoding.Default.WebName == "gb2312")
                {
                    _Fs = new StreamWriter(_Parms.FileName, true, System.Text.Encoding.Default);
                }
                else
                {
                    _Fs = new StreamWriter(_Parms.FileName, true, System.Text.Encoding.Unicode);
                }
            }

            //文件的大小是否已经大于设定大小?
            if (_Fs.BaseStream.Length > _Parms.MaxFileSizeByte)
            {
                //关闭
                _Fs.Close();
                // The size is checked before writing, so a file can pass MaxFileSizeByte by up to
                // one entry before the next call rotates it.
                _Fs = null;

                //获取文件名
                var filename = Path.GetFileName(_Parms.FileName);
                var path = Path.GetDirectoryName(_Parms.FileName);
                // Adds the current time as a prefix: app.log becomes yyyyMMdd-HHmmssffff_app.log
                // with those fields filled in. Because the prefix has a fixed width, archive names
                // sort in time order.
                filename = string.Format(CultureInfo.InvariantCulture,"{0:yyyyMMdd-HHmmssffff}_{1}", DateTime.Now, filename);
                File.Move(_Parms.FileName, Path.Combine(path, filename));

                //关于文件数量.
                var files = Directory.GetFiles(fi.Directory.FullName, string.Format(CultureInfo.InvariantCulture, "*_{0}", Path.GetFileName(_Parms.FileName)), SearchOption.TopDirectoryOnly);
                // Sorting names in descending order puts the newest archives first. Skip keeps
                // MaxFileCount of them and the rest are deleted; for example, MaxFileCount 3 with
                // 5 archives deletes the 2 oldest.
                var delFiles = files.OrderByDescending(f => f).Skip(_Parms.MaxFileCount).ToArray();
                foreach (var df in delFiles)
                {
                    File.Delete(df);
                }

                //再建立新档.
                CheckFile();
            }
        }

        /// <summary>
        /// 检察档案夹以及文件. 若有必要则创建之; 若满了则创建一个新档.
        /// </summary>
        private void CheckFileFatal()
        {
            // Applies the same steps as CheckFile to FileNameFatal and _FsFatal, with the same
            // size and count limits.
            var fi = new FileInfo(_Parms.FileNameFatal);

            //路径是否存在
            if (!fi.Directory.Exists)
            {
                fi.Directory.Create();
            }

            //创建web文件
            if (_FsFatal == null)
            {
                if (System.Text.Encoding.Default.WebName == "gb2312")
                {
                    _FsFatal = new StreamWriter(_Parms.FileNameFatal, true, System.Text.Encoding.Default);
                }
                else
                {
                    _FsFatal = new StreamWriter(_Parms.FileNameFatal, true, System.Text.Encoding.Unicode);
                }
            }

            //文件的大小是否已经大于设定大小?
            if (_FsFatal.BaseStream.Length > _Parms.MaxFileSizeByte)
            {
                //关闭
                _FsFatal.Close();
                _FsFatal = null;

                //获取文件名
                var filename = Path.GetFileName(_Parms.FileNameFatal);
                var path = Path.GetDirectoryName(_Parms.FileNameFatal);
                filename = string.Format(CultureInfo.InvariantCulture,"{0:yyyyMMdd-HHmmssffff}_{1}", DateTime.Now, filename);
                File.Move(_Parms.FileNameFatal, Path.Combine(path, filename));

                //关于文件数量.
                var files = Directory.GetFiles(fi.Directory.FullName, string.Format(CultureInfo.InvariantCulture, "*_{0}", Path.GetFileName(_Parms.FileNameFatal)), SearchOption.TopDirectoryOnly);
                var delFiles = files.OrderByDescending(f => f).Skip(_Parms.MaxFileCount).ToArray();
                foreach (var df in delFiles)
                {
                    File.Delete(df);
                }

                //再建立新档.
                CheckFileFatal();
            }
        }

        /// <summary>
        /// Disposes both writers whatever the value of disposing, and sets them to null so a second
        /// call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Fs != null)
            {
                _Fs.Dispose();
                _Fs = null;
            }
            if (_FsFatal != null)
            {
                _FsFatal.Dispose();
                _FsFatal = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

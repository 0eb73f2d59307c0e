/*
 * A reusable worker thread. The constructor starts a background thread that waits on an auto-reset
 * event. Start stores an argument and signals that event. The thread then calls Run and raises
 * ThreadGiveBack. Starts that arrive during a run collapse into one: the event stays signalled
 * once, and the next run uses the latest argument. Dispose sets a flag and signals, so the waiting
 * loop wakes and exits.
 */
using System;
using System.Threading;

namespace Library.Threading
{
    /// <summary>
    /// DThreadPool中的工作线程，一次执行一个工作，完成后归还线程池
    /// </summary>
    public abstract class DThread : IDisposable
    {
        /// <summary>
        /// 工作完成，线程可再使用
        /// </summary>
        public event EventHandler ThreadGiveBack;

        private readonly Thread _Thread;
        private readonly AutoResetEvent _WorkReady = new AutoResetEvent(false);
        private object _Argument;
        private bool _Disposed;

        /// <summary>
        /// 构造，启动后台线程等待工作
        /// </summary>
        protected DThread()
        {
            // The thread is background, so it never keeps the process alive. It only waits here,
            // so Run is never called before Start, even though subclass constructors may still be
            // running.
            _Thread = new Thread(Loop) { IsBackground = true, Name = GetType().Name };
            _Thread.Start();
        }

        /// <summary>
        /// 交给线程一个工作，在此线程上执行 Run
        /// </summary>
        /// <param name="argument">工作参数</param>
        public void Start(object argument)
        {
            _Argument = argument;
            _WorkReady.Set();
        }

        /// <summary>
        /// 工作内容
        /// </summary>
        /// <param name="argument">Start 传入的参数</param>
        protected abstract void Run(object argument);

        private void Loop()
        {
            while (true)
            {
                _WorkReady.WaitOne();
                // Checked after every wake-up, so a Dispose signal ends the loop instead of
                // running a job. A job that is already running finishes first.
                if (_Disposed)
                {
                    return;
                }
                // An exception thrown by Run is not caught here, so it ends this thread.
                Run(_Argument);
                // The handler is copied to a local first, so an unsubscribe between the check and
                // the call cannot leave it null.
                var handler = ThreadGiveBack;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 结束线程
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_Disposed)
            {
                return;
            }
            // The flag is set before signalling, so the loop it wakes sees it and returns.
            _Disposed = true;
            _WorkReady.Set();
        }

        /// <summary>
        /// 释放线程的资源
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

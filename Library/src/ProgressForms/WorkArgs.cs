using System.ComponentModel;
using System.Threading;

namespace Library.ProgressForms
{
    /// <summary>
    /// 线程传递参数
    /// </summary>
    public class WorkArgs
    {
        private BackgroundWorker _BackgroundWorker;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="backgroundWorker"></param>
        /// <param name="argument">后台参数</param>
        /// <param name="canCancel">是否允许取消</param>
        internal WorkArgs(BackgroundWorker backgroundWorker, object argument, bool canCancel)
        {
            _BackgroundWorker = backgroundWorker;
            this.Argument = argument;
            this.CanCancel = canCancel;
        }

        /// <summary>
        /// 表明是否已为该背景操作发出取消请求。
        /// </summary>
        public bool CancellationPending
        {
            // Becomes true only after Cancel has reached CancelAsync. The work code has to poll
            // it.
            get { return _BackgroundWorker.CancellationPending; }
        }

        /// <summary>
        /// 取消异步
        /// </summary>
        public void Cancel()
        {
            // Does nothing when CanCancel is false. Otherwise CancelAsync throws if the worker was
            // not created with WorkerSupportsCancellation.
            if (CanCancel == false)
            {
                return;
            }
            _BackgroundWorker.CancelAsync();
        }

        /// <summary>
        /// 允许取消
        /// </summary>
        public bool CanCancel { get; private set; }

        /// <summary>
        /// 报告工作状态
        /// </summary>
        /// <param name="workState">状态</param>
        public void Report(WorkState workState)
        {
            // The percentage is always 0; progress travels in workState. This throws if the worker
            // was not created with WorkerReportsProgress.
            _BackgroundWorker.ReportProgress(0, workState);
            // Sleeping 1 ms after each report gives up the rest of the worker thread's time slice.
            Thread.Sleep(1);
        }

        /// <summary>
        /// 后台参数
        /// </summary>
        public object Argument { get; private set; }

        /// <summary>
        /// 结果
        /// </summary>
        public object Result { get; set; }
    }
}

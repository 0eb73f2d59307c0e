using System;

namespace Library.ProgressForms
{
    /// <summary>
    /// 进度窗口的启动信息
    /// </summary>
    public class WorkStartInfo
    {
        /// <summary>
        /// 窗口标题
        /// </summary>
        public string FormTitle { get; set; }

        /// <summary>
        /// 后台参数，经 WorkArgs.Argument 交给工作
        /// </summary>
        public object Argument { get; set; }

        /// <summary>
        /// 工作，在后台线程上执行
        /// </summary>
        public Action<WorkArgs> Handler { get; set; }

        /// <summary>
        /// 允许取消
        /// </summary>
        public bool CanCancel { get; set; }

        /// <summary>
        /// 工作结束后自动关闭窗口
        /// </summary>
        public bool AutoClose { get; set; }
    }
}

/*
 * A progress dialog with one bar and a cancel button, tied into the overridable steps of
 * ProgressFormBase. MySetStartInfo shows the cancel button only when the job allows cancelling.
 * WriteReport moves the bar to the reported percent after the base handling, and Finish hides the
 * button.
 */
using DevExpress.XtraEditors;

namespace Library.ProgressForms
{
    /// <summary>
    /// 进度条报告
    /// </summary>
    public class SingleProgress : ProgressFormBase
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Its DialogResult is Cancel and it is the form's CancelButton, so pressing Esc acts like
        /// a click.
        /// </summary>
        private SimpleButton btnCancel;
        private ProgressBarControl pb;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.pb = new DevExpress.XtraEditors.ProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.pb.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(512, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = ResGlobal.ProgressForm_Cancel;
            // 
            // pb
            // 
            this.pb.Location = new System.Drawing.Point(8, 32);
            this.pb.Name = "pb";
            this.pb.Properties.ShowTitle = true;
            this.pb.Size = new System.Drawing.Size(576, 24);
            this.pb.TabIndex = 0;
            // 
            // SingleProgress
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 95);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pb);
            this.Name = "SingleProgress";
            ((System.ComponentModel.ISupportInitialize)(this.pb.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        public SingleProgress()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }
        protected override void WriteReport(WorkState workState)
        {
            // A null report is ignored before the base class sees it.
            if (workState == null) { return; }
            base.WriteReport(workState);
            // Percent goes straight to Position, and ShowTitle, set in InitializeComponent, shows
            // that value on the bar.
            pb.Position = workState.Percent;
        }


        /// <summary>
        /// 根据工作类来设置UI的参数
        /// </summary>
        public override void MySetStartInfo(WorkStartInfo workStartInfo)
        {
            base.MySetStartInfo(workStartInfo);
            btnCancel.Visible = workStartInfo.CanCancel;
        }

        protected override void Finish()
        {
            base.Finish();
            // Hidden once the work ends, so no cancel is offered afterwards.
            btnCancel.Visible = false;
        }
    }
}

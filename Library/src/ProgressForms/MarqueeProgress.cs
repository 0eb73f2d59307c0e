/*
 * A progress window with a running marquee bar and a Cancel button, for work whose length is
 * unknown. The base class drives it. The start info decides whether Cancel appears, and finishing
 * the work hides it.
 */
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Library.ProgressForms
{
    /// <summary>
    /// 跑马灯进度条，用于不知长度的工作
    /// </summary>
    public class MarqueeProgress : ProgressFormBase
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        private DevExpress.XtraEditors.MarqueeProgressBarControl pb;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.pb = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // pb
            // 
            this.pb.Location = new System.Drawing.Point(8, 32);
            this.pb.Name = "pb";
            this.pb.Size = new System.Drawing.Size(576, 24);
            this.pb.TabIndex = 0;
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
            // MarqueeProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 95);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pb);
            this.Name = "MarqueeProgress";
            this.ResumeLayout(false);

        }

        #endregion

        public MarqueeProgress()
        {
            InitializeComponent();
        }

        public override void MySetStartInfo(WorkStartInfo workStartInfo)
        {
            base.MySetStartInfo(workStartInfo);

            // Cancel appears only when the work allows cancelling. The base setup runs first.
            btnCancel.Visible = workStartInfo.CanCancel;
        }

        protected override void Finish()
        {
            base.Finish();

            // The button is hidden after the base finish, so a finished job offers no way to
            // cancel.
            btnCancel.Visible = false;
        }
    }
}

/*
 * A progress window with a percentage bar and a read-only memo. Each report moves the bar and
 * appends its text as a new line. A null report is ignored. The start info sets whether Cancel is
 * visible, and finishing hides it. The layout stacks the bar, the memo and the button from top to
 * bottom.
 */
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;

namespace Library.ProgressForms
{
    /// <summary>
    /// 进度条与多行文本报告
    /// </summary>
    public class ProgressAndMultiText : ProgressFormBase
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        private DevExpress.XtraEditors.ProgressBarControl pb;
        private DevExpress.XtraEditors.MemoEdit txt;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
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
            this.pb = new DevExpress.XtraEditors.ProgressBarControl();
            this.txt = new DevExpress.XtraEditors.MemoEdit();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.pb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pb
            // 
            this.pb.Location = new System.Drawing.Point(8, 8);
            this.pb.Name = "pb";
            this.pb.Properties.ShowTitle = true;
            this.pb.Size = new System.Drawing.Size(576, 24);
            this.pb.TabIndex = 0;
            // 
            // txt
            // 
            this.txt.Location = new System.Drawing.Point(8, 40);
            this.txt.Name = "txt";
            this.txt.Properties.ReadOnly = true;
            this.txt.Size = new System.Drawing.Size(576, 176);
            this.txt.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(512, 224);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = ResGlobal.ProgressForm_Cancel;
            // 
            // ProgressAndMultiText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 255);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txt);
            this.Controls.Add(this.pb);
            this.Name = "ProgressAndMultiText";
            ((System.ComponentModel.ISupportInitialize)(this.pb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public ProgressAndMultiText()
        {
            InitializeComponent();
        }

        protected override void WriteReport(WorkState workState)
        {
            // Null reports are dropped before the base class or either control is touched.
            if (workState == null)
            {
                return;
            }

            base.WriteReport(workState);

            // Percent becomes the bar position directly, so it must be on the bar's own range. The
            // designer code sets no range, so the control's default applies.
            pb.Position = workState.Percent;
            // Each report adds its text as a new line.
            txt.Text += workState.Text + Environment.NewLine;
        }

        public override void MySetStartInfo(WorkStartInfo workStartInfo)
        {
            base.MySetStartInfo(workStartInfo);

            // Cancel shows only when the work allows cancelling; the base setup runs first.
            btnCancel.Visible = workStartInfo.CanCancel;
        }

        protected override void Finish()
        {
            base.Finish();

            btnCancel.Visible = false;
        }
    }
}

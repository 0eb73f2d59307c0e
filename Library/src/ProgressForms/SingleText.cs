/*
 * Shows work progress in a dialog with one centered line of text and a Cancel button. It hooks the
 * start, report and finish steps of ProgressFormBase: the start info decides whether Cancel is
 * visible, each report puts its text on the label, and finishing hides the button.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace Library.ProgressForms
{
    public class SingleText : ProgressFormBase
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        private DevExpress.XtraEditors.LabelControl lab;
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
            this.lab = new DevExpress.XtraEditors.LabelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // lab
            // 
            this.lab.Appearance.Options.UseTextOptions = true;
            this.lab.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lab.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lab.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lab.Location = new System.Drawing.Point(8, 32);
            this.lab.Name = "lab";
            this.lab.Size = new System.Drawing.Size(576, 24);
            this.lab.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(512, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = ResGlobal.ProgressForm_Cancel;
            // 
            // SingleText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 95);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lab);
            this.Name = "SingleText";
            this.ResumeLayout(false);

        }

        #endregion

        public SingleText()
        {
            InitializeComponent();
        }

        protected override void WriteReport(WorkState workState)
        {
            // A null report is ignored, so neither the base handling nor the label runs.
            if (workState == null)
            {
                return;
            }

            base.WriteReport(workState);

            lab.Text = workState.Text;
        }

        public override void MySetStartInfo(WorkStartInfo workStartInfo)
        {
            base.MySetStartInfo(workStartInfo);

            // The button is visible only when the started work reports CanCancel.
            btnCancel.Visible = workStartInfo.CanCancel;
        }

        protected override void Finish()
        {
            base.Finish();

            // Once the work finishes, the button is hidden whatever CanCancel was.
            btnCancel.Visible = false;
        }
    }
}

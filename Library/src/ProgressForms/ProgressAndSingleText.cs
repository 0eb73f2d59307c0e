/*
 * Progress dialog that shows one centered status line, a progress bar and a cancel button.
 * WriteReport copies a WorkState's text and percent into the label and bar. The start info decides
 * whether the cancel button is shown, and Finish hides it again.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Library.ProgressForms
{
    /// <summary>
    /// シンプルなプログレスフォーム
    /// </summary>
    public class ProgressAndSingleText : ProgressFormBase
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.ProgressBarControl pb;
        private LabelControl lab;

        public ProgressAndSingleText()
        {
            InitializeComponent();
        }
        protected override void WriteReport(WorkState workState)
        {
            // A null report is ignored entirely, so neither the base class nor the controls are
            // updated.
            if (workState == null)
            {
                return;
            }
            base.WriteReport(workState);

            lab.Text = workState.Text;
            pb.Position = workState.Percent;
        }
        /// <summary>
        /// The cancel button appears only when the start info says the work can be cancelled.
        /// </summary>
        public override void MySetStartInfo(WorkStartInfo workStartInfo)
        {
            base.MySetStartInfo(workStartInfo);

            //ステータスによって、色々セットする
            btnCancel.Visible = workStartInfo.CanCancel;
        }

        /// <summary>
        /// プログレスフォームの後処理をする場合にオーバーライド
        /// </summary>
        protected override void Finish()
        {
            base.Finish();
            // This runs after the base finish step, so cancelling is no longer offered once the
            // work is done.
            btnCancel.Visible = false;
        }

        #region Windows フォーム デザイナで生成されたコード 

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// btnCancel returns DialogResult.Cancel and is the form's CancelButton, so pressing Esc
        /// clicks it.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.pb = new DevExpress.XtraEditors.ProgressBarControl();
            this.lab = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.pb.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(512, 96);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = ResGlobal.ProgressForm_Cancel;
            // 
            // pb
            // 
            this.pb.Location = new System.Drawing.Point(8, 56);
            this.pb.Name = "pb";
            this.pb.Properties.ShowTitle = true;
            this.pb.Size = new System.Drawing.Size(576, 24);
            this.pb.TabIndex = 2;
            // 
            // lab
            // 
            this.lab.Appearance.Options.UseTextOptions = true;
            this.lab.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lab.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lab.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lab.Location = new System.Drawing.Point(8, 24);
            this.lab.Name = "lab";
            this.lab.Size = new System.Drawing.Size(576, 24);
            this.lab.TabIndex = 4;
            // 
            // ProgressAndSingleText
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(594, 125);
            this.Controls.Add(this.lab);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pb);
            this.Name = "ProgressAndSingleText";
            ((System.ComponentModel.ISupportInitialize)(this.pb.Properties)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

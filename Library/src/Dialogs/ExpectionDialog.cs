/*
 * Shows an error message in a fixed-size dialog centered on its parent, with a read-only detail
 * box that a button reveals or hides by changing the form's height. The constructor records the
 * designed height after the layout is built and derives a taller one. The click handler switches
 * between exactly these two heights. Enter presses the detail button, and Escape or OK closes the
 * dialog with a Cancel result.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Library.Dialogs
{
    /// <summary>
    /// 例外 Dialog Form 
    /// </summary>
    internal class ExpectionDialog : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components = null;

        internal DevExpress.XtraEditors.MemoEdit txt;
        private DevExpress.XtraEditors.SimpleButton btnDetail;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        /// <summary>
        /// It sits at y 144, below the 141-pixel client area, so it is out of view until the form
        /// grows.
        /// </summary>
        internal DevExpress.XtraEditors.MemoEdit txtDetail;

        /// <summary>
        /// The form's height with the detail folded away, and with it shown.
        /// </summary>
        private int collapsedHeight;
        private int expandedHeight;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        //-----------------------------------------------------

        /// <summary>
        /// Designer 所產生的程式碼 請勿修改
        /// </summary>
        private void InitializeComponent()
        {
            this.btnDetail = new SimpleButton();
            this.txt = new DevExpress.XtraEditors.MemoEdit();
            this.btnOK = new SimpleButton();
            this.txtDetail = new DevExpress.XtraEditors.MemoEdit();
            this.txt.Properties.BeginInit();
            this.txtDetail.Properties.BeginInit();
            this.SuspendLayout();
            // 
            // btnDetail
            // 
            this.btnDetail.Location = new System.Drawing.Point(8, 112);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new System.Drawing.Size(75, 23);
            this.btnDetail.TabIndex = 1;
            this.btnDetail.Text = ResGlobal.Dialog_Detail;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // txt
            // 
            this.txt.Location = new System.Drawing.Point(8, 8);
            this.txt.Name = "txt";
            this.txt.Properties.ReadOnly = true;
            this.txt.Size = new System.Drawing.Size(438, 96);
            this.txt.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(371, 112);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = ResGlobal.Dialog_Ok;
            // 
            // txtDetail
            // 
            this.txtDetail.Location = new System.Drawing.Point(9, 144);
            this.txtDetail.Name = "txtDetail";
            this.txtDetail.Properties.ReadOnly = true;
            this.txtDetail.Size = new System.Drawing.Size(432, 96);
            this.txtDetail.TabIndex = 3;
            // 
            // ExpectionDialog
            // 
            this.AcceptButton = this.btnDetail;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(454, 141);
            this.Controls.Add(this.txtDetail);
            this.Controls.Add(this.txt);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnDetail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExpectionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.txt.Properties.EndInit();
            this.txtDetail.Properties.EndInit();
            this.ResumeLayout(false);
        }
        //-----------------------------------------------------

        /// <summary>
        /// 建構子
        /// </summary>
        internal ExpectionDialog()
        {
            InitializeComponent();
            // This is read after InitializeComponent, since the client size set there fixes the
            // height.
            collapsedHeight = this.Height;
            // Adding 111 grows the client area from 141 to 252, which is enough to show the detail
            // box that ends at y 240.
            expandedHeight = collapsedHeight + 111;

        }
        //-----------------------------------------------------

        /// <summary>
        /// 詳細按鈕 的 Click 事件
        /// </summary>
        private void btnDetail_Click(object sender, System.EventArgs e)
        {
            // Only an exact match with collapsedHeight counts as collapsed. Any other height
            // collapses on click.
            if (Height == collapsedHeight)
            {
                this.Height = expandedHeight;
                this.txtDetail.Enabled = true;
            }
            else
            {
                this.Height = collapsedHeight;
                this.txtDetail.Enabled = false;
            }
        }
        //-----------------------------------------------------

    }
}

/*
 * Modal multi-line text prompt built from DevExpress controls. MyShowInputBox creates the form,
 * fills in the title, prompt and default text, shows it modally and disposes it. It returns the
 * edited text only when the dialog closes with OK, and an empty string otherwise. OK stays
 * disabled while the memo is empty, and all text is selected whenever the form becomes visible, so
 * typing replaces the default.
 */
using System;
using DevExpress.XtraEditors;
using System.Windows.Forms;

namespace Library.Dialogs
{
    /// <summary>
    /// 多行文本输入框
    /// </summary>
    internal class MemoInputDialog : XtraForm
    {
        private System.ComponentModel.IContainer components;
        private SimpleButton btnCancel;
        private SimpleButton btnOk;
        private LabelControl lab;
        private DevExpress.XtraEditors.MemoEdit txt;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            btnOk = new DevExpress.XtraEditors.SimpleButton();
            lab = new DevExpress.XtraEditors.LabelControl();
            txt = new DevExpress.XtraEditors.MemoEdit();
            ((System.ComponentModel.ISupportInitialize)txt.Properties).BeginInit();
            SuspendLayout();
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(371, 48);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = ResGlobal.Dialog_Cancel;
            // 
            // btnOk
            // 
            btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOk.Enabled = false;
            btnOk.Location = new System.Drawing.Point(371, 15);
            btnOk.Name = "btnOk";
            btnOk.Size = new System.Drawing.Size(75, 23);
            btnOk.TabIndex = 1;
            btnOk.Text = ResGlobal.Dialog_Ok;
            // 
            // lab
            // 
            lab.Appearance.Options.UseTextOptions = true;
            lab.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            lab.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            lab.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            lab.Location = new System.Drawing.Point(8, 8);
            lab.Name = "lab";
            lab.Size = new System.Drawing.Size(344, 72);
            lab.TabIndex = 3;
            // 
            // txt
            // 
            txt.Location = new System.Drawing.Point(8, 88);
            txt.Name = "txt";
            txt.Size = new System.Drawing.Size(438, 176);
            txt.TabIndex = 0;
            txt.TextChanged += txt_TextChanged;
            // 
            // MemoInputDialog
            // 
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(454, 275);
            Controls.Add(txt);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(lab);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MemoInputDialog";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            VisibleChanged += InputBox_VisibleChanged;
            ((System.ComponentModel.ISupportInitialize)txt.Properties).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Private, so every instance comes from MyShowInputBox, which disposes it.
        /// </summary>
        private MemoInputDialog()
        {
            InitializeComponent();
        }

        private void txt_TextChanged(object sender, EventArgs e)
        {
            // Null or empty text disables OK; whitespace-only text still counts as input.
            if (string.IsNullOrEmpty(txt.Text))
            {
                btnOk.Enabled = false;
                return;
            }
            btnOk.Enabled = true;
        }

        private void InputBox_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                txt.SelectAll();
            }
        }

        /// <summary>
        /// 仅供内部使用
        /// </summary>
        public static string MyShowInputBox(string prompt, string title, string defaultResponse)
        {
            using (MemoInputDialog idlg = new MemoInputDialog())
            {
                idlg.Text = title;
                // This assignment raises TextChanged, which enables OK when the default is
                // non-empty; with an empty default, OK stays disabled until the user types.
                idlg.txt.Text = defaultResponse;
                idlg.lab.Text = prompt;
                // Cancel, Escape or closing the window all give a non-OK result and return ""; the
                // text is read before the using block disposes the form.
                return (idlg.ShowDialog() != DialogResult.OK) ? "" : idlg.txt.Text;
            }
        }
    }
}

namespace Library.Dialogs
{
	partial class TextInputDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.txt = new DevExpress.XtraEditors.TextEdit();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.lab = new DevExpress.XtraEditors.LabelControl();
			((System.ComponentModel.ISupportInitialize)(this.txt.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// txt
			// 
			this.txt.EditValue = "";
			this.txt.Location = new System.Drawing.Point(8, 104);
			this.txt.Name = "txt";
			this.txt.Size = new System.Drawing.Size(438, 21);
			this.txt.TabIndex = 0;
			this.txt.TextChanged += new System.EventHandler(this.txt_TextChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(371, 47);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = ResGlobal.Dialog_Cancel;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Enabled = false;
			this.btnOk.Location = new System.Drawing.Point(371, 15);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(75, 23);
			this.btnOk.TabIndex = 1;
			this.btnOk.Text = ResGlobal.Dialog_Ok;
			// 
			// lab
			// 
			this.lab.Appearance.Options.UseTextOptions = true;
			this.lab.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
			this.lab.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
			this.lab.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.lab.Location = new System.Drawing.Point(8, 8);
			this.lab.Name = "lab";
			this.lab.Size = new System.Drawing.Size(344, 72);
			this.lab.TabIndex = 3;
			// 
			// TextInputDialog
			// 
			this.AcceptButton = this.btnOk;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(454, 139);
			this.Controls.Add(this.txt);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.lab);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TextInputDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.VisibleChanged += new System.EventHandler(this.TextInputDialog_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.txt.Properties)).EndInit();
			this.ResumeLayout(false);
		}

		private DevExpress.XtraEditors.TextEdit txt;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private DevExpress.XtraEditors.LabelControl lab;
	}
}

/*
 * Shows a modal prompt with one text box and returns the typed text, or an empty string unless the
 * dialog ends with OK. OK is enabled only while the box holds text, and that text is selected once
 * the form becomes visible, so typing replaces it.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Library.Dialogs
{
	internal partial class TextInputDialog : XtraForm
	{
		private TextInputDialog()
		{
			InitializeComponent();
		}

		private void txt_TextChanged(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(txt.Text))
			{
				btnOk.Enabled = false;
			}
			else
			{
				btnOk.Enabled = true;
			}
		}

		private void TextInputDialog_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				txt.SelectAll();
			}
		}

		public static string MyShowInputBox(string prompt, string title, string defaultResponse)
		{
			using (TextInputDialog dlg = new TextInputDialog())
			{
				dlg.Text = title;
				// Setting the text fires txt_TextChanged, so a non-empty default enables OK before
				// the dialog is shown.
				dlg.txt.Text = defaultResponse;
				dlg.lab.Text = prompt;

				if (dlg.ShowDialog() == DialogResult.OK)
				{
					return dlg.txt.Text;
				}
				return string.Empty;
			}
		}
	}
}

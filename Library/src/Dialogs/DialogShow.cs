using System;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Library.Dialogs
{
    /// <summary>
    /// 请用这个类来显示各类对话框，在这类改变对话框的样式来适合新的皮肤
    /// </summary>
    public static class DialogShow
    {
        /// <summary>
        /// 最简单的错误对话框，会显示这个异常的具体信息
        /// </summary>
        /// <param name="text">文本</param>
        /// <param name="ex">异常</param>
        public static void ShowErrorDialog(string text, Exception ex)
        {
            // With no exception there is no detail to fold away, so the plain error box is shown.
            if (ex == null)
            {
                ShowErrorDialog(ResGlobal.Dialog_ErrorTitle, text);
                return;
            }
            // The detail is the message, a blank line, then the stack trace. An exception that was
            // never thrown has no stack trace, but the line breaks still make the detail
            // non-empty, so the detail dialog opens.
            ShowErrorDialog(ResGlobal.Dialog_ErrorTitle, text, string.Format(CultureInfo.InvariantCulture, "{0}\r\n\r\n{1}", ex.Message, ex.StackTrace));
        }

        /// <summary>
        /// 最简单的错误对话框，仅仅是显示一段文本
        /// </summary>
        /// <param name="text">文本</param>
        public static void ShowErrorDialog(string text)
        {
            // An empty detail sends this call down the plain message box path.
            ShowErrorDialog(ResGlobal.Dialog_ErrorTitle, text, "");
        }

        /// <summary>
        /// 错误对话框，下细节显示折叠的
        /// </summary>
        /// <param name="caption">标题</param>
        /// <param name="text">文本</param>
        public static void ShowErrorDialog(string caption, string text)
        {
            ShowErrorDialog(caption, text, "");
        }

        /// <summary>
        /// 错误对话框，下细节显示折叠的，可以显示一段文本出来
        /// </summary>
        /// <param name="caption">标题</param>
        /// <param name="text">文本</param>
        /// <param name="ex">异常</param>
        public static void ShowErrorDialog(string caption, string text, Exception ex)
        {
            // Same fallback as the one-argument overload: no exception means the plain box with
            // the given caption.
            if (ex == null)
            {
                ShowErrorDialog(caption, text, "");
                return;
            }
            ShowErrorDialog(caption, text, string.Format(CultureInfo.InvariantCulture, "{0}\r\n\r\n{1}", ex.Message, ex.StackTrace));
        }

        /// <summary>
        /// 错误对话框，下细节显示折叠的，可以显示一段文本出来
        /// </summary>
        /// <param name="caption">标题</param>
        /// <param name="text">文本</param>
        /// <param name="textDetail">写到下细节折叠的文本</param>
        public static void ShowErrorDialog(string caption, string text, string textDetail)
        {
            // Null or empty detail gives a standard XtraMessageBox. Only non-empty detail opens
            // ExpectionDialog with its collapsible detail area.
            if (string.IsNullOrEmpty(textDetail))
            {
                XtraMessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The form is disposed as soon as the modal dialog closes. Its result is not used.
            using (ExpectionDialog expdialog = new ExpectionDialog())
            {
                expdialog.Text = caption;
                expdialog.txt.Text = text;
                expdialog.txtDetail.Text = textDetail;
                expdialog.ShowDialog();
            }
        }

        /// <summary>
        /// 最简单的非常成功的消息
        /// </summary>
        /// <param name="caption">标题</param>
        /// <param name="text">文本</param> 
        public static void ShowInfomationDialog(string caption, string text)
        {
            XtraMessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 最简单的非常成功的消息
        /// </summary> 
        /// <param name="text">文本</param> 
        public static void ShowInfomationDialog(string text)
        {
            ShowInfomationDialog(ResGlobal.Dialog_InfomationTitle, text);
        }

        /// <summary>
        /// 确认对话框，显示指定的按钮
        /// </summary>
        /// <param name="caption">标题</param> 
        /// <param name="text">文本</param> 
        /// <param name="buttons">按钮</param> 
        /// <returns></returns> 
        public static DialogResult ShowQuestionDialog(string caption, string text, MessageBoxButtons buttons)
        {
            // The XtraMessageBox result is returned as is, so callers compare against the
            // DialogResult values that match the buttons passed.
            return XtraMessageBox.Show(text, caption, buttons, MessageBoxIcon.Question);
        }

        /// <summary>
        /// 确认对话框，显示Yes和No按钮
        /// </summary>
        /// <param name="caption">标题</param> 
        /// <param name="text">文本</param> 
        /// <returns></returns> 
        public static DialogResult ShowQuestionDialog(string caption, string text)
        {
            // Yes/No by default, so callers test for DialogResult.Yes.
            return ShowQuestionDialog(caption, text, MessageBoxButtons.YesNo);
        }

        /// <summary>
        /// 确认对话框，显示指定的按钮
        /// </summary> 
        /// <param name="text">文本</param> 
        /// <param name="buttons">按钮</param> 
        /// <returns></returns>
        public static DialogResult ShowQuestionDialog(string text, MessageBoxButtons buttons)
        {
            // Uses the shared question title resource for the caption.
            return ShowQuestionDialog(ResGlobal.Dialog_QuestionTitle, text, buttons);
        }

        /// <summary>
        /// 确认对话框，显示Yes和No按钮
        /// </summary>
        /// <param name="text">文本</param> 
        /// <returns></returns> 
        public static DialogResult ShowQuestionDialog(string text)
        {
            return ShowQuestionDialog(ResGlobal.Dialog_QuestionTitle, text);
        }

        /// <summary>
        /// 输入对话框
        /// </summary>
        /// <param name="prompt">提示</param>
        /// <param name="title">标题</param>
        /// <param name="defaultResponse">文本框默认值</param> 
        /// <returns>可能返回""，不太确定的情况下用这个至少比空指针异常要好</returns> 
        public static string ShowTextInputBox(string prompt, string title, string defaultResponse)
        {
            // Single-line input. For multi-line text use ShowMemoInputBox.
            return TextInputDialog.MyShowInputBox(prompt, title, defaultResponse);
        }

        /// <summary>
        /// 输入对话框
        /// </summary>
        /// <param name="prompt">提示</param>
        /// <param name="title">标题</param>
        /// <returns>可能返回""，不太确定的情况下用这个至少比空指针异常要好</returns>
        public static string ShowTextInputBox(string prompt, string title)
        {
            return TextInputDialog.MyShowInputBox(prompt, title, "");
        }

        /// <summary>
        /// 输入对话框
        /// </summary>
        /// <param name="prompt">提示</param> 
        /// <returns>可能返回""，不太确定的情况下用这个至少比空指针异常要好</returns> 
        public static string ShowTextInputBox(string prompt)
        {
            return TextInputDialog.MyShowInputBox(prompt, ResGlobal.Dialog_InputBoxTitle, "");
        }

        /// <summary>
        /// 输入对话框
        /// </summary>
        /// <param name="prompt">提示</param>
        /// <param name="title">标题</param>
        /// <param name="defaultResponse">文本框默认值</param> 
        /// <returns>可能返回""，不太确定的情况下用这个至少比空指针异常要好</returns> 
        public static string ShowMemoInputBox(string prompt, string title, string defaultResponse)
        {
            // OK is disabled while the memo is empty, so "" from this method means the user did
            // not accept the dialog.
            return MemoInputDialog.MyShowInputBox(prompt, title, defaultResponse);
        }

        /// <summary>
        /// 输入对话框
        /// </summary>
        /// <param name="prompt">提示</param>
        /// <param name="title">标题</param>
        /// <returns>可能返回""，不太确定的情况下用这个至少比空指针异常要好</returns>
        public static string ShowMemoInputBox(string prompt, string title)
        {
            return MemoInputDialog.MyShowInputBox(prompt, title, "");
        }

        /// <summary>
        /// 输入对话框
        /// </summary>
        /// <param name="prompt">提示</param> 
        /// <returns>可能返回""，不太确定的情况下用这个至少比空指针异常要好</returns> 
        public static string ShowMemoInputBox(string prompt)
        {
            // Uses the shared input-box title resource for the caption.
            return MemoInputDialog.MyShowInputBox(prompt, ResGlobal.Dialog_InputBoxTitle, "");
        }
    }
}

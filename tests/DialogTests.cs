/*
 * Drives DialogShow's dialogs and ControlMoveAndDraw's mouse handling on live forms. Each test
 * hands Ui.Run a call that opens a modal dialog, followed by step lambdas. A step returns false
 * while the form or state it waits for has not appeared yet, and true once it has checked and
 * acted. Later steps read locals such as dialog or memo that earlier steps stored. The dialog's
 * return value is asserted after Ui.Run returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Library.Dialogs;
using Library.Utils;
using Xunit;

namespace Zalroza.Tests
{
    /// <summary>
    /// Sharing the "Windows" xUnit collection with ProgressTests keeps these UI tests from running
    /// in parallel with each other.
    /// </summary>
    [Collection("Windows")]
    public class DialogTests
    {
        [Fact]
        public void ShowErrorDialog_WithException_FoldsItsDetail()
        {
            // The exception is thrown and caught so it carries a stack trace. The detail box must
            // show that trace, which is why this method's name is checked for there.
            Exception ex;
            try
            {
                throw new InvalidOperationException("inner reason");
            }
            catch (InvalidOperationException caught)
            {
                ex = caught;
            }
            // collapsed keeps the folded height, and the later steps compare the current height
            // with it to tell whether the detail is shown.
            int collapsed = 0;
            Form dialog = null;
            Ui.Run(() => DialogShow.ShowErrorDialog("it failed", ex),
                () =>
                {
                    dialog = Ui.Find("ExpectionDialog");
                    if (dialog == null) return false;
                    Assert.Equal("錯誤", dialog.Text);
                    Assert.Equal("it failed", Ui.Child<TextBox>(dialog, "txt").Text);
                    // The detail text is expected to start with the exception message followed by
                    // a blank line.
                    Assert.StartsWith("inner reason\r\n\r\n", Ui.Child<TextBox>(dialog, "txtDetail").Text);
                    Assert.Contains("ShowErrorDialog_WithException_FoldsItsDetail", Ui.Child<TextBox>(dialog, "txtDetail").Text);
                    collapsed = dialog.Height;
                    // After Ui.Enter on the message box, the next step waits for the height to
                    // change, so pressing Enter there is expected to unfold the detail.
                    Ui.Enter(Ui.Child<TextBox>(dialog, "txt"));
                    return true;
                },
                () =>
                {
                    if (dialog.Height == collapsed) return false;
                    // Unfolding is expected to add exactly 111 pixels and to enable the detail
                    // box.
                    Assert.Equal(collapsed + 111, dialog.Height);
                    Assert.True(Ui.Child<TextBox>(dialog, "txtDetail").Enabled);
                    // btnDetail folds it back, and the next step waits for the original height and
                    // a disabled detail box.
                    Ui.Click(dialog, "btnDetail");
                    return true;
                },
                () =>
                {
                    if (dialog.Height != collapsed) return false;
                    Assert.False(Ui.Child<TextBox>(dialog, "txtDetail").Enabled);
                    Ui.Click(dialog, "btnOK");
                    return true;
                });
        }

        [Fact]
        public void MessageBoxes_ShowCaptionAndReturnPressedButton()
        {
            // The question variants are expected to return the DialogResult of the button named in
            // the step. The two-string overload is expected to take "Mine" as its caption in place
            // of the default one, and the MessageBoxButtons overload to offer Cancel.
            Ui.Run(() => DialogShow.ShowErrorDialog("plain"), () => Ui.Answer("錯誤", "OK"));
            Ui.Run(() => DialogShow.ShowInfomationDialog("saved"), () => Ui.Answer("提示", "OK"));
            Assert.Equal(DialogResult.Yes, Ui.Run(() => DialogShow.ShowQuestionDialog("sure?"), () => Ui.Answer("詢問", "Yes")));
            Assert.Equal(DialogResult.No, Ui.Run(() => DialogShow.ShowQuestionDialog("Mine", "sure?"), () => Ui.Answer("Mine", "No")));
            Assert.Equal(DialogResult.Cancel, Ui.Run(() => DialogShow.ShowQuestionDialog("sure?", MessageBoxButtons.OKCancel), () => Ui.Answer("詢問", "Cancel")));
        }

        /// <summary>
        /// Builds a step that waits for a dialog of the given type name. It checks the prompt label
        /// and that the default text is preselected. It also checks that btnOk is enabled only when
        /// that default is non-empty, then passes the form and its text box to act.
        /// </summary>
        private static Func<bool> Input(string typeName, string prompt, string selected, Action<Form, TextBox> act)
        {
            return () =>
            {
                var dialog = Ui.Find(typeName);
                if (dialog == null) return false;
                var txt = Ui.Child<TextBox>(dialog, "txt");
                Assert.Equal(prompt, Ui.Child<Label>(dialog, "lab").Text);
                Assert.Equal(selected, txt.SelectedText);
                Assert.Equal(selected.Length > 0, Ui.Child<Button>(dialog, "btnOk").Enabled);
                act(dialog, txt);
                return true;
            };
        }

        [Fact]
        public void ShowTextInputBox_ReturnsTextOnOkOnly()
        {
            Form dialog = null;
            // Emptying the text and clicking OK must not close the dialog: the second step expects
            // it still visible with btnOk disabled, then types "typed" and confirms.
            Assert.Equal("typed", Ui.Run(() => DialogShow.ShowTextInputBox("Name?", "Ask", "default"),
                Input("TextInputDialog", "Name?", "default", (d, txt) => { dialog = d; txt.Text = ""; Ui.Click(d, "btnOk"); }),
                () =>
                {
                    Assert.True(dialog.Visible);
                    Assert.False(Ui.Child<Button>(dialog, "btnOk").Enabled);
                    Ui.Child<TextBox>(dialog, "txt").Text = "typed";
                    Ui.Click(dialog, "btnOk");
                    return true;
                }));
            // Cancel, closing the form and Escape must each return an empty string, even though
            // "x" was typed.
            Assert.Equal("", Ui.Run(() => DialogShow.ShowTextInputBox("Name?"),
                Input("TextInputDialog", "Name?", "", (d, txt) => { txt.Text = "x"; Ui.Click(d, "btnCancel"); })));
            Assert.Equal("", Ui.Run(() => DialogShow.ShowTextInputBox("Name?", "Ask"),
                Input("TextInputDialog", "Name?", "", (d, txt) => { txt.Text = "x"; Ui.Close(d); })));
            Assert.Equal("", Ui.Run(() => DialogShow.ShowTextInputBox("Name?", "Ask"),
                Input("TextInputDialog", "Name?", "", (d, txt) => { txt.Text = "x"; Ui.Escape(d); })));
        }

        [Fact]
        public void ShowMemoInputBox_ReturnsTextOnOkOnly()
        {
            // memo keeps the text box so the second step can watch its lines.
            TextBox memo = null;
            // After Ui.Enter in the memo, the next step waits for a second line, so Enter is
            // expected to add a line there rather than confirm. Split accepts either line ending,
            // so the check holds whichever one the box uses.
            Assert.Equal(new[] { "line one", "line two" }, Ui.Run(() => DialogShow.ShowMemoInputBox("Notes?"),
                Input("MemoInputDialog", "Notes?", "", (d, txt) => { memo = txt; txt.AppendText("line one"); Ui.Enter(txt); }),
                () =>
                {
                    if (memo.Lines.Length < 2) return false;
                    memo.AppendText("line two");
                    Ui.Click(memo.FindForm(), "btnOk");
                    return true;
                }).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None));
            // The default "old" is expected to be preselected, and the multi-line text is returned
            // with its CRLF kept.
            Assert.Equal("one\r\ntwo", Ui.Run(() => DialogShow.ShowMemoInputBox("Notes?", "Ask", "old"),
                Input("MemoInputDialog", "Notes?", "old", (d, txt) => { txt.Text = "one\r\ntwo"; Ui.Click(d, "btnOk"); })));
            Assert.Equal("", Ui.Run(() => DialogShow.ShowMemoInputBox("Notes?"),
                Input("MemoInputDialog", "Notes?", "", (d, txt) => { txt.Text = "x"; Ui.Click(d, "btnCancel"); })));
        }

        /// <summary>
        /// Panel that raises its protected mouse events directly in client coordinates, so a hover
        /// or drag reaches whatever handles them without a real mouse.
        /// </summary>
        private class Probe : Panel
        {
            /// <summary>
            /// Hovers at (x0, y0), presses the left button there and drags to (x1, y1).
            /// </summary>
            public Cursor Drag(int x0, int y0, int x1, int y1)
            {
                OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, x0, y0, 0));
                // The cursor is read after the hover and before the press, since that is where the
                // edge under the pointer is expected to decide it.
                var cursor = Cursor;
                OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x0, y0, 0));
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x1, y1, 0));
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x1, y1, 0));
                return cursor;
            }

            public void MouseOut()
            {
                // Raises MouseLeave, after which the cursor is expected back at Arrow.
                OnMouseLeave(EventArgs.Empty);
            }
        }

        [Fact]
        public void ControlMoveAndDraw_MovesAndResizesFromEdges()
        {
            Form form = null;
            Probe probe = null, fixedProbe = null;
            Ui.Run(() =>
            {
                probe = new Probe { Location = new Point(50, 50), Size = new Size(100, 100) };
                fixedProbe = new Probe { Location = new Point(200, 10), Size = new Size(100, 100) };
                form = new Form { ClientSize = new Size(400, 300) };
                form.Controls.Add(probe);
                form.Controls.Add(fixedProbe);
                // The second argument is true for probe and false for fixedProbe, and the same
                // drag moves only probe.
                ControlMoveAndDraw.BindControl(probe, true);
                ControlMoveAndDraw.BindControl(fixedProbe, false);
                form.ShowDialog();
            }, () =>
            {
                // A press at (50,50), the middle of the 100x100 panel, moves it: dragging by
                // (10,5) shifts Location from (50,50) to (60,55) with the size unchanged.
                Assert.Equal(Cursors.SizeAll, probe.Drag(50, 50, 60, 55));
                Assert.Equal(new Rectangle(60, 55, 100, 100), probe.Bounds);
                Assert.Equal(Cursors.Arrow, fixedProbe.Drag(50, 50, 60, 55));
                Assert.Equal(new Rectangle(200, 10, 100, 100), fixedProbe.Bounds);

                // Near the right edge, x=97, a drag of 10 widens the panel from 100 to 110. Near
                // the left edge, x=3, a drag of -10 moves X from 60 to 50 and widens it to 120, so
                // the right edge stays at 170.
                Assert.Equal(Cursors.SizeWE, probe.Drag(97, 50, 107, 50));
                Assert.Equal(new Rectangle(60, 55, 110, 100), probe.Bounds);
                Assert.Equal(Cursors.SizeWE, probe.Drag(3, 50, -7, 50));
                Assert.Equal(new Rectangle(50, 55, 120, 100), probe.Bounds);
                // Near the bottom, y=97 of 100, the height grows by 5 to 105. The point (117,102)
                // is the bottom-right corner of the 120x105 panel, and dragging it by (10,10)
                // grows both sides to 130x115.
                Assert.Equal(Cursors.SizeNS, probe.Drag(50, 97, 50, 102));
                Assert.Equal(new Rectangle(50, 55, 120, 105), probe.Bounds);
                Assert.Equal(Cursors.SizeNWSE, probe.Drag(117, 102, 127, 112));
                Assert.Equal(new Rectangle(50, 55, 130, 115), probe.Bounds);
                // Dragging the top-left corner by (-5,-10) moves Location from (50,55) to (45,45)
                // and grows the size to 135x125. The bottom-right corner stays at (180,170).
                Assert.Equal(Cursors.SizeNWSE, probe.Drag(3, 3, -2, -7));
                Assert.Equal(new Rectangle(45, 45, 135, 125), probe.Bounds);
                probe.MouseOut();
                Assert.Equal(Cursors.Arrow, probe.Cursor);
                Ui.Close(form);
                return true;
            });
        }
    }
}

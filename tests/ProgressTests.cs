/*
 * Runs work through each ProgressFormBase start method and checks the form shown while the handler
 * reports progress. A ManualResetEventSlim keeps the handler working until a UI step has checked
 * the form, so the reported state is seen before the work ends. The 20-second wait bounds a run
 * whose step never fires. Cases cover auto-close, a form left open after the work, and a user
 * close answered Yes or No when CanCancel is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Library.ProgressForms;
using Xunit;

namespace Zalroza.Tests
{
    /// <summary>
    /// Sharing the "Windows" collection keeps these tests from running in parallel with
    /// DialogTests.
    /// </summary>
    [Collection("Windows")]
    public class ProgressTests
    {
        /// <summary>
        /// Keys are the form names the steps look for, so one theory checks all six start methods.
        /// </summary>
        private static readonly Dictionary<string, Func<WorkStartInfo, RunWorkerCompletedEventArgs>> Starts =
            new Dictionary<string, Func<WorkStartInfo, RunWorkerCompletedEventArgs>>
            {
                { "SingleProgress", ProgressFormBase.MyStartSingleProgress },
                { "SingleText", ProgressFormBase.MyStartSingleText },
                { "ProgressAndSingleText", ProgressFormBase.MyStartProgressAndSingleText },
                { "MultiText", ProgressFormBase.MyStartMultiText },
                { "ProgressAndMultiText", ProgressFormBase.MyStartProgressAndMultiText },
                { "MarqueeProgress", ProgressFormBase.MyStartMarqueeProgress },
            };

        [Theory]
        [InlineData("SingleProgress")]
        [InlineData("SingleText")]
        [InlineData("ProgressAndSingleText")]
        [InlineData("MultiText")]
        [InlineData("ProgressAndMultiText")]
        [InlineData("MarqueeProgress")]
        public void MyStart_RunsWorkShowsReportsAndCloses(string formName)
        {
            var gate = new ManualResetEventSlim();
            int uiThread = 0, workThread = 0;
            var info = new WorkStartInfo
            {
                FormTitle = "Copy",
                Argument = "arg",
                AutoClose = true,
                Handler = args =>
                {
                    workThread = Thread.CurrentThread.ManagedThreadId;
                    // The last report, step 2 of 4, is expected to set the title to "Copy 2/4" and
                    // a blocks bar to 50.
                    args.Report(new WorkState(4, 1, "first line"));
                    args.Report(new WorkState(4, 2, "second line"));
                    gate.Wait(20000);
                    args.Result = "done:" + args.Argument;
                }
            };
            // uiThread records the thread that starts the form, so the handler's thread can be
            // compared with it afterwards.
            var result = Ui.Run(() => { uiThread = Thread.CurrentThread.ManagedThreadId; return Starts[formName](info); }, () =>
            {
                var form = Ui.Find(formName);
                if (form == null || form.Text != "Copy 2/4") return false;
                // With CanCancel unset, the cancel button is expected to be hidden.
                Assert.False(Ui.Child<Button>(form, "btnCancel").Visible);
                var lab = Ui.Child<Label>(form, "lab");
                if (lab != null) Assert.Equal("second line", lab.Text);
                var pb = Ui.Child<ProgressBar>(form, "pb");
                if (pb != null) Assert.Equal(formName == "MarqueeProgress" ? ProgressBarStyle.Marquee : ProgressBarStyle.Blocks, pb.Style);
                if (pb != null && formName != "MarqueeProgress") Assert.Equal(50, pb.Value);
                var txt = Ui.Child<TextBox>(form, "txt");
                // Each reported text is expected on its own line ending in a line break, which
                // leaves the last, empty line.
                if (txt != null) Assert.Equal(new[] { "first line", "second line", "" }, txt.Lines);
                // The controls present are expected to follow the form name: a label or text box
                // for "Text" forms, a bar for "Progress" forms.
                Assert.Equal(formName.Contains("Text"), lab != null || txt != null);
                Assert.Equal(formName.Contains("Progress"), pb != null);
                // Releasing the gate lets the handler set its result, and with AutoClose set the
                // form is expected to close by itself.
                gate.Set();
                return true;
            });
            // The handler is expected to run on a different thread from the one that showed the
            // form.
            Assert.NotEqual(uiThread, workThread);
            Assert.False(result.Cancelled);
            Assert.Equal("done:arg", result.Result);
        }

        [Fact]
        public void WithoutAutoClose_ShowsFinishAndStaysOpen_IconBlinksMeanwhile()
        {
            var gate = new ManualResetEventSlim();
            Form form = null;
            Icon first = null;
            var info = new WorkStartInfo
            {
                FormTitle = "Scan",
                Handler = args =>
                {
                    args.Report(new WorkState(2, 1, "half"));
                    gate.Wait(20000);
                    args.Result = 42;
                }
            };
            var result = Ui.Run(() => ProgressFormBase.MyStartSingleText(info),
                () =>
                {
                    form = Ui.Find("SingleText");
                    if (form == null || form.Text != "Scan 1/2") return false;
                    // The current icon is kept, and it is expected to be 16x16.
                    first = form.Icon;
                    Assert.Equal(new Size(16, 16), first.Size);
                    return true;
                },
                () =>
                {
                    // The step waits until the icon object changes while the work is still held,
                    // which shows that it changes during the work.
                    if (ReferenceEquals(form.Icon, first)) return false;
                    gate.Set();
                    return true;
                },
                () =>
                {
                    // Without AutoClose, the title is expected to switch to a fixed prefix in
                    // place of "Scan" while keeping "1/2". The form must still be visible 300 ms
                    // later, so the test closes it itself.
                    if (form.Text != "作業完成 1/2") return false;
                    Thread.Sleep(300);
                    Assert.True(form.Visible);
                    Ui.Close(form);
                    return true;
                });
            Assert.Equal(42, result.Result);
        }

        [Fact]
        public void UserClose_AnsweredYes_CancelsTheWork()
        {
            bool sawCancel = false;
            var info = new WorkStartInfo
            {
                FormTitle = "Long",
                CanCancel = true,
                AutoClose = true,
                Handler = args =>
                {
                    var deadline = DateTime.Now.AddSeconds(20);
                    // The handler keeps reporting until CancellationPending is set, giving up
                    // after 20 seconds.
                    while (!args.CancellationPending && DateTime.Now < deadline)
                    {
                        args.Report(new WorkState(10, 1, "running"));
                        Thread.Sleep(20);
                    }
                    sawCancel = args.CancellationPending;
                }
            };
            var result = Ui.Run(() => ProgressFormBase.MyStartProgressAndSingleText(info),
                () =>
                {
                    var form = Ui.Find("ProgressAndSingleText");
                    if (form == null || form.Text != "Long 1/10") return false;
                    Assert.True(Ui.Child<Button>(form, "btnCancel").Visible);
                    // With CanCancel the cancel button is visible. Closing the form is expected to
                    // raise a question, and answering Yes must set CancellationPending and a
                    // cancelled result.
                    Ui.Close(form);
                    return true;
                },
                () => Ui.Answer("詢問", "Yes"));
            Assert.True(result.Cancelled);
            Assert.True(sawCancel);
        }

        [Fact]
        public void UserClose_AnsweredNo_LetsTheWorkFinish()
        {
            var gate = new ManualResetEventSlim();
            Form form = null;
            var info = new WorkStartInfo
            {
                FormTitle = "Keep",
                CanCancel = true,
                AutoClose = true,
                Handler = args =>
                {
                    args.Report(new WorkState(2, 1));
                    gate.Wait(20000);
                    // The result records whether cancellation was requested, so answering No must
                    // leave it at "finished".
                    args.Result = args.CancellationPending ? "cancelled" : "finished";
                }
            };
            var result = Ui.Run(() => ProgressFormBase.MyStartSingleProgress(info),
                () =>
                {
                    form = Ui.Find("SingleProgress");
                    if (form == null || form.Text != "Keep 1/2") return false;
                    Ui.Close(form);
                    return true;
                },
                () => Ui.Answer("詢問", "No"),
                () =>
                {
                    // After No, the step waits for the message box to go, checks that the form
                    // stayed open, then lets the work end.
                    if (Ui.Find("MessageBoxForm") != null) return false;
                    Assert.True(form.Visible);
                    gate.Set();
                    return true;
                });
            Assert.False(result.Cancelled);
            Assert.Equal("finished", result.Result);
        }
    }
}

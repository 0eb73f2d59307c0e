using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Zalroza.Tests
{
    /// <summary>
    /// Drives real windows: the call that opens them runs on the one UI thread of the tests (Mono
    /// posts every Windows Forms callback to the first thread that made a control) while a Windows
    /// Forms timer runs the steps in turn, each until it returns true.
    /// </summary>
    internal static class Ui
    {
        private static readonly Control Invoker = StartUiThread();

        private static Control StartUiThread()
        {
            Control invoker = null;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                invoker = new Control();
                invoker.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true, Name = "UI" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return invoker;
        }

        public static T Run<T>(Func<T> show, params Func<bool>[] steps)
        {
            var result = default(T);
            Exception error = null;
            var queue = new Queue<Func<bool>>(steps);
            var done = new ManualResetEventSlim();
            Invoker.BeginInvoke((Action)(() =>
            {
                var deadline = DateTime.Now.AddSeconds(30);
                using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
                {
                    timer.Tick += (s, e) =>
                    {
                        try
                        {
                            while (queue.Count > 0 && queue.Peek()())
                            {
                                queue.Dequeue();
                            }
                            if (DateTime.Now > deadline)
                            {
                                throw new TimeoutException(queue.Count > 0
                                    ? "step " + (steps.Length - queue.Count + 1) + " never passed"
                                    : "the window stayed open after the last step");
                            }
                        }
                        catch (Exception ex)
                        {
                            error = error ?? ex;
                            queue.Clear();
                            foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
                            {
                                form.Dispose();
                            }
                        }
                    };
                    timer.Start();
                    try
                    {
                        result = show();
                    }
                    catch (Exception ex)
                    {
                        error = error ?? ex;
                    }
                }
                done.Set();
            }));
            if (!done.Wait(60000))
            {
                throw new TimeoutException("the window never closed");
            }
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
            if (queue.Count > 0)
            {
                throw new InvalidOperationException("the window closed before step " + (steps.Length - queue.Count + 1));
            }
            return result;
        }

        public static void Run(Action show, params Func<bool>[] steps)
        {
            Run(() => { show(); return 0; }, steps);
        }

        public static Form Find(string typeName)
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName && f.Visible);
        }

        /// <summary>
        /// The control of that name, or null when the window has none.
        /// </summary>
        public static T Child<T>(Control parent, string name) where T : Control
        {
            return parent.Controls.Find(name, true).OfType<T>().SingleOrDefault();
        }

        /// <summary>
        /// Presses a button after the current step returns, so a window it opens does not block
        /// the steps.
        /// </summary>
        public static void Click(Control parent, string name)
        {
            var button = Child<Button>(parent, name);
            button.BeginInvoke((Action)button.PerformClick);
        }

        /// <summary>
        /// Closes a window as its close box does, after the current step returns.
        /// </summary>
        public static void Close(Form form)
        {
            form.BeginInvoke((Action)form.Close);
        }

        /// <summary>
        /// Presses Esc in a window, as its dialog key handling sees it.
        /// </summary>
        public static void Escape(Form form)
        {
            var processDialogKey = typeof(Form).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance);
            form.BeginInvoke((Action)(() => processDialogKey.Invoke(form, new object[] { Keys.Escape })));
        }

        /// <summary>
        /// Presses Enter in a control after the current step returns, as the message loop hands on
        /// a key: the window's dialog keys first, then the control's own key down and character.
        /// </summary>
        public static void Enter(Control control)
        {
            var wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            control.BeginInvoke((Action)(() =>
            {
                var keyDown = Message.Create(control.Handle, 0x100, (IntPtr)Keys.Enter, IntPtr.Zero);
                if (control.PreProcessControlMessage(ref keyDown) != PreProcessControlState.MessageProcessed)
                {
                    wndProc.Invoke(control, new object[] { keyDown });
                    wndProc.Invoke(control, new object[] { Message.Create(control.Handle, 0x102, (IntPtr)'\r', IntPtr.Zero) });
                }
            }));
        }

        /// <summary>
        /// Presses the button of the open message box with that caption; false while none is
        /// open.
        /// </summary>
        public static bool Answer(string caption, string button)
        {
            var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Text == caption);
            if (box == null)
            {
                return false;
            }
            var pressed = box.Controls.OfType<Button>().Single(b => b.Text == button);
            box.BeginInvoke((Action)pressed.PerformClick);
            return true;
        }
    }
}

// Stand-in for DevExpress.XtraEditors (no registry serves DevExpress): the editors, buttons,
// labels, progress bars, form and message box that the library uses, built on Windows Forms so
// that its dialogs and progress windows really open and behave.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    public class SimpleButton : Button
    {
    }

    public static class XtraMessageBox
    {
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }
    }

    /// <summary>
    /// Settings of a control; BeginInit and EndInit bracket the designer's changes.
    /// </summary>
    public class ControlProperties : ISupportInitialize
    {
        private readonly Control _Owner;

        internal ControlProperties(Control owner)
        {
            _Owner = owner;
        }

        public void BeginInit()
        {
            _Owner.SuspendLayout();
        }

        public void EndInit()
        {
            _Owner.ResumeLayout();
        }
    }

    /// <summary>
    /// Settings of an editor, applied to its box.
    /// </summary>
    public class EditProperties : ControlProperties
    {
        private readonly TextBoxBase _Box;

        internal EditProperties(TextBoxBase box)
            : base(box)
        {
            _Box = box;
        }

        public bool ReadOnly
        {
            get { return _Box.ReadOnly; }
            set { _Box.ReadOnly = value; }
        }
    }

    public class TextEdit : TextBox
    {
        public TextEdit()
        {
            Properties = new EditProperties(this);
        }

        public EditProperties Properties { get; private set; }

        public object EditValue
        {
            get { return Text; }
            set { Text = Convert.ToString(value); }
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = ScrollBars.Vertical;
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            AcceptsReturn = !ReadOnly;
            base.OnReadOnlyChanged(e);
        }
    }

    public enum LabelAutoSizeMode
    {
        None,
        Horizontal
    }

    /// <summary>
    /// A label whose Appearance text options, once UseTextOptions is set, give its alignment and
    /// wrapping; Horizontal sizes it to its text.
    /// </summary>
    public class LabelControl : Label
    {
        private LabelAutoSizeMode _AutoSizeMode;

        public LabelControl()
        {
            Appearance = new AppearanceObject();
            Appearance.Changed += (s, e) => Invalidate();
        }

        public AppearanceObject Appearance { get; private set; }

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _AutoSizeMode; }
            set
            {
                _AutoSizeMode = value;
                AutoSize = value == LabelAutoSizeMode.Horizontal;
            }
        }

        private TextFormatFlags TextFlags
        {
            get
            {
                var flags = TextFormatFlags.WordBreak;
                if (!Appearance.Options.UseTextOptions)
                {
                    return flags;
                }
                var options = Appearance.TextOptions;
                if (options.HAlignment == HorzAlignment.Center)
                {
                    flags |= TextFormatFlags.HorizontalCenter;
                }
                if (options.VAlignment == VertAlignment.Center)
                {
                    flags |= TextFormatFlags.VerticalCenter;
                }
                if (options.WordWrap == WordWrap.NoWrap)
                {
                    flags = (flags & ~TextFormatFlags.WordBreak) | TextFormatFlags.SingleLine;
                }
                return flags;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFlags);
        }
    }

    public class ProgressBarProperties : ControlProperties
    {
        internal ProgressBarProperties(ProgressBar bar)
            : base(bar)
        {
        }

        /// <summary>
        /// Kept only: the Windows Forms bar draws no title.
        /// </summary>
        public bool ShowTitle { get; set; }
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties = new ProgressBarProperties(this);
        }

        public ProgressBarProperties Properties { get; private set; }

        /// <summary>
        /// Kept within the bar's range: a position past the maximum shows a full bar.
        /// </summary>
        public int Position
        {
            get { return Value; }
            set { Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }

    /// <summary>
    /// A bar that keeps running, for work of unknown length.
    /// </summary>
    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
            MarqueeAnimationSpeed = 50;
        }
    }
}

// Stand-in for DevExpress.Utils (no registry serves DevExpress): the text alignment and
// wrapping options that the library's labels set, applied by LabelControl.
using System;

namespace DevExpress.Utils
{
    /// <summary>
    /// Only Default and Center exist in this stub. DevExpress's HorzAlignment also has Near and
    /// Far.
    /// </summary>
    public enum HorzAlignment
    {
        Default,
        Center
    }

    /// <summary>
    /// This stub has no Bottom, which DevExpress's VertAlignment defines.
    /// </summary>
    public enum VertAlignment
    {
        Default,
        Top,
        Center
    }

    /// <summary>
    /// This stub has no Wrap, which DevExpress's WordWrap defines.
    /// </summary>
    public enum WordWrap
    {
        Default,
        NoWrap
    }

    /// <summary>
    /// Appearance of a control: only its text options; a change raises Changed.
    /// </summary>
    public class AppearanceObject
    {
        public AppearanceObject()
        {
            Options = new AppearanceOptions(this);
            TextOptions = new TextOptions(this);
        }

        public AppearanceOptions Options { get; private set; }

        public TextOptions TextOptions { get; private set; }

        public event EventHandler Changed;

        internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class AppearanceOptions
    {
        private readonly AppearanceObject _Owner;
        private bool _UseTextOptions;

        internal AppearanceOptions(AppearanceObject owner)
        {
            _Owner = owner;
        }

        public bool UseTextOptions
        {
            get { return _UseTextOptions; }
            set { _UseTextOptions = value; _Owner.OnChanged(); }
        }
    }

    public class TextOptions
    {
        private readonly AppearanceObject _Owner;
        private HorzAlignment _HAlignment;
        private VertAlignment _VAlignment;
        private WordWrap _WordWrap;

        internal TextOptions(AppearanceObject owner)
        {
            _Owner = owner;
        }

        public HorzAlignment HAlignment
        {
            get { return _HAlignment; }
            set { _HAlignment = value; _Owner.OnChanged(); }
        }

        public VertAlignment VAlignment
        {
            get { return _VAlignment; }
            set { _VAlignment = value; _Owner.OnChanged(); }
        }

        public WordWrap WordWrap
        {
            get { return _WordWrap; }
            set { _WordWrap = value; _Owner.OnChanged(); }
        }
    }
}

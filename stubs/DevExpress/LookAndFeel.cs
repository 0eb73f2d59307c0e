// Stand-in for DevExpress.LookAndFeel and DevExpress.UserSkins (no registry serves DevExpress).
// Skins are drawing only, which the stand-in controls leave to Windows Forms: the settings are
// kept, one set per thread, as SystemExtend.CreateThread expects when it copies them.
using System;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Skin
    }

    public class UserLookAndFeel
    {
        [ThreadStatic]
        private static UserLookAndFeel _Default;

        public static UserLookAndFeel Default
        {
            get { return _Default ?? (_Default = new UserLookAndFeel()); }
        }

        public bool UseWindowsXPTheme { get; set; }

        public bool UseDefaultLookAndFeel { get; set; } = true;

        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;

        public string SkinName { get; set; } = "";
    }
}

namespace DevExpress.UserSkins
{
    public static class OfficeSkins
    {
        /// <summary>
        /// The stand-in draws no skins, so there is nothing to register.
        /// </summary>
        public static void Register()
        {
        }
    }
}

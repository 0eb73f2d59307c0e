/*
 * Constant names, ports and URL formats for two TCP endpoints: a default one and one suffixed
 * ForMobil, which differ only in channel name and port.
 */
namespace Zalroza.CBInterface
{
    public static class CBNameDefinition
    {
        public const string StrPortName = "port";
        public const string StrChannelName = "name";
        public const string StrServerObjectFormat = "cad.rem";
        public const string StrServerChannelName = "CBrowserServer";
        public const int ServerPort = 12324;
        /// <summary>
        /// {0} takes the host, but the port is written into the string, so changing ServerPort also
        /// requires changing this string.
        /// </summary>
        public const string StrClientObjectFormat = "tcp://{0}:12324/cad.rem";
        public const string StrPortNameForMobil = "port";
        public const string StrChannelNameForMobil = "name";
        public const string StrServerObjectFormatForMobil = "cad.rem";
        public const string StrServerChannelNameForMobil = "CBrowserServerForMobil";
        public const int ServerPortForMobil = 12328;
        /// <summary>
        /// Same as above: this string must follow ServerPortForMobil.
        /// </summary>
        public const string StrClientObjectFormatForMobil = "tcp://{0}:12328/cad.rem";
    }
}

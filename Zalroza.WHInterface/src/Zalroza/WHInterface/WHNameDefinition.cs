namespace Zalroza.WHInterface
{
    /// <summary>
    /// 定义网货接口Remoting通道命名属性
    /// </summary>
    public static class WHNameDefinition
    {
        /// <summary>
        /// 端口特性名
        /// </summary>
        public const string StrPortName = "port";
        /// <summary>
        /// 通道特性名
        /// </summary>
        public const string StrChannelName = "name";
        /// <summary>
        /// 创建具体服务端对象字符串格式
        /// </summary>
        public const string StrServerObjectFormat = "cad.rem";
        /// <summary>
        /// 服务端通道名称
        /// </summary>
        public const string StrServerChannelName = "WHrowserServer";
        /// <summary>
        /// 服务端端口
        /// </summary>
        public const int ServerPort = 13235;
        /// <summary>
        /// 客户端连接字符串格式
        /// </summary>
        public const string StrClientObjectFormat = "tcp://{0}:13235/cad.rem";

        /// <summary>
        /// 端口特性名 手机
        /// </summary>
        public const string StrPortNameForMobil = "port";
        /// <summary>
        /// 通道特性名 手机
        /// </summary>
        public const string StrChannelNameForMobil = "name";
        /// <summary>
        /// 创建具体服务端对象字符串格式 手机
        /// </summary>
        public const string StrServerObjectFormatForMobil = "cad.rem";
        /// <summary>
        /// 服务端通道名称 手机
        /// </summary>
        public const string StrServerChannelNameForMobil = "WHrowserServerForMobil";
        /// <summary>
        /// 服务端端口 手机
        /// </summary>
        public const int ServerPortForMobil = 13239;
        /// <summary>
        /// 客户端连接字符串格式 手机
        /// </summary>
        public const string StrClientObjectFormatForMobil = "tcp://{0}:13239/cad.rem";
    }
}

/*
 * Describes a proxy server, with its address, port and optional credentials, that a caller can
 * hand to the login methods. It only stores the four values, with no validation or connection
 * logic.
 */
using System;

namespace WHInterface.Model
{
    /// <summary>
    /// 外网代理
    /// </summary>
    [Serializable]
    public class OutLoginProxy
    {
        /// <summary>
        /// 代理地址IP
        /// </summary>
        private string _address;
        /// <summary>
        /// 代理地址IP
        /// </summary>
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }
        /// <summary>
        /// 代理端口
        /// </summary>
        private int _port;
        /// <summary>
        /// 代理端口
        /// </summary>
        public int Port
        {
            // The value is stored as given, so numbers outside the TCP port range 0 to 65535 are
            // kept unchanged.
            get { return _port; }
            set { _port = value; }
        }

        /// <summary>
        /// 代理账号
        /// </summary>
        private string _userName;
        /// <summary>
        /// 代理账号
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set { _userName = value; }
        }

        /// <summary>
        /// 代理密码
        /// </summary>
        private string _userPwd;
        /// <summary>
        /// 代理密码
        /// </summary>
        public string UserPwd
        {
            get { return _userPwd; }
            set { _userPwd = value; }
        }
        /// <summary>
        /// Leaves Address, UserName and UserPwd null and Port zero until the properties are set.
        /// </summary>
        public OutLoginProxy() { }
        /// <summary>
        /// Assigns through the properties, so the stored values are exactly the arguments, with no
        /// trimming or checks.
        /// </summary>
        public OutLoginProxy(string address, int port, string userName, string userPwd)
        {
            Address = address;
            Port = port;
            UserName = userName;
            UserPwd = userPwd;
        }
    }
}

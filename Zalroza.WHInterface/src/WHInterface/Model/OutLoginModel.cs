/*
 * Holds what a successful web login produces: the address reached afterwards, the account name,
 * the cookies collected, an Authorization header string and one spare free-form string. It is a
 * plain data holder with no checks, except that the cookie list is created on first read. The
 * [Serializable] attribute lets runtime serialization copy every field, the cookie list included.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace WHInterface.Model
{
    /// <summary>
    /// 上网登陆实体对象
    /// </summary>
    [Serializable]
    public class OutLoginModel
    {
        /// <summary>
        /// 登录成功后的Cookie集合
        /// </summary>
        IList<Cookie> _LoginedCookies;

        /// <summary>
        /// 登录后的地址
        /// </summary>
        private string _newWebAddress;
        /// <summary>
        /// 登录后的地址
        /// </summary>
        public string NewWebAddress
        {
            get { return _newWebAddress; }
            set { _newWebAddress = value; }
        }
        /// <summary>
        /// 账户名称
        /// </summary>
        private string _loginAccountName;
        /// <summary>
        /// 账户名称
        /// </summary>
        public string LoginAccountName
        {
            get { return _loginAccountName; }
            set { _loginAccountName = value; }
        }
        /// <summary>
        /// 登录成功后的Cookie集合
        /// </summary>
        public IList<Cookie> LoginedCookies
        {
            get
            {
                // The list is created lazily, so reading LoginedCookies never returns null;
                // callers can add cookies straight through the getter.
                if (_LoginedCookies == null)
                    _LoginedCookies = new List<Cookie>();
                return _LoginedCookies;
            }
            // Null is accepted here, but the next read replaces it with a new empty list.
            set { _LoginedCookies = value; }
        }

        /// <summary>
        /// 登录成功后的Header中Authorization字符串(福建网货使用)
        /// </summary>
        private string _Authorization;
        /// <summary>
        /// 登录成功后的Header中Authorization字符串(福建网货使用)
        /// </summary>
        public string Authorization
        {
            get { return _Authorization; }
            set { _Authorization = value; }
        }
        /// <summary>
        /// 其它登录成功后的携带数据(防止意外的新需求)
        /// </summary>
        private string _OtherData;
        /// <summary>
        /// 其它登录成功后的携带数据(防止意外的新需求)
        /// </summary>
        public string OtherData
        {
            get { return _OtherData; }
            set { _OtherData = value; }
        }

    }
}

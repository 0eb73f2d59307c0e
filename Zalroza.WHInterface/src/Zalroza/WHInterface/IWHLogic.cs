using System.Collections.Generic;
using WHInterface.Model;
using Zalroza.Comm.Enumerate;

namespace Zalroza.WHInterface
{
    /// <summary>
    /// 上网登陆对象接口
    /// </summary>
    public interface IWHLogic
    {
        /// <summary>
        /// 直接登陆(在知道部件没有验证图片时使用)
        /// </summary>
        /// <param name="webAddress">网站根节点网址(也可以是完整路径的GET请求地址)</param>
        /// <param name="accountName">账户名称</param>
        /// <param name="accountPassword">账户密码</param>
        /// <returns>上网登陆对象</returns>
        OutLoginModel DoOutLogin(CompanyType company, string webAddress, string accountName, string accountPassword, OutLoginProxy proxy);

        /// <summary>
        /// 通过POST方式登录
        /// </summary>
        /// <param name="headers">KeyValuePair(头部名称,头部对应值)</param>
        /// <param name="contentType">默认表单方式提交</param>
        /// <param name="postData">string.Format("&username={0}&password={1}",accountName,accountPassword)
        /// 通常登录POST提交数据时,名称会有不同(ASP.NET_SessionId={0}&txtUserName={1}&txtPassWord={2}&btnLogin.x=-759&btnLogin.y=-388)</param>
        OutLoginModel DoOutLoginByPost(CompanyType company, string webAddress, string accountName, string accountPassword, IList<KeyValuePair<string, string>> headers, string contentType = "application/x-www-form-urlencoded", byte[] postData = null, OutLoginProxy proxy = null);

        /// <summary>
        /// 退出
        /// </summary>
        void Exit();
    }
}

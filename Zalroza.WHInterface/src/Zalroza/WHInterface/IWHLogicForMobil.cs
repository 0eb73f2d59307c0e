using WHInterface.Model;
using Zalroza.Comm.Enumerate;

namespace Zalroza.WHInterface
{
    /// <summary>
    /// 手机上网登陆对象接口
    /// </summary>
    public interface IWHLogicForMobil
    {
        /// <summary>
        /// 手机登陆
        /// </summary>
        OutLoginModel DoOutLogin(string webAddress, string accountName, string accountPassword);

        /// <summary>
        /// 退出
        /// </summary>
        void Exit();
    }
}

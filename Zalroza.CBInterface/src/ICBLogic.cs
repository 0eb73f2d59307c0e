/*
 * Contract for a receiver of navigation requests that can also be told to exit.
 */
using System.Collections.Generic;
using System.Net;

namespace Zalroza.CBInterface
{
    public interface ICBLogic
    {
        /// <summary>
        /// There is one item parameter for each non-None ENavigateType value.
        /// </summary>
        void DoNaviage(string companyName, string accountName, MNavigateItem info, MNavigateItem history, MNavigateItem bet, MNavigateItem msg, MNavigateItem web, IList<Cookie> cookies);

        void Exit();
    }
}

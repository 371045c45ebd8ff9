/*
 * Fetches an account's tunnel configuration with an HTTP GET to ApiDomain/GetCfgFile, passing the
 * escaped user id and password and reading the reply as UTF-8. A refusal such as 403 surfaces as
 * the WebException that DownloadString throws for error statuses.
 */
using System;
using System.Net;
using System.Text;

namespace Client.Fun
{
    /// <summary>
    /// 账号服务器
    /// </summary>
    public class FunServer
    {
        /// <summary>
        /// 取账号的隧道配置 yxnat.cfg，登录被拒时抛出异常
        /// </summary>
        public static string GetCfgFileContent(string userId, string pwd)
        {
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                return client.DownloadString(new FunCommon().ApiDomain + "/GetCfgFile?userId=" + Uri.EscapeDataString(userId) + "&pwd=" + Uri.EscapeDataString(pwd));
            }
        }
    }
}

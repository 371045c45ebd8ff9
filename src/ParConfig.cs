/*
 * Gives the account's user id and password setting from the program's appSettings, through one
 * shared instance.
 */
using System.Configuration;

namespace Client.Fun
{
    /// <summary>
    /// 账号参数，读自程序配置文件
    /// </summary>
    public class ParConfig
    {
        public static ParConfig Instance = new ParConfig();

        /// <summary>
        /// 用户编号
        /// </summary>
        public string UserId
        {
            get
            {
                // The value is read on every access, not cached, and a missing key gives null.
                return ConfigurationManager.AppSettings["UserId"];
            }
        }

        /// <summary>
        /// 密码，"md5:"加密码的MD5
        /// </summary>
        public string Md5Pwd
        {
            get
            {
                return ConfigurationManager.AppSettings["Md5Pwd"];
            }
        }
    }
}

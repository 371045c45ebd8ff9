/*
 * Process-wide flags and a form reference kept in static fields, which any caller may read or set.
 */
using System.Windows.Forms;

namespace Client.Fun
{
    public class CommonVer
    {
        /// <summary>
        /// 是否由开机自动运行
        /// </summary>
        public static bool FromAutoFirstRun = false;

        /// <summary>
        /// 是否是第一次显示登录窗体
        /// </summary>
        public static bool IsFirstShowLogin = true;

        public static Form RunForm = null;
    }
}

using System.IO;

namespace Client.Fun
{
    public class CfgLocker
    {
        /// <summary>
        /// 临时文件名称
        /// </summary>
        public static string CfgTempTxt = "";

        /// <summary>
        /// 文件
        /// </summary>
        public static FileStream objFileStream = null;

        /// <summary>
        /// 锁定
        /// </summary>
        public static void Lock()
        {

        }

        /// <summary>
        /// 删除
        /// </summary>
        public static void Del()
        {
            try
            {
                // File.Delete does not throw for a missing file. Other errors, such as the file
                // being in use, are ignored.
                File.Delete(FunCommon.AttaPath("yxnat.cfg"));
            }
            catch { }
        }

        /// <summary>
        /// 解锁
        /// </summary>
        public static void UnLock()
        {


        }



    }
}

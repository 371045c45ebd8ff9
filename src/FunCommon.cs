/*
 * Shared helpers for reading configuration and credentials, parsing tunnel names from the yxnat
 * config text, and adding or removing a Windows startup entry. It also resolves file names against
 * the executable's folder and builds a machine code from hardware identifiers. Each hardware
 * lookup queries WMI and takes the first matching value. GetMathineCode chains these lookups as
 * fallbacks.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using System.Configuration;
using Client.Fun;
using System.Text.RegularExpressions;

namespace Client.Fun
{
    public class FunCommon
    {
        /// <summary>
        /// 服务器域名
        /// </summary>
        public string ApiDomain
        {
            get
            {
                // Returns null when the appSettings key is absent.
                return ConfigurationManager.AppSettings["ApiDomain"];
            }
        }

        private string _userName = "";
        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        private string _pwdMd5 = "";
        public string PwdMd5
        {
            get
            {
                return _pwdMd5;
            }
            set
            {
                _pwdMd5 = value;
            }
        }

        public static string RefReadConfig()
        {
            string pwd = ParConfig.Instance.Md5Pwd;
            // Every "md5:" occurrence is removed, so a stored value like "md5:abc" is passed on as
            // "abc".
            pwd = pwd.Replace("md5:", "");
            return FunServer.GetCfgFileContent(ParConfig.Instance.UserId, pwd);
        }

        public static string GetTunnelName(string cfgTxt)
        {
            // Each match keeps its trailing colon. For "HTTP1:...TCP22:" the builder holds "HTTP1:
            // TCP22: ", colon removal gives "HTTP1 TCP22 ", and dropping the last space gives
            // "HTTP1 TCP22".
            MatchCollection matches = Regex.Matches(cfgTxt, @"((HTTP|TCP)\d+):");
            
            StringBuilder sb = new StringBuilder();
            foreach (Match item in matches)
            {
                sb.AppendFormat("{0} ", item.Value);
            }

            string v = sb.ToString().Replace(":", "");
            // With no matches the string is empty and LastIndexOf returns -1, so "" is returned.
            if (v.LastIndexOf(" ") > -1)
                v = v.Remove(v.LastIndexOf(" "));

            return v;
        } 

        /// <summary>
        /// 设置开机启动程序
        /// </summary>
        /// <param name="fileName">起完整路径的程序名称</param>
        /// <param name="isAutoRun">真设置开机启动，假取消开机启动</param>
        public static void SetAutoRun(string fileName, bool isAutoRun)
        {
            RegistryKey R_local = null;
            try
            {
                RegistryKey RK_Local = Registry.LocalMachine;

                // This exception and any later failure are caught below and shown in a message box
                // instead of being thrown to the caller.
                if (!File.Exists(fileName))
                    throw new Exception("该文件不存在!");

                string R_name = Path.GetFileName(fileName);//获取文件的名称
                // The value name is the file name without its last extension, so "a.b.exe" becomes
                // "a.b". A name with no dot makes Remove throw, and that error is shown in the
                // message box.
                R_name = R_name.Remove(R_name.LastIndexOf("."));

                // Opening the Run key under LocalMachine for writing usually needs elevated
                // rights; without them this call throws into the catch.
                R_local = RK_Local.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (R_local == null)
                {
                    R_local = RK_Local.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run");
                }

                if (isAutoRun)
                {
                    //设置开机自动启动的程序
                    R_local.SetValue(R_name, "\"" + fileName + "\"");
                }
                else
                {
                    //取消开机自动启动的程序
                    R_local.DeleteValue(R_name, false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString(), "错误");
            }
            finally
            {
                // The key is closed in every case, including after a shown error.
                if (R_local != null)
                    R_local.Close();
            }


        }

        /// <summary>
        /// 附件的目录和名称
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string AttaPath(string fileName)
        {
            string dataPath = Path.GetDirectoryName(Application.ExecutablePath);
            // For an executable in C:\App, AttaPath("yxnat.cfg") yields "C:\App\yxnat.cfg".
            if (!dataPath.EndsWith(@"\")) { dataPath += @"\"; }
            return Path.Combine(dataPath, fileName);
        }

        /// <summary>  
        /// 读取CPU序列号  
        /// </summary>  
        /// <returns></returns>  
        public static string GetCpuID()
        {
            try
            {
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                String strID = null;
                foreach (ManagementObject mo in moc)
                {
                    // Only the first processor is used. A null ProcessorId throws here, and the
                    // catch turns that into "".
                    strID = mo.Properties["ProcessorId"].Value.ToString();
                    break;
                }
                return strID;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>  
        /// 磁盘序列号  
        /// </summary>  
        /// <returns></returns>  
        public static string GetHardDiskID()
        {
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                String strID = null;
                // Returns null when there is no physical media, and "" when the query fails.
                foreach (ManagementObject mo in searcher.Get())
                {
                    strID = mo["SerialNumber"].ToString().Trim();
                    break;
                }
                return strID;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>  
        /// 获取网卡物理地址  
        /// </summary>  
        /// <returns></returns>  
        public static string GetNetworkAdpaterID()
        {
            try
            {
                string mac = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    // Takes the MAC of the first IP-enabled adapter; the appended space is trimmed
                    // off before returning.
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        mac += mo["MacAddress"].ToString() + " ";
                        break;
                    }
                }

                moc = null;
                mc = null;

                return mac.Trim();
            }
            catch (Exception)
            {
                // On failure this returns a fixed non-empty string rather than "", so a caller
                // that checks for empty treats it as a real value.
                return "uMnIk";
            }
        }

        /// <summary>
        /// 获取机器码
        /// </summary>
        /// <returns></returns>
        public static string GetMathineCode()
        {
            // Fallback order is disk serial, then CPU id, then MAC. IsNullOrEmpty covers both null
            // (no instances) and "" (failed query), so a failing disk query moves on to the CPU
            // id.
            string sDiskID = GetHardDiskID();
            if (string.IsNullOrEmpty(sDiskID))
                sDiskID = GetCpuID();

            if (string.IsNullOrEmpty(sDiskID))
                sDiskID = GetNetworkAdpaterID();

            return sDiskID;
        }
    }
}

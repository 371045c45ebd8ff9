/*
 * Runs the main window on an STA thread and keeps it in CommonVer.RunForm for code elsewhere.
 */
using System;
using System.Windows.Forms;

namespace Client.Fun
{
    /// <summary>
    /// 程序入口
    /// </summary>
    public class Program
    {
        [STAThread]
        public static void Main()
        {
            CommonVer.RunForm = new FrmMain();
            Application.Run(CommonVer.RunForm);
        }
    }
}

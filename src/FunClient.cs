/*
 * Manages the yxnat helper executable that sits beside the application, and appends to a log file
 * there. RunYXNatEXE reads yxnat.cfg, gets its tunnel names from FunCommon.GetTunnelName and
 * prepares a hidden Process with redirected streams. It hands that Process back through outProcess
 * without starting it, so the caller must call Start. KillProcessYXNAT stops running processes
 * named yxnat, and RunCmd runs a shell command and returns its standard output. File paths are
 * resolved through FunCommon.AttaPath.
 */
using System;
using System.Runtime;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using SocketClient;
using System.Text;
using System.Net.NetworkInformation;
using Client.Fun;

namespace Client.Fun
{
    public class FunClient
    {
        public static void Log(string msg)
        {
            try
            {
                // Each entry is one line holding the local timestamp and the message. Any write
                // failure is swallowed, so logging never throws to the caller.
                File.AppendAllText(FunCommon.AttaPath("logs.txt"), String.Format("{0} {1} \r\n", DateTime.Now, msg), Encoding.UTF8);
            }
            catch { }
        }

        public static string RestartNatExe()
        {
            string message = "";
            return message;
        }

        public static string ReadNatExeOut()
        {
            string message = "";
            return message;
        }

        public static NatStatus ParseNatStatus(string s)
        {
            NatStatus st = new NatStatus();
            return st;
        }

        public static string RunYXNatEXE(out Process outProcess)
        {
            // Throws if yxnat.cfg is missing, because this read is not inside a try block.
            string cfgTxt = File.ReadAllText(FunCommon.AttaPath("yxnat.cfg"), Encoding.UTF8);
            // The tunnel names are space-separated, such as "HTTP1 TCP2", and go after "start" as
            // separate arguments.
            string tunnelName = FunCommon.GetTunnelName(cfgTxt);

            Process p = new Process();
            p.StartInfo.FileName = FunCommon.AttaPath("yxnat.exe");
            // The -config path is quoted so an install folder with spaces still works; the file
            // name is not, as Process quotes it itself where needed.
            p.StartInfo.Arguments = " -config \"" + FunCommon.AttaPath("yxnat.cfg") + "\" start " + tunnelName;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;

            outProcess = p;
            return "";
        }

        public string RunCmd(string command)
        {
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.Arguments = "/c " + command;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;

            p.Start();
            // Stderr is read asynchronously, so the child cannot block on a full stderr pipe while
            // stdout is read to the end.
            p.BeginErrorReadLine();
            // Stdout is read to the end before WaitForExit; waiting first could deadlock once the
            // output pipe buffer fills.
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            p.Close();
            return output;
        }

        public static void KillProcessYXNAT()
        {
            Process[] proc = Process.GetProcesses();
            foreach (Process pro in proc)
            {
                // ProcessName has no ".exe" extension, and lowering it makes the match
                // case-insensitive. A failed Kill, for example on access denied or an already
                // exited process, is ignored.
                if (pro.ProcessName.ToLower() == "yxnat")
                {
                    try
                    {
                        pro.Kill();
                    }
                    catch { }
                }
            }
        }
    }
}

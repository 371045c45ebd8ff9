/*
 * Checks FunCommon against the account server stub and the registry. It covers downloading the
 * configuration and its refusal, the tunnel names in yxnat's arguments, the Run entry for starting
 * at logon, and the machine code.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Client.Fun
{
    public class FunCommonTests
    {
        [Fact]
        public void RefReadConfigFetchesAccountCfgAndWrongPasswordIsRefused()
        {
            Assert.Equal(File.ReadAllText(FunCommon.AttaPath("data/demo.cfg")), FunCommon.RefReadConfig());
            // A wrong password makes the server answer with an error status, which DownloadString
            // raises as a WebException.
            Assert.Throws<WebException>(() => FunServer.GetCfgFileContent(ParConfig.Instance.UserId, "0"));
        }

        [Fact]
        public void TunnelNamesGoIntoYXNatArguments()
        {
            Assert.Equal("", FunCommon.GetTunnelName("no tunnel"));
            File.Copy(FunCommon.AttaPath("data/demo.cfg"), FunCommon.AttaPath("yxnat.cfg"), true);
            Process p;
            FunClient.RunYXNatEXE(out p);
            // The tunnel names from yxnat.cfg, HTTP1 and TCP2, follow a quoted argument and the
            // word start.
            Assert.EndsWith("\" start HTTP1 TCP2", p.StartInfo.Arguments);
        }

        [Fact]
        public void SetAutoRunAddsThenRemovesRunValue()
        {
            string file = Application.ExecutablePath;
            string name = Path.GetFileNameWithoutExtension(file);
            FunCommon.SetAutoRun(file, true);
            // The value is named after the file without its extension and holds the quoted path.
            // Writing under HKEY_LOCAL_MACHINE needs administrator rights.
            Assert.Equal("\"" + file + "\"", Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").GetValue(name));
            FunCommon.SetAutoRun(file, false);
            Assert.Null(Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").GetValue(name));
        }

        [Fact]
        public void MathineCodeIsNotEmpty()
        {
            Assert.NotEmpty(FunCommon.GetMathineCode());
        }
    }
}

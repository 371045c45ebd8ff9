/*
 * Checks FunClient directly: yxnat run from a copied demo configuration, the log line format, and
 * how RunCmd captures output.
 */
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace Client.Fun
{
    public class FunClientTests
    {
        [Fact]
        public void YXNatStartsWithBothTunnelsAndStops()
        {
            File.Copy(FunCommon.AttaPath("data/demo.cfg"), FunCommon.AttaPath("yxnat.cfg"), true);
            Process p;
            FunClient.RunYXNatEXE(out p);
            p.Start();
            // The lines are read synchronously, which needs RunYXNatEXE to have redirected
            // standard output.
            Assert.Contains("demo.nat.test", p.StandardOutput.ReadLine());
            Assert.Contains("20022", p.StandardOutput.ReadLine());

            FunClient.KillProcessYXNAT();
            Assert.True(p.WaitForExit(5000));
            CfgLocker.Del();
            Assert.False(File.Exists(FunCommon.AttaPath("yxnat.cfg")));
        }

        [Fact]
        public void LogAppendsTimeAndMessage()
        {
            FunClient.Log("msg");
            Assert.Contains(" msg \r\n", File.ReadAllText(FunCommon.AttaPath("logs.txt")));
        }

        [Fact]
        public void RunCmdReturnsOutput()
        {
            Assert.Equal("hi\n", new FunClient().RunCmd("echo hi"));
            // The 20000 lines sent to standard error fill that pipe. If RunCmd left it unread, the
            // command would block, and the 10-second wait turns such a hang into a failure instead
            // of stalling the run.
            Task<string> run = Task.Run(() => new FunClient().RunCmd("yes err | head -n 20000 >&2; echo hi"));
            Assert.True(run.Wait(10000));
            Assert.Equal("hi\n", run.Result);
        }
    }
}

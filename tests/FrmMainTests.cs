/*
 * Drives the main window end to end. Start must show both tunnels from data/demo.cfg and log them,
 * and Stop must end yxnat and remove yxnat.cfg. The test needs the account server stub that
 * tests/Program starts.
 */
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Client.Fun
{
    public class FrmMainTests
    {
        [Fact]
        public void StartShowsTunnelsAndStopEndsThem()
        {
            using (FrmMain frm = new FrmMain())
            {
                frm.Show();
                frm.btnStart.PerformClick();
                for (int i = 0; i < 100 && !frm.txtOut.Text.Contains("20022"); i++)
                {
                    // Output lines reach the text box only through BeginInvoke, so the message
                    // loop is pumped here, for at most 100 × 50 ms, about 5 seconds.
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Contains("demo.nat.test", frm.txtOut.Text);
                Assert.Contains("20022", frm.txtOut.Text);
                Assert.Contains(frm.txtOut.Text.Split('\r')[0], File.ReadAllText(FunCommon.AttaPath("logs.txt")));

                frm.btnStop.PerformClick();
                for (int i = 0; i < 100 && Process.GetProcessesByName("yxnat").Length > 0; i++)
                    Thread.Sleep(50);
                Assert.Empty(Process.GetProcessesByName("yxnat"));
                Assert.False(File.Exists(FunCommon.AttaPath("yxnat.cfg")));
            }
        }
    }
}

/*
 * Windows Forms window that runs the yxnat tunnel program. Start fetches the account's
 * configuration, writes it to yxnat.cfg, ends any running yxnat and starts a new one, whose output
 * and error lines are shown in the text box and logged. Stop, and closing the window, end yxnat
 * and remove the configuration through CfgLocker. The check box switches starting at logon on or
 * off.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Client.Fun
{
    /// <summary>
    /// 主窗体：启动、停止隧道，设置开机启动
    /// </summary>
    public class FrmMain : Form
    {
        public Button btnStart = new Button();
        public Button btnStop = new Button();
        public CheckBox chkAutoRun = new CheckBox();
        public TextBox txtOut = new TextBox();

        public FrmMain()
        {
            Text = "内网穿透客户端";
            ClientSize = new Size(480, 320);
            btnStart.Text = "启动";
            btnStart.Location = new Point(10, 10);
            btnStart.Click += btnStart_Click;
            btnStop.Text = "停止";
            btnStop.Location = new Point(100, 10);
            btnStop.Click += btnStop_Click;
            chkAutoRun.Text = "开机启动";
            chkAutoRun.Location = new Point(190, 12);
            chkAutoRun.CheckedChanged += chkAutoRun_CheckedChanged;
            txtOut.Multiline = true;
            txtOut.ReadOnly = true;
            txtOut.ScrollBars = ScrollBars.Vertical;
            txtOut.SetBounds(10, 45, 460, 265);
            Controls.AddRange(new Control[] { btnStart, btnStop, chkAutoRun, txtOut });
            // FormClosed passes FormClosedEventArgs, which this EventArgs handler accepts, so
            // closing the window stops the tunnel just as the Stop button does.
            FormClosed += btnStop_Click;
        }

        /// <summary>
        /// 取配置，启动 yxnat.exe，显示并记录它的输出
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            try
            {
                // If fetching or writing the configuration fails, the catch below shows the
                // message as a line and no new yxnat is started.
                File.WriteAllText(FunCommon.AttaPath("yxnat.cfg"), FunCommon.RefReadConfig(), Encoding.UTF8);
                FunClient.KillProcessYXNAT();
                Process p;
                FunClient.RunYXNatEXE(out p);
                // The handlers are attached before Start and before the asynchronous reads begin.
                // BeginOutputReadLine throws unless RunYXNatEXE returned an unstarted process with
                // redirected output and error.
                p.OutputDataReceived += p_DataReceived;
                p.ErrorDataReceived += p_DataReceived;
                p.Start();
                p.BeginOutputReadLine();
                p.BeginErrorReadLine();
            }
            catch (Exception ex)
            {
                ShowLine(ex.Message);
            }
        }

        private void p_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // These events arrive on a pool thread, so BeginInvoke moves each line to the UI
            // thread. A null Data marks the end of that stream.
            if (e.Data != null)
                BeginInvoke(new Action<string>(ShowLine), e.Data);
        }

        /// <summary>
        /// 显示一行并写入日志
        /// </summary>
        private void ShowLine(string line)
        {
            txtOut.AppendText(line + "\r\n");
            FunClient.Log(line);
        }

        /// <summary>
        /// 停止隧道，删除配置
        /// </summary>
        private void btnStop_Click(object sender, EventArgs e)
        {
            FunClient.KillProcessYXNAT();
            CfgLocker.Del();
        }

        private void chkAutoRun_CheckedChanged(object sender, EventArgs e)
        {
            FunCommon.SetAutoRun(Application.ExecutablePath, chkAutoRun.Checked);
        }
    }
}

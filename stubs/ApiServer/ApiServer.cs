using System;
using System.IO;
using System.Net;
using System.Text;

namespace Client.Fun
{
    /// <summary>
    /// 账号服务器的替身：真服务器不在此机器上。用法 ApiServer 端口 数据目录，
    /// 按 数据目录/users.txt（每行 "用户编号 密码MD5"）核对账号，送回 数据目录/用户编号.cfg。
    /// </summary>
    public class ApiServer
    {
        public static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext ctx = listener.GetContext();
                string userId = ctx.Request.QueryString["userId"] ?? "";
                string pwd = ctx.Request.QueryString["pwd"] ?? "";
                string text = "账号或密码错误";
                ctx.Response.StatusCode = 403;
                if (ctx.Request.Url.AbsolutePath == "/GetCfgFile" && userId != "" && pwd != "")
                {
                    foreach (string line in File.ReadAllLines(Path.Combine(args[1], "users.txt")))
                    {
                        string[] user = line.Split(' ');
                        if (user[0] == userId && string.Equals(user[1], pwd, StringComparison.OrdinalIgnoreCase))
                        {
                            text = File.ReadAllText(Path.Combine(args[1], userId + ".cfg"), Encoding.UTF8);
                            ctx.Response.StatusCode = 200;
                        }
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(text);
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }
    }
}

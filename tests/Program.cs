/*
 * Runs this assembly's xUnit tests in-process, one at a time, because they share yxnat.cfg,
 * logs.txt and the yxnat processes. First it starts the account server stub on ApiDomain's port.
 * Its exit code is the number of failed tests.
 */
using System;
using System.Threading;
using Xunit;
using Xunit.Runners;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Client.Fun
{
    /// <summary>
    /// 在本进程内运行全部测试；先在 ApiDomain 的端口上启动账号服务器的替身
    /// </summary>
    public class Program
    {
        public static int Main()
        {
            string port = new Uri(new FunCommon().ApiDomain).Port.ToString();
            // This is a background thread, so the stub's endless listen loop does not keep the
            // process alive after the tests end.
            new Thread(() => ApiServer.Main(new[] { port, FunCommon.AttaPath("data") })) { IsBackground = true }.Start();

            ExecutionCompleteInfo result = null;
            ManualResetEvent done = new ManualResetEvent(false);
            using (AssemblyRunner runner = AssemblyRunner.WithoutAppDomain(typeof(Program).Assembly.Location))
            {
                runner.OnTestFailed = info => Console.WriteLine("FAIL {0}: {1}\n{2}", info.TestDisplayName, info.ExceptionMessage, info.ExceptionStackTrace);
                runner.OnExecutionComplete = info => { result = info; done.Set(); };
                runner.Start();
                done.WaitOne();
                // OnExecutionComplete can fire before the runner is idle, and disposing a runner
                // that is not idle throws.
                while (runner.Status != AssemblyRunnerStatus.Idle)
                    Thread.Sleep(100);
            }
            Console.WriteLine("{0} passed, {1} failed", result.TotalTests - result.TestsFailed - result.TestsSkipped, result.TestsFailed);
            return result.TestsFailed;
        }
    }
}

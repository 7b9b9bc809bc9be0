/*
 * Creates the shared thread-safe log file beside the running assembly before running Service1, so
 * the log is ready when OnStart writes its license message.
 */
using ProcessingFramework;
using System.IO;
using System.ServiceProcess;

namespace ZFDetectService
{
  internal static class Program
  {
    private static void Main()
    {
      ThreadSafeLog.Init(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "ZFDetectService.log"));
      ServiceBase.Run(new ServiceBase[]
      {
        new Service1()
      });
    }
  }
}

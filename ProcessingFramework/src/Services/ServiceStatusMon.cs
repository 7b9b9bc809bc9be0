/*
 * Tracks one Windows service, named by the static SvcName, from a background thread that polls its
 * status through ServiceController every second and stores the result in IsStarted and IsStopped.
 * Init must run after SvcName is set. StartService and StopService send a request and return
 * without waiting, so the flags show the change only on a later poll.
 */
using System;
using System.Threading;
using System.ServiceProcess;
using ProcessingFramework.Properties;

namespace ProcessingFramework.Services
{
    /// <summary>
    /// Monitors the status of a windows service
    /// </summary>
    public class ServiceStatusMon
    {
        /// <summary>
        /// Gets or sets the name of service
        /// </summary>
        public static string SvcName { get; set; }

        /// <summary>
        /// Represents the currnet service status
        /// </summary>
        public static bool IsStarted { get; set; }

        /// <summary>
        /// True only while the service reports Stopped; a pending state leaves both flags false.
        /// </summary>
        public static bool IsStopped { get; set; }

        static Thread thread = null;

        static void ThreadProc(object data)
        {
            // Both flags start false, so readers see neither state until the first poll completes.
            IsStarted = false;
            IsStopped = false;
            
            while (true)
            {
                try
                {
                    using (ServiceController svc = new ServiceController(SvcName))
                    {
                        ServiceControllerStatus status = svc.Status;
                        IsStarted = status == ServiceControllerStatus.Running;
                        IsStopped = status == ServiceControllerStatus.Stopped;
                    }
                }
                catch (ThreadAbortException)
                {
                    return;
                }
                catch
                {
                    // When the status cannot be read, for example for an unknown service name,
                    // both flags are cleared rather than keeping stale values.
                    IsStarted = false;
                    IsStopped = false;
                }
                finally
                {
                    try
                    {
                        Thread.Sleep(1000);
                    }
                    catch { }
                }
            }
        }

        public static void Init()
        {
            if (String.IsNullOrEmpty(SvcName))
                throw new InvalidOperationException(Resources.strSvcNameshouldBeSet);

            thread = new Thread(new ParameterizedThreadStart(ThreadProc));
            thread.IsBackground = true;
            thread.Start();
        }
    
        public static bool StartService()
        {
            try
            {
                using (ServiceController svc = new ServiceController(ServiceStatusMon.SvcName))
                {
                    // True means the request was sent without an exception, not that the service
                    // is running yet.
                    svc.Start();
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public static bool StopService()
        {
            try
            {
                using (ServiceController svc = new ServiceController(ServiceStatusMon.SvcName))
                {
                    svc.Stop();
                    return true;
                }
            }
            catch
            {
                return false;
            }            
        }
    }
}

/*
 * Windows service that allows folder monitoring only after a license check passes at start-up. If
 * the check fails, it logs the reason and stops itself from a background thread after a delay.
 * Otherwise it unlocks the detector, reads the folder paths and flags from
 * HKLM\SOFTWARE\ZFDetectService, and turns monitoring on. OnStop turns monitoring off and then
 * blocks on WaitMonitoring.
 */
using Microsoft.Win32;
using ProcessingFramework;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading;
using ZFDetector;

namespace ZFDetectService
{
  public class Service1 : ServiceBase
  {
    private Detector detector = new Detector();
    private IContainer components = null;

    public Service1() => this.InitializeComponent();

    private bool Test() => SysInfo.CheckInfo("2ZD");

    private static void LogEvent(string message)
    {
      using (EventLog eventLog = new EventLog("Application"))
      {
        eventLog.Source = "ZFMerge";
        eventLog.WriteEntry(message, EventLogEntryType.Error, 101, (short) 1);
      }
    }

    protected override void OnStart(string[] args)
    {
      if (!this.Test())
      {
        ThreadSafeLog.WriteEntry("The ZFDetectService license is invalid. The service will stop.");
        new Thread((ThreadStart) (() =>
        {
          // The loop runs 101 times (num 100 down to 0), so the thread sleeps about 10.1 seconds
          // before asking the service controller to stop this service by name.
          int num = 100;
          while (num-- >= 0)
            Thread.Sleep(100);
          ServiceController serviceController = new ServiceController(this.ServiceName);
          serviceController.Stop();
        })).Start();
      }
      else
      {
        Detector.Unlock(true);
        // CreateSubKey opens the key or creates it, so a missing key leaves every folder as an
        // empty string, and the subfolder flags are set only for the exact text "yes".
        using (RegistryKey subKey = Registry.LocalMachine.CreateSubKey("SOFTWARE\\ZFDetectService"))
        {
          this.detector.InputFolder = subKey.GetValue("input-folder", "").ToString();
          this.detector.OutputFolderZf = subKey.GetValue("zugferd-folder", "").ToString();
          this.detector.OutputFolderOthers = subKey.GetValue("others-folder", "").ToString();
          this.detector.ErrorFolder = subKey.GetValue("errors-folder", "").ToString();
          this.detector.Subfolders = subKey.GetValue("subfolders", "").ToString() == "yes";
          this.detector.KeepSubfoldersStructure = subKey.GetValue("structure", "").ToString() == "yes";
        }
        this.detector.FolderMonitoring = true;
      }
    }

    protected override void OnStop()
    {
      this.detector.FolderMonitoring = false;
      this.detector.WaitMonitoring();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent() => this.ServiceName = "ZFDetectSvc";
  }
}

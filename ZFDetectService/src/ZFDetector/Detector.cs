using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ProcessingFramework;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;

namespace ZFDetector
{
  /// <summary>
  /// Sorts the files arriving in the input folder: PDFs with an embedded ZUGFeRD, Factur-X or
  /// XRechnung invoice go to the ZUGFeRD folder, other PDFs to the others folder, and files that
  /// cannot be read as a PDF to the error folder.
  /// </summary>
  public class Detector
  {
    /// <summary>
    /// Names of the invoice attachment in ZUGFeRD 1 (ZUGFeRD-invoice.xml), ZUGFeRD 2 / Factur-X and
    /// XRechnung, compared case-insensitively.
    /// </summary>
    private static readonly string[] InvoiceNames = { "zugferd-invoice.xml", "factur-x.xml", "xrechnung.xml" };

    private static bool unlocked = false;
    private ParallelProcessing processing = null;
    private Thread stopThread = null;

    public string InputFolder { get; set; }

    public string OutputFolderZf { get; set; }

    public string OutputFolderOthers { get; set; }

    public string ErrorFolder { get; set; }

    /// <summary>
    /// Also take the files of the input folder's subfolders.
    /// </summary>
    public bool Subfolders { get; set; }

    /// <summary>
    /// A file from a subfolder lands under the same subfolder of its target folder.
    /// </summary>
    public bool KeepSubfoldersStructure { get; set; }

    /// <summary>
    /// Set after the licence check; until then monitoring cannot start.
    /// </summary>
    public static void Unlock(bool unlock) => Detector.unlocked = unlock;

    /// <summary>
    /// True starts monitoring, and its errors reach the caller; false asks it to stop, and
    /// WaitMonitoring waits for that. The getter tells whether it runs.
    /// </summary>
    public bool FolderMonitoring
    {
      get => this.processing != null;
      set
      {
        if (value)
        {
          if (!Detector.unlocked)
            throw new InvalidOperationException("The detector is locked.");
          if (this.processing != null)
            return;
          this.WaitMonitoring();
          ParallelProcessing parallelProcessing = new ParallelProcessing();
          parallelProcessing.MonitoredFolders = new FolderMonitor[]
          {
            new FolderMonitor() { RootFolder = this.InputFolder, Subfolders = this.Subfolders }
          };
          parallelProcessing.ProcessingFunction = this.Sort;
          parallelProcessing.Start();
          this.processing = parallelProcessing;
        }
        else if (this.processing != null)
        {
          ParallelProcessing parallelProcessing = this.processing;
          this.processing = null;
          this.stopThread = new Thread(() => parallelProcessing.Stop(10));
          this.stopThread.Start();
        }
      }
    }

    /// <summary>
    /// Returns once a requested stop has finished.
    /// </summary>
    public void WaitMonitoring() => this.stopThread?.Join();

    private void Sort(FolderMonitor monitoredFolder, string file)
    {
      string folder;
      try
      {
        folder = Detector.HasInvoice(file) ? this.OutputFolderZf : this.OutputFolderOthers;
      }
      catch (Exception ex)
      {
        folder = this.ErrorFolder;
        ThreadSafeLog.WriteEntry("The file {0} cannot be read as a PDF: {1}", file, ex.Message);
      }
      try
      {
        ThreadSafeLog.WriteEntry("The file {0} is moved to {1}.", file, this.MoveTo(file, folder));
      }
      catch (Exception ex)
      {
        ThreadSafeLog.WriteEntry("The file {0} cannot be moved to {1}: {2}", file, folder, ex.Message);
      }
    }

    private static bool HasInvoice(string file)
    {
      using (PdfDocument document = PdfDocument.Open(file))
      {
        IReadOnlyList<EmbeddedFile> files;
        return document.Advanced.TryGetEmbeddedFiles(out files) && files.Any(f =>
          Detector.InvoiceNames.Contains(f.Name, StringComparer.OrdinalIgnoreCase) ||
          Detector.InvoiceNames.Contains(f.FileSpecification, StringComparer.OrdinalIgnoreCase));
      }
    }

    /// <summary>
    /// Moves the file into the folder, under its subfolder when the structure is kept, and under a
    /// free name when its own is taken. Returns the new path.
    /// </summary>
    private string MoveTo(string file, string folder)
    {
      if (this.KeepSubfoldersStructure)
      {
        string root = this.InputFolder.TrimEnd('\\', '/');
        folder = Path.Combine(folder, Path.GetDirectoryName(file).Substring(root.Length).TrimStart('\\', '/'));
      }
      Directory.CreateDirectory(folder);
      string name = Path.GetFileNameWithoutExtension(file);
      string target = Path.Combine(folder, Path.GetFileName(file));
      for (int i = 1; File.Exists(target); ++i)
        target = Path.Combine(folder, name + " (" + i + ")" + Path.GetExtension(file));
      File.Move(file, target);
      return target;
    }
  }
}

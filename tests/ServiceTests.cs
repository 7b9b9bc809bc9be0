/*
 * Runs the detector end to end. Each test gets its own temporary tree with in, zf, others and
 * errors folders, drops hand-built PDFs into the input folder and starts monitoring. It then polls
 * until each file lands in the expected folder. Dispose requests a stop and joins the stopping
 * thread before deleting the tree, so no move runs while the folders are being removed.
 */
using System;
using System.IO;
using System.Text;
using Xunit;
using ZFDetector;

namespace Tests
{
    public class ServiceTests : IDisposable
    {
        readonly string root = Path.Combine(Path.GetTempPath(), "zfd-" + Guid.NewGuid().ToString("N"));
        readonly Detector detector;

        public ServiceTests()
        {
            detector = new Detector
            {
                InputFolder = Path.Combine(root, "in"),
                OutputFolderZf = Path.Combine(root, "zf"),
                OutputFolderOthers = Path.Combine(root, "others"),
                ErrorFolder = Path.Combine(root, "errors")
            };
            // Only the input folder is created, because MoveTo creates each target folder when a
            // file is moved there.
            Directory.CreateDirectory(detector.InputFolder);
        }

        public void Dispose()
        {
            // On a detector that never started, setting false does nothing and WaitMonitoring
            // returns at once.
            detector.FolderMonitoring = false;
            detector.WaitMonitoring();
            Directory.Delete(root, true);
        }

        /// <summary>A one-page PDF, with an embedded file of the given name when there is one.</summary>
        static string Pdf(string attachment)
        {
            // Builds a catalog, a page tree with one page, a file specification (object 4) naming
            // the attachment, and a 4-byte embedded stream "<a/>". With no attachment the Names
            // entry is left out, so objects 4 and 5 are unreferenced.
            string names = attachment == null ? "" : "/Names << /EmbeddedFiles << /Names [(" + attachment + ") 4 0 R] >> >> ";
            return "%PDF-1.7\n1 0 obj << /Type /Catalog /Pages 2 0 R " + names + ">> endobj\n" +
                "2 0 obj << /Type /Pages /Kids [3 0 R] /Count 1 >> endobj\n" +
                "3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 10 10] >> endobj\n" +
                "4 0 obj << /Type /Filespec /F (" + attachment + ") /EF << /F 5 0 R >> >> endobj\n" +
                "5 0 obj << /Type /EmbeddedFile /Length 4 >> stream\n<a/>\nendstream endobj\n" +
                "trailer << /Size 6 /Root 1 0 R >>\n%%EOF\n";
        }

        void Drop(string relative, string content)
        {
            string path = Path.Combine(detector.InputFolder, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content, Encoding.ASCII);
        }

        void Start()
        {
            // The unlock is static, and another test sets it to false, so every start sets it
            // again.
            Detector.Unlock(true);
            detector.FolderMonitoring = true;
        }

        static void AssertArrives(string path) =>
            Assert.True(FrameworkTests.WaitFor(() => File.Exists(path)), path + " did not arrive");

        [Fact]
        public void SortsInvoicesOtherPdfsAndUnreadableFiles()
        {
            // Mixed-case names such as "ZUGFeRD-invoice.xml" and "XRechnung.xml" must still be
            // found, since names are compared ignoring case.
            Drop("zugferd1.pdf", Pdf("ZUGFeRD-invoice.xml"));
            Drop("facturx.pdf", Pdf("factur-x.xml"));
            Drop("xrechnung.pdf", Pdf("XRechnung.xml"));
            Drop("plain.pdf", Pdf(null));
            Drop("other-attachment.pdf", Pdf("notes.xml"));
            // PdfDocument.Open throws on this text, so Sort sends the file to the errors folder.
            Drop("broken.pdf", "this is no PDF");
            Start();

            foreach (string name in new[] { "zugferd1.pdf", "facturx.pdf", "xrechnung.pdf" })
                AssertArrives(Path.Combine(detector.OutputFolderZf, name));
            AssertArrives(Path.Combine(detector.OutputFolderOthers, "plain.pdf"));
            AssertArrives(Path.Combine(detector.OutputFolderOthers, "other-attachment.pdf"));
            AssertArrives(Path.Combine(detector.ErrorFolder, "broken.pdf"));
            // An empty input folder shows that every file was moved, not copied.
            Assert.True(FrameworkTests.WaitFor(() => Directory.GetFiles(detector.InputFolder).Length == 0));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void KeepsTheSubfolderOnlyWhenAsked(bool keepStructure)
        {
            // Subfolders is needed for a\b\plain.pdf to be picked up at all. With the structure
            // kept, MoveTo strips the input root from "in\a\b" and adds "a\b" under the others
            // folder.
            detector.Subfolders = true;
            detector.KeepSubfoldersStructure = keepStructure;
            Drop(Path.Combine("a", "b", "plain.pdf"), Pdf(null));
            Start();

            AssertArrives(keepStructure
                ? Path.Combine(detector.OutputFolderOthers, "a", "b", "plain.pdf")
                : Path.Combine(detector.OutputFolderOthers, "plain.pdf"));
        }

        [Fact]
        public void ANameClashKeepsBothFiles()
        {
            Directory.CreateDirectory(detector.OutputFolderOthers);
            // The name is taken, so MoveTo's loop tries "plain (1).pdf", and the first file must
            // stay unchanged.
            File.WriteAllText(Path.Combine(detector.OutputFolderOthers, "plain.pdf"), "first");
            Drop("plain.pdf", Pdf(null));
            Start();

            AssertArrives(Path.Combine(detector.OutputFolderOthers, "plain (1).pdf"));
            Assert.Equal("first", File.ReadAllText(Path.Combine(detector.OutputFolderOthers, "plain.pdf")));
        }

        [Fact]
        public void MonitoringNeedsTheUnlockAndAnInputFolder()
        {
            Detector.Unlock(false);
            // The lock is checked before anything else, so no monitor is created.
            Assert.Throws<InvalidOperationException>(() => detector.FolderMonitoring = true);

            Detector.Unlock(true);
            detector.InputFolder = Path.Combine(root, "missing");
            // Start throws on the missing root before the detector stores the processing, so the
            // getter must still report false.
            Assert.Throws<ProcessingFramework.ProcessingFrameworkException>(() => detector.FolderMonitoring = true);
            Assert.False(detector.FolderMonitoring);
        }

        [Fact]
        public void AfterStoppingNewFilesStayInTheInputFolder()
        {
            Start();
            detector.FolderMonitoring = false;
            detector.WaitMonitoring();

            Drop("late.pdf", Pdf(null));
            // The 1.5 seconds give a monitor that was still running time to take the file, which
            // must stay where it was dropped.
            System.Threading.Thread.Sleep(1500);
            Assert.True(File.Exists(Path.Combine(detector.InputFolder, "late.pdf")));
        }

        [Fact]
        public void TheLicenceStandInRefuses()
        {
            // The licence check must refuse this product code.
            Assert.False(SysInfo.CheckInfo("2ZD"));
        }
    }
}

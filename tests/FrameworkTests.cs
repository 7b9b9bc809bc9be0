/*
 * Tests the folder monitor, parallel processing, log and service status monitor against real files
 * in a temporary folder. Each test gets its own root folder, which its Dispose deletes with
 * everything in it. Monitors are driven straight through GetNextFile and GetFileCount, or through
 * ParallelProcessing with a processing function that records what it is handed. Polling with
 * WaitFor covers results that appear on other threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using ProcessingFramework;
using ProcessingFramework.Services;
using Xunit;

// The framework keeps static state (the log, the service monitor) and the UI tests share the registry.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// xUnit creates a new instance for every test, so the constructor and Dispose give each test
    /// an empty root folder of its own.
    /// </summary>
    public class FrameworkTests : IDisposable
    {
        /// <summary>
        /// The "N" format writes the GUID as 32 hex digits with no hyphens, so the folder name is
        /// unique and has no separators.
        /// </summary>
        readonly string root = Path.Combine(Path.GetTempPath(), "pf-" + Guid.NewGuid().ToString("N"));

        public FrameworkTests() => Directory.CreateDirectory(root);

        public void Dispose() => Directory.Delete(root, true);

        /// <summary>
        /// Creates the parent folders first so nested paths such as "sub\c.Pdf" work, and returns
        /// the full path so it can be compared with what the monitor hands out.
        /// </summary>
        string Touch(string relative)
        {
            string path = Path.Combine(root, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "x");
            return path;
        }

        /// <summary>Drains one block scan: the first call scans, the rest empty the queue.</summary>
        static List<string> ScanBlock(FolderMonitor monitor)
        {
            // GetNextFile is called before the count is checked because the queue is empty until
            // that first call runs the scan.
            var files = new List<string> { monitor.GetNextFile() };
            while (monitor.GetFileCount() > 0)
                files.Add(monitor.GetNextFile());
            return files;
        }

        internal static bool WaitFor(Func<bool> condition, int seconds = 10)
        {
            // Polls every 50 ms until the deadline, so the default 10 seconds allows about 200
            // tries. One last check after the deadline counts a condition that became true during
            // the final sleep.
            for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(50))
                if (condition())
                    return true;
            return condition();
        }

        /// <summary>
        /// Runs once without subfolders and once with them. d.txt must never appear, and ".PDF" and
        /// ".Pdf" must match "pdf". Both lists are sorted because the scan order is not part of the
        /// contract.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void BlockScanFiltersExtensionsIgnoringCaseAndFollowsSubfolders(bool subfolders)
        {
            string upper = Touch("a.PDF"), lower = Touch("b.pdf"), nested = Touch(Path.Combine("sub", "c.Pdf"));
            Touch("d.txt");
            var monitor = new FolderMonitor { RootFolder = root, Extensions = new[] { "pdf" }, Subfolders = subfolders };
            monitor.Start();

            var expected = subfolders ? new[] { upper, lower, nested } : new[] { upper, lower };
            Assert.Equal(expected.OrderBy(f => f), ScanBlock(monitor).OrderBy(f => f));
        }

        [Fact]
        public void BlockScanKeepsABusyFileQueuedAndDropsADeletedOne()
        {
            string file = Touch("busy.pdf");
            var monitor = new FolderMonitor { RootFolder = root };
            monitor.Start();

            // Opening the file with FileShare.None makes it busy. GetNextFile must then return ""
            // and keep it queued (count 1), and the same path must come out once the stream is
            // closed.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
                Assert.Equal("", monitor.GetNextFile());
                Assert.Equal(1, monitor.GetFileCount());
            }
            Assert.Equal(file, monitor.GetNextFile());

            // Queued again by the next scan, then deleted before it is handed out: it leaves the
            // queue, so the scan after finds the new file.
            using (new FileStream(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                Assert.Equal("", monitor.GetNextFile());
            File.Delete(file);
            string next = Touch("next.pdf");
            Assert.Equal("", monitor.GetNextFile());
            Assert.Equal(next, monitor.GetNextFile());
        }

        [Fact]
        public void WatchingQueuesAFileWrittenAfterStart()
        {
            // This file exists before Start, so a watching monitor must not queue it through
            // events.
            string missed = Touch("missed.pdf");
            var monitor = new FolderMonitor { RootFolder = root, MonitorType = FolderMonitorType.FileSystemEvents };
            monitor.Start();
            Assert.Equal("", monitor.GetNextFile());

            string file = Touch("new.pdf");

            // Watcher events arrive on another thread, so the count is polled rather than read
            // once.
            Assert.True(WaitFor(() => monitor.GetFileCount() > 0));
            Assert.Equal(file, monitor.GetNextFile());
            // Deleting the new file leaves missed.pdf as the only file left to find after the
            // simulated error.
            File.Delete(file);

            // A watcher error, such as an overflow of its buffer, loses events: the files they
            // missed are queued all the same.
            var watcher = (FileSystemWatcher)typeof(FolderMonitor).GetField("watcher", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(monitor);
            typeof(FileSystemWatcher).GetMethod("OnError", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(watcher, new object[] { new ErrorEventArgs(new InternalBufferOverflowException()) });
            Assert.Equal(missed, monitor.GetNextFile());
            Assert.Equal(0, monitor.GetFileCount());
        }

        [Fact]
        public void StartRejectsAMissingOrUnsetRoot()
        {
            // The messages are compared word for word, so rewording them breaks this test.
            var unset = Assert.Throws<ProcessingFrameworkException>(() => new FolderMonitor().Start());
            Assert.Equal("The root folder of the monitor is not set.", unset.Message);

            var missing = Assert.Throws<ProcessingFrameworkException>(
                () => new FolderMonitor { RootFolder = Path.Combine(root, "none") }.Start());
            Assert.Equal("The root folder of the monitor does not exist.", missing.Message);
        }

        [Fact]
        public void IsFileInRootTellsRootFilesFromSubfolderFiles()
        {
            // The root has a trailing backslash and an upper-case drive letter, so a match on
            // "c:\in\a.txt" shows that both are ignored.
            var monitor = new FolderMonitor { RootFolder = @"C:\in\" };
            Assert.True(monitor.IsFileInRoot(@"c:\in\a.txt"));
            Assert.False(monitor.IsFileInRoot(@"c:\in\sub\a.txt"));
        }

        [Fact]
        public void ParallelProcessingHandsEveryFileOnWithinMaxThreads()
        {
            // Eight files handled two at a time with a 100 ms pause take about 400 ms, well inside
            // WaitFor's 10 seconds.
            var expected = Enumerable.Range(0, 8).Select(i => Touch(i + ".pdf")).ToList();
            var seen = new List<string>();
            int running = 0, peak = 0;
            var processing = new ParallelProcessing
            {
                MaxThreads = 2,
                MonitoredFolders = new[] { new FolderMonitor { RootFolder = root } },
                ProcessingFunction = (monitor, file) =>
                {
                    // The peak is taken from the incremented count under the list's lock, so
                    // overlapping calls show up as 2.
                    int now = Interlocked.Increment(ref running);
                    lock (seen) { seen.Add(file); peak = Math.Max(peak, now); }
                    Thread.Sleep(100);
                    // The file is deleted so a later block scan cannot hand it out again and add a
                    // duplicate to seen.
                    File.Delete(file);
                    Interlocked.Decrement(ref running);
                }
            };

            processing.Start();
            Assert.True(WaitFor(() => { lock (seen) return seen.Count >= expected.Count; }));
            processing.Stop(5);

            Assert.Equal(expected.OrderBy(f => f), seen.OrderBy(f => f));
            Assert.InRange(peak, 1, 2);
        }

        [Fact]
        public void ParallelProcessingRejectsMisuse()
        {
            var processing = new ParallelProcessing { MonitoredFolders = new[] { new FolderMonitor { RootFolder = root } } };
            processing.ProcessingFunction = (monitor, file) => { };
            // Stop before Start must throw. After Start, a second Start and Stop(4) must throw,
            // while Stop(5) must succeed.
            Assert.Throws<InvalidOperationException>(() => processing.Stop(5));

            processing.Start();
            Assert.Throws<InvalidOperationException>(() => processing.Start());
            Assert.Throws<InvalidOperationException>(() => processing.Stop(4));
            processing.Stop(5);
        }

        [Fact]
        public void LogWritesEntriesWithTheirHeaderClearsABigLogAndInitializesOnce()
        {
            string log = Path.Combine(root, "test.log");
            // A 2048-byte file with MaxLogSize set to 1 counts as too big, so Init must clear it;
            // StartsWith("[") below confirms that no 'x' is left.
            File.WriteAllText(log, new string('x', 2048));
            long maxLogSize = ThreadSafeLog.MaxLogSize;
            ThreadSafeLog.MaxLogSize = 1;
            try
            {
                // Written before Init, the entry must still reach the file once Init names it.
                ThreadSafeLog.WriteEntry("entry {0}", 42);
                ThreadSafeLog.Init(log);

                // Reading while the writer holds the file fails; the next look tries again.
                Assert.True(WaitFor(() => { try { return File.ReadAllText(log).Contains("entry 42"); } catch (IOException) { return false; } }));
            }
            finally
            {
                // MaxLogSize is static, so it is restored even when the wait fails.
                ThreadSafeLog.MaxLogSize = maxLogSize;
            }
            string text = File.ReadAllText(log);
            Assert.Contains("[" + Environment.MachineName + "][" + Environment.UserName + "]\r\nentry 42", text);
            Assert.StartsWith("[", text);
            // A second Init must throw, since the log is set up only once.
            Assert.Throws<InvalidOperationException>(() => ThreadSafeLog.Init(log));
        }

        [Fact]
        public void ServiceStatusMonNeedsAServiceName()
        {
            // SvcName is static and may be set elsewhere, so it is cleared before checking that
            // Init refuses to run without it.
            ServiceStatusMon.SvcName = null;
            Assert.Throws<InvalidOperationException>(() => ServiceStatusMon.Init());
        }
    }
}

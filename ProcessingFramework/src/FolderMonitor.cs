using System;
using System.IO;
using System.Collections.Generic;
using ProcessingFramework.Properties;

namespace ProcessingFramework
{
    /// <summary>
    /// Represents the policy for folder monitoring
    /// </summary>
    public class FolderMonitor
    {
        /// <summary>
        /// Get or sets the monitoring type
        /// </summary>
        public FolderMonitorType MonitorType { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates the process subfolders or not
        /// </summary>
        public bool Subfolders { get; set; }

        /// <summary>
        /// Gets or sets the root folder
        /// </summary>
        public string RootFolder { get; set; }

        /// <summary>
        /// Gets the file extensions allowed for processing
        /// </summary>
        public string[] Extensions { get; set; }

        /// <summary>
        /// Gets the file-system watcher, in charge of monitoring
        /// </summary>
        FileSystemWatcher watcher = null;

        /// <summary>
        /// Gets the queue used to store the files
        /// </summary>
        Queue<string> fileQueue = new Queue<string>();

        /// <summary>
        /// Gets or sets the maximal number of files read from the folder per block
        /// </summary>
        public int BlockSize { get; set; }

        /// <summary>
        /// Gets or sets an object linked for this monitor
        /// </summary>
        public object Data { get; set; }

        /// <summary>
        /// Creates the default policy
        /// </summary>
        public FolderMonitor()
        {
            // Defaults to block scanning, so a monitor scans its root on demand unless switched to
            // file-system events.
            this.MonitorType = FolderMonitorType.FileBlocks;
            // An empty extension list means every file matches, in both scanning and watching.
            this.Extensions = new string[0];
            this.RootFolder = "";
            this.Subfolders = false;
            // Upper bound for one scan; GetFiles stops once the queue holds more than this, so one
            // block can be BlockSize + 1 files.
            this.BlockSize = 1000;
        }

        /// <summary>
        /// Creates the lower filter from the extensions
        /// </summary>
        /// <returns></returns>
        Dictionary<string, string> CreateLowerFilter()
        {
            // Keys are lower-cased so matching ignores case; a duplicate extension in a different
            // case overwrites the earlier entry.
            Dictionary<string, string> ret = new Dictionary<string, string>();
            foreach (string s in this.Extensions)
                ret[s.ToLower()] = s;
            return ret;
        }

        /// <summary>
        /// Gets the monitored files, and fills the queue
        /// </summary>
        /// <param name="folder"></param>
        void GetFiles(string folder)
        {
            // Для начала обработки надо получить все файлы в директории
            Dictionary<string, string> filter = CreateLowerFilter();

            // Directory.GetFiles lists the whole tree before filtering, so the block limit caps
            // the queue, not the time spent listing.
            string[] files = this.Subfolders ?
                Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories) :
                Directory.GetFiles(folder);

            foreach (string fName in files)
            {
                // Extensions are compared without the dot, so "TXT" in Extensions matches "a.txt";
                // files with no extension give "" and match only if "" is listed.
                string ext = Path.GetExtension(fName).TrimStart(new char[] { '.' })
                    .ToLower();

                // Scanned files are enqueued without a duplicate check; a block scan runs only
                // when the queue is empty.
                if (filter.Count == 0 || filter.ContainsKey(ext))
                {
                    this.fileQueue.Enqueue(fName);

                    // Проверим, не достигли ли мы максимального размера блока
                    if (this.fileQueue.Count > this.BlockSize)
                        return;
                }
            }
        }

        /// <summary>
        /// Starts the monitoring
        /// </summary>
        public void Start()
        {
            try
            {
                if (String.IsNullOrEmpty(this.RootFolder))
                    throw new ProcessingFrameworkException(Resources.strRootFolderNotSet);

                if (!Directory.Exists(this.RootFolder))
                    throw new ProcessingFrameworkException(Resources.strRootFoolderNotExists);

                // The watcher is created for both monitor types, but events are enabled only for
                // FileSystemEvents. The one of an earlier Start is disposed first.
                if (watcher != null)
                    watcher.Dispose();
                watcher = new FileSystemWatcher(this.RootFolder);
                // Created files are reported through Changed when their size or write time
                // changes; no Created handler is attached.
                watcher.NotifyFilter = NotifyFilters.Size | NotifyFilters.LastWrite | NotifyFilters.CreationTime;
                watcher.IncludeSubdirectories = this.Subfolders;

                // Events arrive on thread-pool threads; AddToQueue is synchronized and skips paths
                // already queued.
                watcher.Changed += (object sender, FileSystemEventArgs e) =>
                {
                    try
                    {
                        if (e.ChangeType == WatcherChangeTypes.Changed ||
                            e.ChangeType == WatcherChangeTypes.Created)
                        {
                            Dictionary<string, string> filter = this.CreateLowerFilter();
                            if (filter.Count == 0 ||
                                filter.ContainsKey(Path.GetExtension(e.FullPath).TrimStart(new char[] { '.' }).ToLower()))
                            {
                                AddToQueue(e.FullPath);
                            }
                        }
                    }
                    catch { }
                };

                // A watcher error such as a buffer overflow loses events, so every matching file
                // in the root is queued; AddToQueue skips those already queued.
                watcher.Error += (object sender, ErrorEventArgs e) =>
                {
                    try
                    {
                        Dictionary<string, string> filter = this.CreateLowerFilter();
                        foreach (string fName in Directory.GetFiles(this.RootFolder, "*.*",
                            this.Subfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
                        {
                            if (filter.Count == 0 ||
                                filter.ContainsKey(Path.GetExtension(fName).TrimStart(new char[] { '.' }).ToLower()))
                            {
                                AddToQueue(fName);
                            }
                        }
                    }
                    catch { }
                };

                // Если мы обрабатываем события, то запустим обработку
                if (this.MonitorType == FolderMonitorType.FileSystemEvents)
                {
                    watcher.EnableRaisingEvents = true;
                }
                else
                {
                    // Иначе выключим.
                    watcher.EnableRaisingEvents = false;
                }
            }
            catch (ProcessingFrameworkException ex)
            {
                // Rethrowing this way resets the stack trace of the framework's own exceptions.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other failure, e.g. an access error on the root folder, is wrapped with the
                // unknown-error message.
                throw new ProcessingFrameworkException(Resources.strUnknownErr, ex);
            }
        }

        /// <summary>
        /// Checks if the file can be opened in write mode (no other program or process
        /// use this file)
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        bool TryWrite(string file)
        {
            try
            {
                /// Откроем файл в режиме записи, чтобы проверить, не захвачен ли
                /// он другим процессом
                using (FileStream s = new FileStream(file, FileMode.Open, FileAccess.ReadWrite))
                {
                    s.Close();

                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Safely adds a file to the queue
        /// </summary>
        /// <param name="file"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        void AddToQueue(string file)
        {
            try
            {
                // Queue.Contains is a linear scan, so each event costs time proportional to the
                // queue length.
                if (!fileQueue.Contains(file))
                    fileQueue.Enqueue(file);
            }
            catch { }
        }

        /// <summary>
        /// Thread-safe method to get a next file
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public string GetNextFile()
        {
            try
            {
                // In block mode an empty queue triggers a fresh scan; in event mode only the
                // watcher refills it.
                if (fileQueue.Count == 0)
                {
                    if (this.MonitorType == FolderMonitorType.FileBlocks)
                        GetFiles(this.RootFolder);
                }

                if (fileQueue.Count > 0)
                {
                    string file = this.fileQueue.Dequeue();
                    
                    // Проверим, доступен ли файл для записи. Для этого надо убедиться
                    // что мы можем его открыть в режиме записи. Если файл открыть невозможно,
                    // мы не отдадим его и положим в очередь.
                    if (!TryWrite(file))
                    {
                        // Вернем файл в очередь и перейдем к следующему. A file deleted
                        // meanwhile is dropped, so the queue can empty and the next scan run.
                        if (File.Exists(file))
                            fileQueue.Enqueue(file);
                        // "" means no file is ready now, not that the queue is empty.
                        return "";
                    }

                    return file;
                }

                return "";
            }   
            catch
            {
                // Any failure, including a scan error, is reported as "" and the queue keeps
                // whatever it already held.
                return "";
            }
        }

        /// <summary>
        /// Returns the count of files for processing
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public int GetFileCount()
        {
            return this.fileQueue.Count;
        }

        /// <summary>
        /// Returns true only for a file directly in RootFolder, not in a subfolder. Example: root
        /// "C:\in\", file "c:\in\a.txt" leaves "a.txt", which equals the file name.
        /// </summary>
        public bool IsFileInRoot(string filePath)
        {
            string root = this.RootFolder.TrimEnd(new char[] { '\\' }).ToLower();
            string file = filePath.ToLower();
            // Matches the root anywhere in the path, case-insensitively; a path merely containing
            // the root text also passes.
            int indx = file.IndexOf(root);
            if (indx < 0)
                return false;
            else
            {
                file = file.Substring(root.Length + indx).TrimStart(new char[] { '\\' });
                string rootFileName = Path.GetFileName(filePath).ToLower();
                return file == rootFileName;
            }
        }

        /// <summary>
        /// Stops the monitor
        /// </summary>
        internal void Stop()
        {
            try
            {
                // Only disables events; the queue keeps its files.
                if (this.watcher != null)
                    this.watcher.EnableRaisingEvents = false;
            }
            catch { }
        }
    }
}

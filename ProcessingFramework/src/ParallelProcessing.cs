using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using ProcessingFramework.Properties;

namespace ProcessingFramework
{
    /// <summary>
    /// Класс, отвечающий за параллельную обработку файлов из отслеживаемых папок
    /// </summary>
    public class ParallelProcessing
    {
        /// <summary>
        /// Gets or sets the maximal count of processing threads
        /// </summary>
        public int MaxThreads { get; set; }

        /// <summary>
        /// Gets the count of running threads
        /// </summary>
        /// <returns></returns>
        public int GetRunningThreads()
        {
            return this.runningThreads;
        }

        /// <summary>
        /// This function is called when the processing of some file needs to be started
        /// </summary>
        public ParallelProcessingFunctionDelegate ProcessingFunction = null;

        /// <summary>
        /// Gets the list of monitored folders
        /// </summary>
        public FolderMonitor[] MonitoredFolders { get; set; }

        /// <summary>
        /// Represents the flag that indicates the abort process
        /// </summary>
        public bool CancellationPending { get; private set; }

        /// <summary>
        /// Represents the amount of running threads
        /// </summary>
        int runningThreads = 0;

        /// <summary>
        /// Возвращает общее количество файлов, ожидающих обработки
        /// </summary>
        /// <returns></returns>
        public int GetFilesCount()
        {
            try
            {
                int ret = 0;
                // Throws into the catch and returns 0 while MonitoredFolders is null.
                foreach (FolderMonitor fm in this.MonitoredFolders)
                {
                    ret += fm.GetFileCount();
                }

                return ret;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Represents the synchronization primitive used to limit the
        /// number of threads
        /// </summary>
        Semaphore sema = null;

        Thread thread = null;

        /// <summary>
        /// Creates the synchronized monitoring object
        /// </summary>
        public ParallelProcessing()
        {
            // Also the semaphore size fixed at Start; later changes take effect only after Stop
            // and Start.
            this.MaxThreads = 5; // The not-very-optimal solution
            this.CancellationPending = false;
        }

        /// <summary>
        /// Safely adds a thread to the collection of executed threads
        /// </summary>
        /// <param name="th"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        void AddThread(Thread th)
        {
            try
            {
                threads.Add(th);
            }
            catch { }
        }

        /// <summary>
        /// Aborts the thread without blocking
        /// </summary>
        /// <param name="th"></param>
        void AbortThread(Thread th)
        {
            // Thread.Abort raises ThreadAbortException in the target; exceptions from Abort itself
            // are swallowed.
            try
            {
                th.Abort();
            }
            catch { }
        }

        /// <summary>
        /// Removes the thread from the list
        /// </summary>
        /// <param name="th"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        void RemoveThread(Thread th)
        {
            try
            {
                threads.Remove(th);
            }
            catch { }
        }

        /// <summary>
        /// Safely abort the all threads
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        void AbortThreadAll()
        {
            // Synchronized with RemoveThread, so finishing workers cannot change the list during
            // this loop.
            foreach (Thread th in threads)
            {
                AbortThread(th);
            }

            threads.Clear();
        }

        /// <summary>
        /// Safely cleard the thread list
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        void ClearThreads()
        {
            try
            {
                threads.Clear();
            }
            catch { }
        }

        /// <summary>
        /// Gets the count of running threads
        /// </summary>
        /// <returns></returns>
        int GetRunningThreadsCount()
        {
            return this.runningThreads;
        }

        class ProcThreadData
        { 
            public FolderMonitor MonitoredFolder { get; set; }
            public string File { get; set; }
            public System.Threading.Thread Thread { get; set; }
        }

        /// <summary>
        /// Starts the file processing
        /// </summary>
        /// <param name="monitoredFolder"></param>
        /// <param name="file"></param>
        bool ProcessAsync(FolderMonitor monitoredFolder, string file)
        {
            try
            {
                // Блокируем поток на семафоре до его освобождения остальными
                // потоками
                if (!sema.WaitOne(1000, true))
                    return false;

                // Counted before the thread starts so MainThread never sees zero while a worker is
                // being launched.
                Interlocked.Increment(ref this.runningThreads);

                Thread th = new Thread(new ParameterizedThreadStart(this.ProcThread));
                th.IsBackground = true;
                // Запомним ссылку на поток
                // Listed before it starts, so a worker that finishes at once cannot remove itself
                // before it is added.
                AddThread(th);
                // The thread passes its own reference so the worker can remove itself from the
                // list when done.
                th.Start(new ProcThreadData { File = file, MonitoredFolder = monitoredFolder, Thread = th });

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the list of running threads
        /// </summary>
        List<Thread> threads = new List<Thread>();
        
        void ProcThread(object data)
        {
            ProcThreadData ctx = data as ProcThreadData;

            try
            {
                try
                {
                    // Exceptions from ProcessingFunction are swallowed; a failed file is not
                    // re-queued.
                    this.ProcessingFunction(ctx.MonitoredFolder, ctx.File);
                }
                catch
                {
                }
            }
            finally
            {
                // Each cleanup step is guarded separately so the semaphore is still released if an
                // earlier step fails.
                try
                {
                    Interlocked.Decrement(ref this.runningThreads);
                }
                catch { }

                try
                {
                    RemoveThread(ctx.Thread);
                }
                catch { }

                try
                {
                    // Balances the WaitOne in ProcessAsync; skipping it would shrink the pool by
                    // one for good.
                    sema.Release();
                }
                catch { }
            }
        }

        void MainThread(object data)
        {
            int counter = 0;

            /// Collect the garbage before start, be sure no memory leaks.
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.WaitForFullGCComplete();
            }
            catch { }

            // CancellationPending is set only by Stop; folders are polled in turn, one file per
            // folder per pass.
            while (!this.CancellationPending)
            {
                for (int i = 0; i < this.MonitoredFolders.Length; i++)
                {
                    if (this.CancellationPending)
                        break;

                    try
                    {
                        string file = "";
                        if (MonitoredFolders[i].GetFileCount() > 0)
                        {
                            // В этой ситуации нам просто нужно забрать файл из коллекции обработки.
                            file = MonitoredFolders[i].GetNextFile();
                        }
                        else
                        {
                            // В этой ситуации нам нужно дождаться, когда количество файлов накопится
                            // до максимального значения, так что получим файлы только если нету
                            // обработчиков
                            if (runningThreads == 0)
                            {
                                file = MonitoredFolders[i].GetNextFile();
                            }
                        }

                        // We have no more files to process
                        if (string.IsNullOrEmpty(file))
                        {
                            Thread.Sleep(100);
                            continue;
                        }

                        // Retries until a slot is free; on cancellation the file was already
                        // dequeued and is dropped.
                        while (!ProcessAsync(MonitoredFolders[i], file))
                        {
                            if (CancellationPending)
                                break;

                            Thread.Sleep(50);
                        }

                        if (this.CancellationPending)
                            break;
                    }
                    catch
                    {
                        Thread.Sleep(100);
                        if (this.CancellationPending)
                            break;
                    }
                }

                Thread.Sleep(100);

                // Collect the garbage periodically
                if (++counter > 111)
                {
                    try
                    {
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.WaitForFullGCComplete();
                    }
                    catch { }

                    counter = 0;
                }
            }
        }

        public void Start()
        {
            // Start may be called only once per Stop; both fields are reset only by Stop.
            if (this.sema != null || this.thread != null)
                throw new InvalidOperationException(Resources.strParallelProcessingAlreadyStarted);

            foreach (ProcessingFramework.FolderMonitor mon in this.MonitoredFolders)
            {
                // Monitors start before the dispatcher, so their validation errors surface here
                // and nothing else has started.
                mon.Start();
            }

            this.CancellationPending = false;
            // Initial and maximum count are both MaxThreads, so all slots start free.
            this.sema = new Semaphore(this.MaxThreads, this.MaxThreads);
            thread = new Thread(new ParameterizedThreadStart(this.MainThread));
            thread.IsBackground = true;
            thread.Start();
        }

        public void Stop(int timeOutSec)
        {
            if (this.sema == null || this.thread == null)
                throw new InvalidOperationException(Resources.strParallelProcessingNotStarted);

            // The timeout is in seconds and must be at least 5.
            if (timeOutSec < 5)
                throw new InvalidOperationException(Resources.strTimeoutSmall);

            foreach (ProcessingFramework.FolderMonitor mon in this.MonitoredFolders)
            {
                mon.Stop();
            }

            this.CancellationPending = true;

            // Ждем завершения всех потоков
            try
            {
                // timeOutSec * 100 checks of 10 ms each give about timeOutSec seconds of waiting
                // for workers.
                for (int i = 0; i < timeOutSec * 100; i++)
                {
                    Thread.Sleep(10);
                    
                    if (GetRunningThreadsCount() == 0)
                        break;
                }

                // Прерываем все потоки.
                AbortThread(this.thread);
                // Workers still running after the timeout are aborted.
                AbortThreadAll();
            }
            catch
            {
            }

            this.thread = null;

            try
            {

                // Workers aborted earlier may still call Release; that failure is swallowed in
                // ProcThread.
                sema.Close();
            }
            catch
            {
            }
            finally
            {
                sema = null;
            }
        }
    }
}

using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;

namespace ProcessingFramework
{
    /// <summary>
    /// Callers queue entries in memory; one background thread appends them to LogPath every two
    /// seconds.
    /// </summary>
    public static class ThreadSafeLog
    {
        /// <summary>
        /// Gets or sets the flag that indicates the program should write the user name
        /// </summary>
        public static bool WriteUserName { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates the program should write the work station name
        /// </summary>
        public static bool WriteWSName { get; set; }

        /// <summary>
        /// Gets or sets the flag that indicates the program should write the timestamp
        /// </summary>
        public static bool WriteTimeStamp { get; set; }

        /// <summary>
        /// Represnets the log entry
        /// </summary>
        class Entry 
        {
            /// <summary>
            /// Gets or sets the timestamp of entry
            /// </summary>
            public DateTime Timestamp { get; set; }

            /// <summary>
            /// Gets or sets the name of current user
            /// </summary>
            public string UserName { get; set; }

            /// <summary>
            /// Gets or sets the name of current work station
            /// </summary>
            public string WSName { get; set; }

            /// <summary>
            /// Indicates that the program should write the timestamp
            /// </summary>
            public bool WriteTimeStamp { get; set; }

            /// <summary>
            /// Indicates that the program should write the user name
            /// </summary>
            public bool WriteUserName { get; set; }

            /// <summary>
            /// Indicates that the program should write the work station name
            /// </summary>
            public bool WriteWSName { get; set; }            

            /// <summary>
            /// Get or sets the messsage
            /// </summary>
            public string Message { get; set; }

            public Entry()
            {
                this.Timestamp = DateTime.Now;
                this.UserName = "";
                this.WSName = "";
                this.Message = "";
            }

            public override string ToString()
            {
                string s = "";
                if (this.WriteTimeStamp)
                {
                    // Invariant culture keeps the timestamp format the same on every machine.
                    s += "[" + this.Timestamp.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "]";
                }

                if (this.WriteWSName)
                {
                    s += "[" + this.WSName + "]";
                }

                if (this.WriteUserName)
                {
                    s += "[" + this.UserName + "]";
                }

                // A header, if any, goes on its own line above the message; with all flags off
                // only the message is written.
                if (!String.IsNullOrEmpty(s))
                    s += "\r\n";

                s += this.Message;

                return s;
            }
        }

        static bool autoClear = true;
        /// <summary>
        /// Limit in kilobytes; the size is checked only before writing a batch, so the file can
        /// exceed it by one batch.
        /// </summary>
        static long maxLogSizeKB = 4096;
        /// <summary>
        /// Gets the queue of entries
        /// </summary>
        static List<Entry> entries = new List<Entry>();
        static Thread writerThread = null;

        public static bool AutoClearLog
        {
            get { return ThreadSafeLog.autoClear; }
            set { ThreadSafeLog.autoClear = value; }
        }

        public static long MaxLogSize
        {
            get { return ThreadSafeLog.maxLogSizeKB; }
            set { ThreadSafeLog.maxLogSizeKB = value; }
        }

        static ThreadSafeLog()
        {        
            WriteUserName = true;
            WriteWSName = true;
            WriteTimeStamp = true;
        }

        static void AddEntry(Entry e)
        {
            lock (entries)
            {
                entries.Add(e);
            }
        }

        static Entry[] GetEntries()
        {
            lock (entries)
            {
                // Taking a copy and clearing under one lock means each entry is written once and
                // writers block only briefly.
                Entry[] e = entries.ToArray();
                entries.Clear();
                return e;
            }
        }

        static void WriterThreadProc()
        {
            try
            {
                while (true)
                {
                    try
                    {
                        Entry[] e = GetEntries();
                        if (e.Length > 0)
                        {
                            // Written at its end, not in append mode, which cannot truncate;
                            // the file is opened and closed per batch so other readers can open
                            // it between writes.
                            using (StreamWriter w = new StreamWriter(new FileStream(LogPath, FileMode.OpenOrCreate, FileAccess.Write)))
                            {
                                w.BaseStream.Seek(0, SeekOrigin.End);

                                // autoclear big log
                                if (AutoClearLog && w.BaseStream.Length / 1024 > MaxLogSize)
                                {
                                    w.BaseStream.SetLength(0);
                                    w.BaseStream.Seek(0, SeekOrigin.Begin);
                                }

                                foreach (Entry ent in e)
                                {
                                    w.Write(ent.ToString());
                                    w.WriteLine();
                                }
                                
                                w.Flush();
                                w.Close();
                            }
                        }
                    }
                    catch (ThreadAbortException)
                    {
                        return;
                    }
                    catch { }

                    // Entries queued in the last two seconds before process exit are never
                    // written, as the thread is a background thread.
                    Thread.Sleep(2000);
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch { }
        }

        public static string LogPath { get; private set; }

        /// <summary>
        /// May be called only once per process; until then entries only pile up in memory.
        /// </summary>
        public static void Init(string logPath)
        {
            if (String.IsNullOrEmpty(logPath))
                throw new ArgumentNullException("logPath");

            if (!String.IsNullOrEmpty(LogPath))
                throw new InvalidOperationException("Failed to initialize log. The log already was initialized.");

            LogPath = logPath;

            writerThread = new Thread(new ThreadStart(WriterThreadProc));
            writerThread.SetApartmentState(ApartmentState.STA);
            writerThread.IsBackground = true;

            writerThread.Start();
        }

        public static void WriteEntry(string message, bool writeTimestamp, bool writeWSName, bool writeUserName)
        {            
            Entry ent = new Entry
            {
                Message = message,
                WSName = Environment.MachineName,
                UserName = Environment.UserName,
                WriteTimeStamp = writeTimestamp,
                WriteUserName = writeUserName,
                WriteWSName = writeWSName
            };

            AddEntry(ent);
        }

        public static void WriteEntry(string message)
        {
            ThreadSafeLog.WriteEntry(message, WriteTimeStamp, WriteWSName, WriteUserName);
        }

        /// <summary>
        /// String.Format throws FormatException on a bad format string, before anything is queued.
        /// </summary>
        public static void WriteEntry(string format, params object[] parms)
        {
            string mes = String.Format(format, parms);
            WriteEntry(mes);
        }
    }
}

// Stand-in for NETCommon.App.OneInstance2 of the maker's shared library NETCommon, which cannot be had
// here: only the members the UI calls.
using System;
using System.Threading;

namespace NETCommon.App
{
    /// <summary>
    /// Tells whether another instance of the same name already runs, through a named mutex that
    /// the first instance holds until Dispose.
    /// </summary>
    public class OneInstance2 : IDisposable
    {
        readonly Mutex mutex;
        readonly bool owned;

        public OneInstance2(string name)
        {
            mutex = new Mutex(true, name, out owned);
        }

        /// <summary>
        /// Returns true when another instance of this name already runs
        /// </summary>
        public bool ProcessOneInstance()
        {
            return !owned;
        }

        public void Dispose()
        {
            if (owned)
                mutex.ReleaseMutex();
            mutex.Close();
        }
    }
}

// Stand-in for NETCommon.App.OneInstance2 of the maker's shared library NETCommon, which cannot be had
// here: only the members the UI calls.
using System;
using System.IO;

namespace NETCommon.App
{
    /// <summary>
    /// Tells whether another instance of the same name already runs for the same user, through a lock
    /// on the first byte of a file of that name and the user's in the temporary folder, which the
    /// first instance holds until Dispose.
    /// </summary>
    public class OneInstance2 : IDisposable
    {
        readonly FileStream file;
        readonly bool owned;

        public OneInstance2(string name)
        {
            file = new FileStream(Path.Combine(Path.GetTempPath(), name + "_" + Environment.UserName),
                FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            try
            {
                file.Lock(0, 1);
                owned = true;
            }
            catch (IOException)
            {
                owned = false;
            }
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
                file.Unlock(0, 1);
            file.Close();
        }
    }
}

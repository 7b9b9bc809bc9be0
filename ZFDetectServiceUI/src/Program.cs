/*
 * Enables visual styles, then runs MainForm unless the instance check under a fixed name says to
 * stop.
 */
using System;
using System.Windows.Forms;
using NETCommon.App;

namespace ZFDetectServiceUI
{
    static class Program
    {
        /// <summary>
        /// Application entry point.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            using (OneInstance2 oneinst = new OneInstance2("ZFDetect_Service"))
            {
                // A true result ends Main without opening a form.
                if (oneinst.ProcessOneInstance())
                    return;

                Application.Run(new MainForm());
            }
        }
    }
}

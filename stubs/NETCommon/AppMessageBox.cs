// Stand-in for NETCommon.UI.Utils.AppMessageBox of the maker's shared library NETCommon, which cannot
// be had here: only the members the UI calls.
using System.Windows.Forms;

namespace NETCommon.UI.Utils
{
    /// <summary>
    /// Message boxes under the application's caption.
    /// </summary>
    public static class AppMessageBox
    {
        /// <summary>
        /// Gets or sets the caption of every message box
        /// </summary>
        public static string Caption { get; set; }

        /// <summary>
        /// Asks a Yes/No question and returns the answer
        /// </summary>
        public static DialogResult AskYesNo(string text)
        {
            return MessageBox.Show(text, Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}

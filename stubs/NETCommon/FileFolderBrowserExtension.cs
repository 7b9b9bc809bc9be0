// Stand-in for NETCommon.FileFolderBrowserExtension of the maker's shared library NETCommon, which
// cannot be had here: only the members the UI's designer sets. The designer leaves Button and
// TextBox empty, so nothing is browsed through it.
using System.Windows.Forms;

namespace NETCommon
{
    /// <summary>
    /// What a browse button asks for.
    /// </summary>
    public enum FileFolderBrowserExtensionType
    {
        FolderBrowser
    }

    /// <summary>
    /// Joins a browse button to the text box that takes the chosen path.
    /// </summary>
    public class FileFolderBrowserExtension
    {
        public Button Button { get; set; }

        public TextBox TextBox { get; set; }

        public string Filter { get; set; }

        public FileFolderBrowserExtensionType Type { get; set; }
    }
}

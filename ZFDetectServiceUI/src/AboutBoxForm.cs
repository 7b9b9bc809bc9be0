/*
 * Shows a fixed-size dialog whose shared about control gets the logo, product name, web and
 * support addresses; OK closes it through its DialogResult.
 */
using System.Windows.Forms;
using NETCommon.UI.Controls;

namespace ZFDetectServiceUI
{
    /// <summary>
    /// About box.
    /// </summary>
    public partial class AboutBoxForm : Form
    {
        /// <summary />
        public AboutBoxForm()
        {
            InitializeComponent();

            commonAboutControl1.SetLogo(Properties.Resources.zf);
            commonAboutControl1.Init(
                "ZFDetect Service", "www.vendor.example", "support@vendor.example");
        }
    }
}

// Stand-in for NETCommon.UI.Controls.CommonAboutControl of the maker's shared library NETCommon, which
// cannot be had here: only the members the UI calls.
using System.Drawing;
using System.Windows.Forms;

namespace NETCommon.UI.Controls
{
    /// <summary>
    /// About box content: the logo, the product name with the program's version, the web and
    /// support addresses.
    /// </summary>
    public class CommonAboutControl : UserControl
    {
        readonly PictureBox logo = new PictureBox { Location = new Point(0, 0), Size = new Size(64, 64), SizeMode = PictureBoxSizeMode.Zoom };
        readonly Label product = new Label { Location = new Point(76, 0), AutoSize = true, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        readonly Label web = new Label { Location = new Point(76, 30), AutoSize = true };
        readonly Label email = new Label { Location = new Point(76, 52), AutoSize = true };

        public CommonAboutControl()
        {
            Controls.AddRange(new Control[] { logo, product, web, email });
        }

        public void SetLogo(Image image)
        {
            logo.Image = image;
        }

        public void Init(string productName, string webAddress, string supportAddress)
        {
            product.Text = productName + " " + Application.ProductVersion;
            web.Text = webAddress;
            email.Text = supportAddress;
        }
    }
}

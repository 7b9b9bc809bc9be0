using System;
using System.Windows.Forms;

namespace ProcessingFramework.Services
{
    /// <summary>
    /// Dialog that sets the Windows account a service logs on as
    /// </summary>
    public partial class ServiceAccountForm : Form
    {
        /// <summary>
        /// Gets or sets the name of the service whose account is shown and changed
        /// </summary>
        public string ServiceName { get; set; }

        public ServiceAccountForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the account the service logs on as now
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            string account = null;
            try
            {
                using (SCM scm = new SCM())
                    account = scm.GetServiceAccount(this.ServiceName);
            }
            catch { }

            // null when the service manager cannot be asked or does not know the service.
            labelCurrentAccount.Text = account ?? "(could not be read)";
            textBoxAccount.Text = account ?? "";
        }

        /// <summary>
        /// Applies the account; the dialog closes only when the change succeeds
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            bool changed = false;
            try
            {
                using (SCM scm = new SCM())
                    changed = scm.ChangeServiceAccount(this.ServiceName, textBoxAccount.Text, textBoxPassword.Text);
            }
            catch { }

            if (changed)
                this.DialogResult = DialogResult.OK;
            else
                MessageBox.Show("The service account could not be changed.",
                    "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
}

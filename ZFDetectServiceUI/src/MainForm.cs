/*
 * Lets the user edit four folders and two options kept under a LocalMachine registry key, start
 * and stop a service, and follow its state from a tray icon. The constructor sets the service
 * name, links the tray menu to the toolbar, hooks Idle and registers controls with wcc so any edit
 * marks the settings unsaved. OnLoad fills the controls from the registry and SaveSettings writes
 * them back; both then clear that flag. Application_Idle enables buttons from service state and
 * the flag, and swaps the tray icon. Starting the service, and closing with unsaved edits, go
 * through SaveSettings and stop if it fails.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using NETCommon.UI.Utils;
using NETCommon.App;
using ProcessingFramework.Services;

namespace ZFDetectServiceUI
{
    /// <summary>
    /// Service starter main window.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Each form run separate.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            // some texts
            AppMessageBox.Caption = "ZFDetect Service";
            // The name must be set before Init, and btnServiceAccount_Click reuses it.
            ServiceStatusMon.SvcName = "ZFDetectSvc";
            ServiceStatusMon.Init();

            // menu
            btnStartService.EnabledChanged += (sender, e) => mnuStartService.Enabled = btnStartService.Enabled;
            // The tray items copy the toolbar buttons' Enabled state, which Application_Idle sets;
            // their clicks re-check it and run the toolbar handler via PerformClick.
            btnStopService.EnabledChanged += (sender, e) => mnuStopService.Enabled = btnStopService.Enabled;
            mnuStartService.Click += (sender, e) => { if (btnStartService.Enabled) btnStartService.PerformClick(); };
            mnuStopService.Click += (sender, e) => { if (btnStopService.Enabled) btnStopService.PerformClick(); };

            // watch state
            Application.Idle += Application_Idle;

            // register controls for watching
            foreach (Control c in Controls)
            {
                // Only direct children are registered: the four text boxes and two check boxes
                // match AddControl's cases, while buttons, labels and the toolstrip are ignored.
                wcc.AddControl(c);
            }
        }

        /// <summary>
        /// Loads the current settings.
        /// </summary>
        /// <param name="e">event params</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            try
            {
                // CreateSubKey opens the key or creates it if missing; any registry error is
                // swallowed, leaving the controls as the designer set them.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(
                    @"SOFTWARE\ZFDetectService"))
                {
                    textBoxInput.Text = key.GetValue("input-folder", "").ToString();
                    textBoxZf.Text = key.GetValue("zugferd-folder", "").ToString();
                    textBoxOther.Text = key.GetValue("others-folder", "").ToString();
                    textBoxErrors.Text = key.GetValue("errors-folder", "").ToString();
                    // Only the exact string "yes" checks a box, as SaveSettings writes it; "no", a
                    // missing value or anything else leaves it unchecked.
                    checkBoxSubfolders.Checked = (key.GetValue("subfolders", "").ToString().Equals("yes"));
                    checkBoxStructure.Checked = (key.GetValue("structure", "").ToString().Equals("yes"));
                }
            }
            catch
            {
            }

            // Filling the controls above raised TextChanged and CheckedChanged, which set wcc's
            // flag; clearing it keeps freshly loaded values from counting as unsaved.
            wcc.Nochanges();
        }

        /// <summary>
        /// Enables/disables controls.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event arg</param>
        private void Application_Idle(object sender, EventArgs e)
        {
            // Errors from the status queries or icon changes are caught and ignored; the next Idle
            // event tries again.
            try
            {
                // Idle runs whenever the application finishes processing its messages, so no timer
                // is needed; if IsStopped and IsStarted are equal, both buttons end up disabled.
                btnStartService.Enabled = ServiceStatusMon.IsStopped && !ServiceStatusMon.IsStarted;
                btnStopService.Enabled = ServiceStatusMon.IsStarted && !ServiceStatusMon.IsStopped;
                // Save is enabled only after an edit since the last load or save.
                btnSaveSettings.Enabled = wcc.AreChanges();

                // Start on and stop off means stopped, the reverse means started, and both off
                // means neither, which picks the unknown_status icon and the fixed caption.
                bool stopped = btnStartService.Enabled && !btnStopService.Enabled;
                bool started = !btnStartService.Enabled && btnStopService.Enabled;
                // The tray icon and its text are replaced only when the state to show differs from
                // the one the icon already shows: under Mono each new icon raises Idle again.
                string text = stopped ? Properties.Resources.msgStop
                    : started ? Properties.Resources.msgStart : "ZFDetect Service";
                if (nif.Icon != null && nif.Text == text)
                    return;

                Icon old = nif.Icon;
                try
                {
                    if (stopped)
                    {
                        nif.Icon = Properties.Resources.stopped;
                    }
                    else if (started)
                    {
                        nif.Icon = Properties.Resources.started;
                    }
                    else
                    {
                        nif.Icon = Properties.Resources.unknown_status;
                    }
                    nif.Text = text;
                }
                finally
                {
                    old.Dispose();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Handle service start.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event params</param>
        private void btnStartService_Click(object sender, EventArgs e)
        {
            // Settings are written first so the registry holds what the form shows; if writing
            // fails, the service is not started and no balloon appears.
            if (!SaveSettings())
                return;

            // The outcome shows as a tray balloon with a 2000 ms timeout, not a message box.
            if (!ServiceStatusMon.StartService())
                nif.ShowBalloonTip(2000, "ZFDetect Service",
                    Properties.Resources.startErr, ToolTipIcon.Error);
            else
                nif.ShowBalloonTip(2000, "ZFDetect Service",
                    Properties.Resources.msgStarted, ToolTipIcon.Info);
        }

        /// <summary>
        /// Handle service stop.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event params</param>
        private void btnStopService_Click(object sender, EventArgs e)
        {
            if (!ServiceStatusMon.StopService())
                nif.ShowBalloonTip(2000, "ZFDetect Service",
                    Properties.Resources.stopErr, ToolTipIcon.Error);
            else
                nif.ShowBalloonTip(2000, "ZFDetect Service",
                    Properties.Resources.msgStopped, ToolTipIcon.Info);
        }

        /// <summary>
        /// Handle save.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event params</param>
        private void btnSaveSettings_Click(object sender, EventArgs e)
        {
            // The result is ignored here; after a failure the flag stays set and Save stays
            // enabled.
            SaveSettings();
        }

        /// <summary>
        /// Save settings.
        /// </summary>
        /// <returns></returns>
        private bool SaveSettings()
        {
            // Returns true once all six values are written. A registry error, e.g. for a user
            // without admin rights, returns false and the callers cancel.
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(
                    @"SOFTWARE\ZFDetectService"))
                {
                    key.SetValue("input-folder", textBoxInput.Text);
                    key.SetValue("zugferd-folder", textBoxZf.Text);
                    key.SetValue("others-folder", textBoxOther.Text);
                    key.SetValue("errors-folder", textBoxErrors.Text);
                    key.SetValue("subfolders", checkBoxSubfolders.Checked ? "yes" : "no");
                    key.SetValue("structure", checkBoxStructure.Checked ? "yes" : "no");
                }
            }
            catch
            {
                // Returning before Nochanges keeps the unsaved flag set after a failed write.
                return false;
            }

            wcc.Nochanges();

            return true;
        }

        /// <summary>
        /// Close handler.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event params</param>
        private void mnuExit_Click(object sender, EventArgs e)
        {
            // Close goes through OnClosing, which asks for confirmation and may cancel.
            this.Close();
        }

        /// <summary>
        /// Opens the service's log, which it writes in the programs' folder.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event params</param>
        private void mnuViewLog_Click(object sender, EventArgs e)
        {
            // The log is looked up next to this program's executable; if it is absent, a balloon
            // says so instead.
            string log = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "ZFDetectService.log");
            // On Unix the quoted path goes to xdg-open; elsewhere the path itself goes to
            // Process.Start.
            if (!File.Exists(log))
                nif.ShowBalloonTip(2000, "ZFDetect Service",
                    Properties.Resources.logEmpty, ToolTipIcon.Info);
            else if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", "\"" + log + "\"");
            else
                Process.Start(log);
        }

        /// <summary>
        /// Show about box.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event params</param>
        private void btnInfo_Click(object sender, EventArgs e)
        {
            using (AboutBoxForm aboutBox = new AboutBoxForm())
            {
                aboutBox.ShowDialog();
            }
        }

        /// <summary>
        /// Closing, ask exit app.
        /// </summary>
        /// <param name="e">Canceling event</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // A No to exiting cancels; with unsaved edits, a Yes to saving writes them and cancels
            // only if the write fails, while a No closes without saving.
            if (AppMessageBox.AskYesNo(Properties.Resources.msgExit) != DialogResult.Yes)
            {
                e.Cancel = true;
            }
            else if (wcc.AreChanges())
            {
                if (AppMessageBox.AskYesNo(Properties.Resources.msgSave) == DialogResult.Yes)
                {
                    if (!SaveSettings())
                    {
                        e.Cancel = true;
                    }
                }
            }
            else
            {
                e.Cancel = false;
            }

            base.OnClosing(e);
        }

        /// <summary>
        /// Double-click on icon restores window.
        /// </summary>
        /// <param name="sender">Event source</param>
        /// <param name="e">Event params</param>
        private void nif_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only the left button restores; the right button opens ctxTray as the icon's context
            // menu.
            if (e.Button == MouseButtons.Left)
            {
                // Visible comes first because OnSizeChanged hid the form on minimize; then the
                // normal size returns and the window gets focus.
                this.Visible = true;
                this.WindowState = FormWindowState.Normal;
                this.Activate();
            }
        }

        /// <summary>
        /// Minimize to tray.
        /// </summary>
        /// <param name="e">Event params</param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            if (WindowState == FormWindowState.Minimized)
            {
                // Hiding a minimized form leaves only the tray icon; nif_MouseDoubleClick undoes
                // this.
                Visible = false;
            }
        }

        /// <summary>
        /// Close, remove trey icon.
        /// </summary>
        /// <param name="e">Event arg</param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // The icon is hidden before it is disposed so it leaves the notification area when the
            // window closes.
            nif.Visible = false;
            nif.Dispose();
        }

        private void btnServiceAccount_Click(object sender, EventArgs e)
        {
            SCM.ConfigureServiceAccount(ServiceStatusMon.SvcName);
        }

        private void buttonInput_Click(object sender, EventArgs e)
        {
            // Cancelling leaves the text box unchanged; a chosen path raises TextChanged, which
            // marks the settings unsaved and enables Save.
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    textBoxInput.Text = dlg.SelectedPath;
                }
            }
        }

        private void checkBoxSubfolders_CheckedChanged(object sender, EventArgs e)
        {
            // The structure option is editable only while subfolders is checked, but its value is
            // saved either way.
            checkBoxStructure.Enabled = checkBoxSubfolders.Checked;
        }

        private void buttonZf_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    textBoxZf.Text = dlg.SelectedPath;
                }
            }
        }

        private void buttonOther_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    textBoxOther.Text = dlg.SelectedPath;
                }
            }
        }

        private void buttonErrors_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    textBoxErrors.Text = dlg.SelectedPath;
                }
            }
        }
    }
}

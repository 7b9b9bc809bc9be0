namespace ZFDetectServiceUI
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">Manage resource destruction.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainToolStrip = new System.Windows.Forms.ToolStrip();
            this.btnStartService = new System.Windows.Forms.ToolStripButton();
            this.btnStopService = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnInfo = new System.Windows.Forms.ToolStripButton();
            this.btnServiceAccount = new System.Windows.Forms.ToolStripButton();
            this.fileFolderBrowserExtension1 = new NETCommon.FileFolderBrowserExtension();
            this.fileFolderBrowserExtension2 = new NETCommon.FileFolderBrowserExtension();
            this.fileFolderBrowserExtension3 = new NETCommon.FileFolderBrowserExtension();
            this.nif = new System.Windows.Forms.NotifyIcon(this.components);
            this.ctxTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuStartService = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStopService = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewLog = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonErrors = new System.Windows.Forms.Button();
            this.textBoxErrors = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.checkBoxStructure = new System.Windows.Forms.CheckBox();
            this.checkBoxSubfolders = new System.Windows.Forms.CheckBox();
            this.buttonOther = new System.Windows.Forms.Button();
            this.textBoxOther = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buttonZf = new System.Windows.Forms.Button();
            this.textBoxZf = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.buttonInput = new System.Windows.Forms.Button();
            this.textBoxInput = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.mainToolStrip.SuspendLayout();
            this.ctxTray.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainToolStrip
            // 
            resources.ApplyResources(this.mainToolStrip, "mainToolStrip");
            this.mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.mainToolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.mainToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnStartService,
            this.btnStopService,
            this.toolStripSeparator1,
            this.btnSaveSettings,
            this.toolStripSeparator2,
            this.btnInfo,
            this.btnServiceAccount});
            this.mainToolStrip.Name = "mainToolStrip";
            // 
            // btnStartService
            // 
            resources.ApplyResources(this.btnStartService, "btnStartService");
            this.btnStartService.Image = global::ZFDetectServiceUI.Properties.Resources.media_play;
            this.btnStartService.Name = "btnStartService";
            this.btnStartService.Click += new System.EventHandler(this.btnStartService_Click);
            // 
            // btnStopService
            // 
            resources.ApplyResources(this.btnStopService, "btnStopService");
            this.btnStopService.Image = global::ZFDetectServiceUI.Properties.Resources.media_stop;
            this.btnStopService.Name = "btnStopService";
            this.btnStopService.Click += new System.EventHandler(this.btnStopService_Click);
            // 
            // toolStripSeparator1
            // 
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // btnSaveSettings
            // 
            resources.ApplyResources(this.btnSaveSettings, "btnSaveSettings");
            this.btnSaveSettings.Name = "btnSaveSettings";
            this.btnSaveSettings.Click += new System.EventHandler(this.btnSaveSettings_Click);
            // 
            // toolStripSeparator2
            // 
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // btnInfo
            // 
            resources.ApplyResources(this.btnInfo, "btnInfo");
            this.btnInfo.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Click += new System.EventHandler(this.btnInfo_Click);
            // 
            // btnServiceAccount
            // 
            resources.ApplyResources(this.btnServiceAccount, "btnServiceAccount");
            this.btnServiceAccount.Name = "btnServiceAccount";
            this.btnServiceAccount.Click += new System.EventHandler(this.btnServiceAccount_Click);
            // 
            // fileFolderBrowserExtension1
            // 
            this.fileFolderBrowserExtension1.Button = null;
            this.fileFolderBrowserExtension1.Filter = "";
            this.fileFolderBrowserExtension1.TextBox = null;
            this.fileFolderBrowserExtension1.Type = NETCommon.FileFolderBrowserExtensionType.FolderBrowser;
            // 
            // fileFolderBrowserExtension2
            // 
            this.fileFolderBrowserExtension2.Button = null;
            this.fileFolderBrowserExtension2.Filter = "";
            this.fileFolderBrowserExtension2.TextBox = null;
            this.fileFolderBrowserExtension2.Type = NETCommon.FileFolderBrowserExtensionType.FolderBrowser;
            // 
            // fileFolderBrowserExtension3
            // 
            this.fileFolderBrowserExtension3.Button = null;
            this.fileFolderBrowserExtension3.Filter = "";
            this.fileFolderBrowserExtension3.TextBox = null;
            this.fileFolderBrowserExtension3.Type = NETCommon.FileFolderBrowserExtensionType.FolderBrowser;
            // 
            // nif
            // 
            resources.ApplyResources(this.nif, "nif");
            this.nif.ContextMenuStrip = this.ctxTray;
            this.nif.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.nif_MouseDoubleClick);
            // 
            // ctxTray
            // 
            this.ctxTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuStartService,
            this.mnuStopService,
            this.mnuSeparator1,
            this.mnuViewLog,
            this.mnuSeparator2,
            this.mnuExit});
            this.ctxTray.Name = "ctxTray";
            resources.ApplyResources(this.ctxTray, "ctxTray");
            // 
            // mnuStartService
            // 
            this.mnuStartService.Name = "mnuStartService";
            resources.ApplyResources(this.mnuStartService, "mnuStartService");
            // 
            // mnuStopService
            // 
            this.mnuStopService.Name = "mnuStopService";
            resources.ApplyResources(this.mnuStopService, "mnuStopService");
            // 
            // mnuSeparator1
            // 
            this.mnuSeparator1.Name = "mnuSeparator1";
            resources.ApplyResources(this.mnuSeparator1, "mnuSeparator1");
            // 
            // mnuViewLog
            // 
            this.mnuViewLog.Name = "mnuViewLog";
            resources.ApplyResources(this.mnuViewLog, "mnuViewLog");
            this.mnuViewLog.Click += new System.EventHandler(this.mnuViewLog_Click);
            // 
            // mnuSeparator2
            // 
            this.mnuSeparator2.Name = "mnuSeparator2";
            resources.ApplyResources(this.mnuSeparator2, "mnuSeparator2");
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            resources.ApplyResources(this.mnuExit, "mnuExit");
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // buttonErrors
            // 
            resources.ApplyResources(this.buttonErrors, "buttonErrors");
            this.buttonErrors.Name = "buttonErrors";
            this.buttonErrors.UseVisualStyleBackColor = true;
            this.buttonErrors.Click += new System.EventHandler(this.buttonErrors_Click);
            // 
            // textBoxErrors
            // 
            resources.ApplyResources(this.textBoxErrors, "textBoxErrors");
            this.textBoxErrors.Name = "textBoxErrors";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // checkBoxStructure
            // 
            resources.ApplyResources(this.checkBoxStructure, "checkBoxStructure");
            this.checkBoxStructure.Name = "checkBoxStructure";
            this.checkBoxStructure.UseVisualStyleBackColor = true;
            // 
            // checkBoxSubfolders
            // 
            resources.ApplyResources(this.checkBoxSubfolders, "checkBoxSubfolders");
            this.checkBoxSubfolders.Name = "checkBoxSubfolders";
            this.checkBoxSubfolders.UseVisualStyleBackColor = true;
            this.checkBoxSubfolders.CheckedChanged += new System.EventHandler(this.checkBoxSubfolders_CheckedChanged);
            // 
            // buttonOther
            // 
            resources.ApplyResources(this.buttonOther, "buttonOther");
            this.buttonOther.Name = "buttonOther";
            this.buttonOther.UseVisualStyleBackColor = true;
            this.buttonOther.Click += new System.EventHandler(this.buttonOther_Click);
            // 
            // textBoxOther
            // 
            resources.ApplyResources(this.textBoxOther, "textBoxOther");
            this.textBoxOther.Name = "textBoxOther";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // buttonZf
            // 
            resources.ApplyResources(this.buttonZf, "buttonZf");
            this.buttonZf.Name = "buttonZf";
            this.buttonZf.UseVisualStyleBackColor = true;
            this.buttonZf.Click += new System.EventHandler(this.buttonZf_Click);
            // 
            // textBoxZf
            // 
            resources.ApplyResources(this.textBoxZf, "textBoxZf");
            this.textBoxZf.Name = "textBoxZf";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buttonInput
            // 
            resources.ApplyResources(this.buttonInput, "buttonInput");
            this.buttonInput.Name = "buttonInput";
            this.buttonInput.UseVisualStyleBackColor = true;
            this.buttonInput.Click += new System.EventHandler(this.buttonInput_Click);
            // 
            // textBoxInput
            // 
            resources.ApplyResources(this.textBoxInput, "textBoxInput");
            this.textBoxInput.Name = "textBoxInput";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonErrors);
            this.Controls.Add(this.textBoxErrors);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.checkBoxStructure);
            this.Controls.Add(this.checkBoxSubfolders);
            this.Controls.Add(this.buttonOther);
            this.Controls.Add(this.textBoxOther);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.buttonZf);
            this.Controls.Add(this.textBoxZf);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonInput);
            this.Controls.Add(this.textBoxInput);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mainToolStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.mainToolStrip.ResumeLayout(false);
            this.mainToolStrip.PerformLayout();
            this.ctxTray.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip mainToolStrip;
        private System.Windows.Forms.ToolStripButton btnStartService;
        private System.Windows.Forms.ToolStripButton btnStopService;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnSaveSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btnInfo;
        private NETCommon.FileFolderBrowserExtension fileFolderBrowserExtension1;
        private NETCommon.FileFolderBrowserExtension fileFolderBrowserExtension2;
        private NETCommon.FileFolderBrowserExtension fileFolderBrowserExtension3;
        private System.Windows.Forms.NotifyIcon nif;
        private System.Windows.Forms.ContextMenuStrip ctxTray;
        private System.Windows.Forms.ToolStripMenuItem mnuStartService;
        private System.Windows.Forms.ToolStripMenuItem mnuStopService;
        private System.Windows.Forms.ToolStripMenuItem mnuViewLog;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripSeparator mnuSeparator1;
        private System.Windows.Forms.ToolStripSeparator mnuSeparator2;
        private System.Windows.Forms.ToolStripButton btnServiceAccount;
        private WatchControlChange wcc = new WatchControlChange();
        private System.Windows.Forms.Button buttonErrors;
        private System.Windows.Forms.TextBox textBoxErrors;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkBoxStructure;
        private System.Windows.Forms.CheckBox checkBoxSubfolders;
        private System.Windows.Forms.Button buttonOther;
        private System.Windows.Forms.TextBox textBoxOther;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonZf;
        private System.Windows.Forms.TextBox textBoxZf;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonInput;
        private System.Windows.Forms.TextBox textBoxInput;
        private System.Windows.Forms.Label label1;
    }
}

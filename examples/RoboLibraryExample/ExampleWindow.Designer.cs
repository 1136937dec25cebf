namespace RoboLibraryExample
{
    partial class ExampleWindow
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tabs = new System.Windows.Forms.TabControl();
            this.tabPGP = new System.Windows.Forms.TabPage();
            this.managePGPKeys = new RoboLibrary.ManagePGPKeys();
            this.panelPGP = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonCreatePGP = new System.Windows.Forms.Button();
            this.buttonImportPGP = new System.Windows.Forms.Button();
            this.tabSSH = new System.Windows.Forms.TabPage();
            this.listSSHKeys = new System.Windows.Forms.ListBox();
            this.buttonSSHProperties = new System.Windows.Forms.Button();
            this.tabServices = new System.Windows.Forms.TabPage();
            this.gridServices = new System.Windows.Forms.DataGridView();
            this.columnService = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnIcon = new System.Windows.Forms.DataGridViewImageColumn();
            this.panelServices = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonStartService = new System.Windows.Forms.Button();
            this.buttonStopService = new System.Windows.Forms.Button();
            this.buttonDeleteService = new System.Windows.Forms.Button();
            this.buttonViewLog = new System.Windows.Forms.Button();
            this.tabImport = new System.Windows.Forms.TabPage();
            this.buttonImportSettings = new System.Windows.Forms.Button();
            this.tabAutomation = new System.Windows.Forms.TabPage();
            this.tableAutomation = new System.Windows.Forms.TableLayoutPanel();
            this.buttonCreateSession = new System.Windows.Forms.Button();
            this.buttonEndSession = new System.Windows.Forms.Button();
            this.textWorkingDir = new System.Windows.Forms.TextBox();
            this.buttonSetWorkingDir = new System.Windows.Forms.Button();
            this.textVariable = new System.Windows.Forms.TextBox();
            this.textValue = new System.Windows.Forms.TextBox();
            this.buttonSetVariable = new System.Windows.Forms.Button();
            this.buttonGetVariable = new System.Windows.Forms.Button();
            this.textCommand = new System.Windows.Forms.TextBox();
            this.buttonRunCommand = new System.Windows.Forms.Button();
            this.labelAutomation = new System.Windows.Forms.Label();
            this.tabJobs = new System.Windows.Forms.TabPage();
            this.scheduledJobList = new RoboLibrary.ScheduledJobList();
            this.panelJobs = new System.Windows.Forms.FlowLayoutPanel();
            this.buttonGroupPermissions = new System.Windows.Forms.Button();
            this.textAccount = new System.Windows.Forms.TextBox();
            this.tabs.SuspendLayout();
            this.tabPGP.SuspendLayout();
            this.panelPGP.SuspendLayout();
            this.tabSSH.SuspendLayout();
            this.tabServices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridServices)).BeginInit();
            this.panelServices.SuspendLayout();
            this.tabJobs.SuspendLayout();
            this.panelJobs.SuspendLayout();
            this.SuspendLayout();
            //
            // tabs
            //
            this.tabs.Controls.Add(this.tabPGP);
            this.tabs.Controls.Add(this.tabSSH);
            this.tabs.Controls.Add(this.tabServices);
            this.tabs.Controls.Add(this.tabImport);
            this.tabs.Controls.Add(this.tabAutomation);
            this.tabs.Controls.Add(this.tabJobs);
            this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabs.Location = new System.Drawing.Point(0, 0);
            this.tabs.Name = "tabs";
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(900, 600);
            this.tabs.TabIndex = 0;
            this.tabs.SelectedIndexChanged += new System.EventHandler(this.tabs_SelectedIndexChanged);
            //
            // tabPGP
            //
            this.tabPGP.Controls.Add(this.managePGPKeys);
            this.tabPGP.Controls.Add(this.panelPGP);
            this.tabPGP.Name = "tabPGP";
            this.tabPGP.Text = "PGP keys";
            //
            // managePGPKeys
            //
            this.managePGPKeys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.managePGPKeys.Name = "managePGPKeys";
            //
            // panelPGP
            //
            this.panelPGP.AutoSize = true;
            this.panelPGP.Controls.Add(this.buttonCreatePGP);
            this.panelPGP.Controls.Add(this.buttonImportPGP);
            this.panelPGP.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelPGP.Name = "panelPGP";
            //
            // buttonCreatePGP
            //
            this.buttonCreatePGP.Name = "buttonCreatePGP";
            this.buttonCreatePGP.Size = new System.Drawing.Size(100, 25);
            this.buttonCreatePGP.Text = "Create...";
            this.buttonCreatePGP.Click += new System.EventHandler(this.buttonCreatePGP_Click);
            //
            // buttonImportPGP
            //
            this.buttonImportPGP.Name = "buttonImportPGP";
            this.buttonImportPGP.Size = new System.Drawing.Size(100, 25);
            this.buttonImportPGP.Text = "Import...";
            this.buttonImportPGP.Click += new System.EventHandler(this.buttonImportPGP_Click);
            //
            // tabSSH
            //
            this.tabSSH.Controls.Add(this.listSSHKeys);
            this.tabSSH.Controls.Add(this.buttonSSHProperties);
            this.tabSSH.Name = "tabSSH";
            this.tabSSH.Text = "SSH keys";
            //
            // listSSHKeys
            //
            this.listSSHKeys.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listSSHKeys.Name = "listSSHKeys";
            //
            // buttonSSHProperties
            //
            this.buttonSSHProperties.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonSSHProperties.Name = "buttonSSHProperties";
            this.buttonSSHProperties.Size = new System.Drawing.Size(100, 25);
            this.buttonSSHProperties.Text = "Properties...";
            this.buttonSSHProperties.Click += new System.EventHandler(this.buttonSSHProperties_Click);
            //
            // tabServices
            //
            this.tabServices.Controls.Add(this.gridServices);
            this.tabServices.Controls.Add(this.panelServices);
            this.tabServices.Name = "tabServices";
            this.tabServices.Text = "Services";
            //
            // gridServices
            //
            this.gridServices.AllowUserToAddRows = false;
            this.gridServices.AllowUserToDeleteRows = false;
            this.gridServices.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridServices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnService,
            this.columnStatus,
            this.columnIcon});
            this.gridServices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridServices.MultiSelect = false;
            this.gridServices.Name = "gridServices";
            this.gridServices.ReadOnly = true;
            this.gridServices.RowHeadersVisible = false;
            this.gridServices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.gridServices.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.gridServices_CellFormatting);
            //
            // columnService
            //
            this.columnService.HeaderText = "Service";
            this.columnService.Name = "columnService";
            //
            // columnStatus
            //
            this.columnStatus.HeaderText = "Status";
            this.columnStatus.Name = "columnStatus";
            //
            // columnIcon
            //
            this.columnIcon.DefaultCellStyle.NullValue = null;
            this.columnIcon.FillWeight = 20F;
            this.columnIcon.HeaderText = "";
            this.columnIcon.Name = "columnIcon";
            this.columnIcon.ValuesAreIcons = true;
            //
            // panelServices
            //
            this.panelServices.AutoSize = true;
            this.panelServices.Controls.Add(this.buttonStartService);
            this.panelServices.Controls.Add(this.buttonStopService);
            this.panelServices.Controls.Add(this.buttonDeleteService);
            this.panelServices.Controls.Add(this.buttonViewLog);
            this.panelServices.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelServices.Name = "panelServices";
            //
            // buttonStartService
            //
            this.buttonStartService.Name = "buttonStartService";
            this.buttonStartService.Size = new System.Drawing.Size(100, 25);
            this.buttonStartService.Text = "Start";
            this.buttonStartService.Click += new System.EventHandler(this.buttonStartService_Click);
            //
            // buttonStopService
            //
            this.buttonStopService.Name = "buttonStopService";
            this.buttonStopService.Size = new System.Drawing.Size(100, 25);
            this.buttonStopService.Text = "Stop";
            this.buttonStopService.Click += new System.EventHandler(this.buttonStopService_Click);
            //
            // buttonDeleteService
            //
            this.buttonDeleteService.Name = "buttonDeleteService";
            this.buttonDeleteService.Size = new System.Drawing.Size(100, 25);
            this.buttonDeleteService.Text = "Delete";
            this.buttonDeleteService.Click += new System.EventHandler(this.buttonDeleteService_Click);
            //
            // buttonViewLog
            //
            this.buttonViewLog.Name = "buttonViewLog";
            this.buttonViewLog.Size = new System.Drawing.Size(100, 25);
            this.buttonViewLog.Text = "View log";
            this.buttonViewLog.Click += new System.EventHandler(this.buttonViewLog_Click);
            //
            // tabImport
            //
            this.tabImport.Controls.Add(this.buttonImportSettings);
            this.tabImport.Name = "tabImport";
            this.tabImport.Text = "Import";
            //
            // buttonImportSettings
            //
            this.buttonImportSettings.Location = new System.Drawing.Point(8, 8);
            this.buttonImportSettings.Name = "buttonImportSettings";
            this.buttonImportSettings.Size = new System.Drawing.Size(300, 25);
            this.buttonImportSettings.Text = "Import settings from an older version...";
            this.buttonImportSettings.Click += new System.EventHandler(this.buttonImportSettings_Click);
            //
            // tabAutomation
            //
            this.tabAutomation.Controls.Add(this.tableAutomation);
            this.tabAutomation.Name = "tabAutomation";
            this.tabAutomation.Text = "Automation";
            //
            // tableAutomation
            //
            this.tableAutomation.ColumnCount = 3;
            this.tableAutomation.Controls.Add(this.buttonCreateSession, 0, 0);
            this.tableAutomation.Controls.Add(this.buttonEndSession, 1, 0);
            this.tableAutomation.Controls.Add(this.textWorkingDir, 0, 1);
            this.tableAutomation.Controls.Add(this.buttonSetWorkingDir, 2, 1);
            this.tableAutomation.Controls.Add(this.textVariable, 0, 2);
            this.tableAutomation.Controls.Add(this.textValue, 1, 2);
            this.tableAutomation.Controls.Add(this.buttonSetVariable, 2, 2);
            this.tableAutomation.Controls.Add(this.buttonGetVariable, 2, 3);
            this.tableAutomation.Controls.Add(this.textCommand, 0, 4);
            this.tableAutomation.Controls.Add(this.buttonRunCommand, 2, 4);
            this.tableAutomation.Controls.Add(this.labelAutomation, 0, 5);
            this.tableAutomation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableAutomation.Name = "tableAutomation";
            this.tableAutomation.RowCount = 6;
            this.tableAutomation.SetColumnSpan(this.textWorkingDir, 2);
            this.tableAutomation.SetColumnSpan(this.textCommand, 2);
            this.tableAutomation.SetColumnSpan(this.labelAutomation, 3);
            //
            // buttonCreateSession
            //
            this.buttonCreateSession.Name = "buttonCreateSession";
            this.buttonCreateSession.Size = new System.Drawing.Size(200, 25);
            this.buttonCreateSession.Text = "Create session";
            this.buttonCreateSession.Click += new System.EventHandler(this.buttonCreateSession_Click);
            //
            // buttonEndSession
            //
            this.buttonEndSession.Name = "buttonEndSession";
            this.buttonEndSession.Size = new System.Drawing.Size(200, 25);
            this.buttonEndSession.Text = "End session";
            this.buttonEndSession.Click += new System.EventHandler(this.buttonEndSession_Click);
            //
            // textWorkingDir
            //
            this.textWorkingDir.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textWorkingDir.Name = "textWorkingDir";
            //
            // buttonSetWorkingDir
            //
            this.buttonSetWorkingDir.Name = "buttonSetWorkingDir";
            this.buttonSetWorkingDir.Size = new System.Drawing.Size(200, 25);
            this.buttonSetWorkingDir.Text = "Set working folder";
            this.buttonSetWorkingDir.Click += new System.EventHandler(this.buttonSetWorkingDir_Click);
            //
            // textVariable
            //
            this.textVariable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textVariable.Name = "textVariable";
            //
            // textValue
            //
            this.textValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textValue.Name = "textValue";
            //
            // buttonSetVariable
            //
            this.buttonSetVariable.Name = "buttonSetVariable";
            this.buttonSetVariable.Size = new System.Drawing.Size(200, 25);
            this.buttonSetVariable.Text = "Set variable";
            this.buttonSetVariable.Click += new System.EventHandler(this.buttonSetVariable_Click);
            //
            // buttonGetVariable
            //
            this.buttonGetVariable.Name = "buttonGetVariable";
            this.buttonGetVariable.Size = new System.Drawing.Size(200, 25);
            this.buttonGetVariable.Text = "Get variable";
            this.buttonGetVariable.Click += new System.EventHandler(this.buttonGetVariable_Click);
            //
            // textCommand
            //
            this.textCommand.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textCommand.Name = "textCommand";
            //
            // buttonRunCommand
            //
            this.buttonRunCommand.Name = "buttonRunCommand";
            this.buttonRunCommand.Size = new System.Drawing.Size(200, 25);
            this.buttonRunCommand.Text = "Run command";
            this.buttonRunCommand.Click += new System.EventHandler(this.buttonRunCommand_Click);
            //
            // labelAutomation
            //
            this.labelAutomation.AutoSize = true;
            this.labelAutomation.Name = "labelAutomation";
            //
            // tabJobs
            //
            this.tabJobs.Controls.Add(this.scheduledJobList);
            this.tabJobs.Controls.Add(this.panelJobs);
            this.tabJobs.Name = "tabJobs";
            this.tabJobs.Text = "Scheduled jobs";
            //
            // scheduledJobList
            //
            this.scheduledJobList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scheduledJobList.Name = "scheduledJobList";
            //
            // panelJobs
            //
            this.panelJobs.AutoSize = true;
            this.panelJobs.Controls.Add(this.buttonGroupPermissions);
            this.panelJobs.Controls.Add(this.textAccount);
            this.panelJobs.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelJobs.Name = "panelJobs";
            //
            // buttonGroupPermissions
            //
            this.buttonGroupPermissions.Name = "buttonGroupPermissions";
            this.buttonGroupPermissions.Size = new System.Drawing.Size(200, 25);
            this.buttonGroupPermissions.Text = "Group permissions for...";
            this.buttonGroupPermissions.Click += new System.EventHandler(this.buttonGroupPermissions_Click);
            //
            // textAccount
            //
            this.textAccount.Name = "textAccount";
            this.textAccount.Size = new System.Drawing.Size(200, 20);
            //
            // ExampleWindow
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.tabs);
            this.Name = "ExampleWindow";
            this.Text = "RoboLibrary example";
            this.tabs.ResumeLayout(false);
            this.tabPGP.ResumeLayout(false);
            this.tabPGP.PerformLayout();
            this.panelPGP.ResumeLayout(false);
            this.tabSSH.ResumeLayout(false);
            this.tabServices.ResumeLayout(false);
            this.tabServices.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridServices)).EndInit();
            this.panelServices.ResumeLayout(false);
            this.tabJobs.ResumeLayout(false);
            this.tabJobs.PerformLayout();
            this.panelJobs.ResumeLayout(false);
            this.panelJobs.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabs;
        private System.Windows.Forms.TabPage tabPGP;
        private RoboLibrary.ManagePGPKeys managePGPKeys;
        private System.Windows.Forms.FlowLayoutPanel panelPGP;
        private System.Windows.Forms.Button buttonCreatePGP;
        private System.Windows.Forms.Button buttonImportPGP;
        private System.Windows.Forms.TabPage tabSSH;
        private System.Windows.Forms.ListBox listSSHKeys;
        private System.Windows.Forms.Button buttonSSHProperties;
        private System.Windows.Forms.TabPage tabServices;
        private System.Windows.Forms.DataGridView gridServices;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnService;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnStatus;
        private System.Windows.Forms.DataGridViewImageColumn columnIcon;
        private System.Windows.Forms.FlowLayoutPanel panelServices;
        private System.Windows.Forms.Button buttonStartService;
        private System.Windows.Forms.Button buttonStopService;
        private System.Windows.Forms.Button buttonDeleteService;
        private System.Windows.Forms.Button buttonViewLog;
        private System.Windows.Forms.TabPage tabImport;
        private System.Windows.Forms.Button buttonImportSettings;
        private System.Windows.Forms.TabPage tabAutomation;
        private System.Windows.Forms.TableLayoutPanel tableAutomation;
        private System.Windows.Forms.Button buttonCreateSession;
        private System.Windows.Forms.Button buttonEndSession;
        private System.Windows.Forms.TextBox textWorkingDir;
        private System.Windows.Forms.Button buttonSetWorkingDir;
        private System.Windows.Forms.TextBox textVariable;
        private System.Windows.Forms.TextBox textValue;
        private System.Windows.Forms.Button buttonSetVariable;
        private System.Windows.Forms.Button buttonGetVariable;
        private System.Windows.Forms.TextBox textCommand;
        private System.Windows.Forms.Button buttonRunCommand;
        private System.Windows.Forms.Label labelAutomation;
        private System.Windows.Forms.TabPage tabJobs;
        private RoboLibrary.ScheduledJobList scheduledJobList;
        private System.Windows.Forms.FlowLayoutPanel panelJobs;
        private System.Windows.Forms.Button buttonGroupPermissions;
        private System.Windows.Forms.TextBox textAccount;
    }
}

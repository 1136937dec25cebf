/*
 * A WinForms settings tab for logging that reads and writes script, trace and debug logging
 * options through an IConfigManager, and lists the debug log folders with one row per log day and
 * that day's total size. Initialize must run before anything else, because it sets the config
 * handles that LoadSettings, set_LoggingTab and the button handlers all read. Every edit sets a
 * dirty flag that raises UpdateParent. The Export and Delete buttons act on the selected days.
 * Export writes a zip archive from a ProgressBarForm callback, holding directory listings,
 * matching debug files and, optionally, settings files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using System.Text.RegularExpressions;
using RoboLibrary.Windows;
using Common.Logging;

namespace RoboLibrary
{
    /// <summary>
    /// Expected order of use: construct, call Initialize with the config root, let the user edit,
    /// then call set_LoggingTab to save or reset_LoggingTab to restore defaults. Dirty reports
    /// whether anything changed in between.
    /// </summary>
    public class LoggingTab : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Every assignment raises UpdateParent, including assignments of false. So LoadSettings
        /// and set_LoggingTab also notify the parent when they clear the flag.
        /// </summary>
        private bool bSettingsChanged 
        { 
          get { return _bSettingsChanged; }
          set {
            _bSettingsChanged = value;
            if (UpdateParent != null)
              UpdateParent(this, new EventArgs());
          }
        }

        /// <summary>
        /// Raised by DoSomeWork just before the archive is written, so subscribers can act before
        /// the debug files are read.
        /// </summary>
        public event EventHandler ExportDebug;

        protected virtual void OnExportDebug()
        {
            if (ExportDebug != null)
                ExportDebug(this, new EventArgs());
        }

        System.Windows.Forms.Button ScriptLog_button;
        System.Windows.Forms.TextBox ScriptLog_textBox;
        System.Windows.Forms.CheckBox ScriptLog_checkBox;
        System.Windows.Forms.CheckBox TraceLog_checkBox;
        System.Windows.Forms.Button TraceLog_button;
        System.Windows.Forms.TextBox TraceLog_textBox;
        /// <summary>
        /// The "FTP" branch of the config passed to Initialize, created if absent. Nearly all
        /// reads, writes, scope checks and path lookups go through it.
        /// </summary>
        private IConfigManager m_FTPRegistry;
        /// <summary>
        /// Null if the registry passed to Initialize is not a
        /// RoboConfigManager&lt;RoboXMLConfig&gt;, because it is set with an "as" cast. DoSomeWork
        /// reads its Scope and AppDataDir without a check.
        /// </summary>
        private RoboConfigManager<RoboXMLConfig> m_configManager;
        public HelpProvider RoboHelp;
        string strProgramTitle;
        bool _bSettingsChanged;
        private ListView listViewDebugLogs;
        private ColumnHeader columnHeaderDate;
        private CheckBox checkBoxDebug;
        private ColumnHeader columnHeaderSize;
        private Button buttonExportDebug;
        private GroupBox groupBox1;
        private Button buttonDeleteDebug;
        private CheckBox checkBoxExtraDebug;
        private Label labelKeepFiles;
        private ComboBox comboBoxPruneDays;
        private CheckBox checkBoxExportIncludeSettings;
        private GroupBox exportGroup;
        private BackgroundWorker backgroundWorker1;
        private System.ComponentModel.Container components;
        private ILog logger = LogManager.GetLogger<LoggingTab>();
        /// <summary>
        /// Finds the first yyyy-MM-dd run in a path. It is shared by GetDebugFileDate to tell which
        /// day a debug file belongs to.
        /// </summary>
        private Regex regex = new Regex(@"[0-9]{4}-[0-9]{2}-[0-9]{2}");

        public LoggingTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called before the tab is used. It stores the config handles and title, points
        /// the help file at the install directory, then fills the controls from the stored
        /// settings.
        /// </summary>
        public void Initialize(IConfigManager registry, string ProgramTitle)
        {
            m_configManager = registry as RoboConfigManager<RoboXMLConfig>;
            m_FTPRegistry = registry.DescendPath("FTP",true);
            strProgramTitle = ProgramTitle;

            // Plain concatenation, so InstallDir has to end with a path separator for this to form
            // a valid path.
            this.RoboHelp.HelpNamespace = m_FTPRegistry.InstallDir + "Robo-FTP.chm";

            LoadSettings();
        }

        /// <summary>
        /// Return the local date the debug log was written by looking at the file name, falling back to the last modified time.
        /// This prevents issues with time zone, where a log written in the small hours is read by someone in an earlier time zone
        /// Also prevents issues with logs being opened and modified by the virus scanner later, or being read years from now when schedule logs are pruned after a year, for example.
        /// </summary>
        private DateTime GetDebugFileDate(System.IO.FileInfo info)
        {
            // The last-write date is the fallback. It only matters when no yyyy-MM-dd text appears
            // anywhere in the full path.
            DateTime logDate = info.LastWriteTime.Date;
            Match match = regex.Match(info.FullName);
            if (match.Success)
            {
                // The regex runs on FullName, not just the file name, so the first date-shaped
                // text anywhere in the path wins. For example, a file whose path contains
                // 2023-07-04 yields that day at midnight.
                DateTimeFormatInfo dfi = new System.Globalization.CultureInfo("en-US", false).DateTimeFormat;
                dfi.ShortDatePattern = "yyyy'-'MM'-'dd";
                logDate = DateTime.Parse(match.Value, dfi, DateTimeStyles.None);
            }
            return logDate;
        }

        private void LoadSettings()
        {
            //Get settings
            ScriptLog_textBox.Text = m_FTPRegistry.Read<String>("ScriptLogName", "Robo-FTP_Script.log");
            // An empty stored name is replaced by the same default that Read uses when the key is
            // missing.
            if (ScriptLog_textBox.Text == "")
                ScriptLog_textBox.Text = "Robo-FTP_Script.log";

            TraceLog_textBox.Text = m_FTPRegistry.Read<String>("TraceLogName", "Robo-FTP_Trace.log");
            if (TraceLog_textBox.Text == "")
                TraceLog_textBox.Text = "Robo-FTP_Trace.log";

            // The text box and browse button are disabled here only. Re-enabling happens through
            // ScriptLog_CheckedChanged when the box becomes checked.
            ScriptLog_checkBox.Checked = m_FTPRegistry.Read<bool>("ScriptLog", true);
            if (ScriptLog_checkBox.Checked == false)
            {
                ScriptLog_textBox.Enabled = false;
                ScriptLog_button.Enabled = false;
            }

            TraceLog_checkBox.Checked = m_FTPRegistry.Read<bool>("TraceLog", false);
            if (TraceLog_checkBox.Checked == false)
            {
                TraceLog_textBox.Enabled = false;
                TraceLog_button.Enabled = false;
            }

            checkBoxExportIncludeSettings.Checked = m_FTPRegistry.Read<bool>("Logging/exportIncludeSettings", false);

            try
            {
                checkBoxDebug.Checked = m_FTPRegistry.Read<bool>("DebugLoggingEnabled");
            }
            catch
            {
                // ignore, will default to "Unchecked"
            }

            try
            {
                checkBoxExtraDebug.Checked = m_FTPRegistry.Read<bool>("DebugLoggingExtra");
            }
            catch
            {
                // ignore, will default to "Unchecked"
            }

            //DebugLogPruneDays
            try
            {
                // -1 stands for a missing setting. Display mapping: 1 shows "1 day" and 365 shows
                // "1 year". Both 0 and -1 keep "4 days". Any other n shows "n days", so 30 gives
                // "30 days".
                int pruneDays = m_FTPRegistry.Read<int>("DebugLogPruneDays",-1);
                string strDisplayText = "4 days";
                switch (pruneDays)
                {
                    case 1:
                        strDisplayText = "1 day";
                        break;
                    case 0:
                        break;
                    case 365:
                        strDisplayText = "1 year";
                        break;
                    default:
                        strDisplayText = "4 days";
                        if (pruneDays != -1)
                            strDisplayText = pruneDays.ToString() + " days";
                        break;
                }
                // FindString is a prefix match. A value with no list entry, such as 10 giving "10
                // days", returns -1, which leaves the combo box with no selection.
                comboBoxPruneDays.SelectedIndex = comboBoxPruneDays.FindString(strDisplayText);   
            } catch 
            { 
                // ignore..., will default to 4 days
            }

            // Collects the Debug folders whose files are totalled per day below.
            List<string> dirs = new List<string>();
            // prune old logs
            ConfigHelpers.Prune();

            // In admin scope the machine-wide Debug folder is always dirs[0], followed by the
            // Debug folder of each UserDataDir subfolder that has one.
            if (m_FTPRegistry.Scope == ConfigScope.admin)
            {
                string strDebugDirMachine = m_FTPRegistry.GetSystemFilePath("Debug", "");
                dirs.Add(strDebugDirMachine);
                foreach (string SubDir in Directory.GetDirectories(m_FTPRegistry.UserDataDir))
                {
                    string x = Path.Combine(SubDir, "Debug");
                    if (Directory.Exists(x))
                        dirs.Add(x);
                }
                // Only the machine folder is created. The per-user folders are already known to
                // exist from the check above.
                if (!Directory.Exists(dirs[0]))
                {
                    try
                    {
                        Directory.CreateDirectory(dirs[0]);
                    }
                    catch (Exception e)
                    {
                        // ignore
                    }
                }
            }
            else
            {
                // disable debug etc for non-admin users
                checkBoxDebug.Enabled = false;
                checkBoxExtraDebug.Enabled = false;
                labelKeepFiles.Enabled = false;
                comboBoxPruneDays.Enabled = false;
                string strDebugDir = m_FTPRegistry.GetStoreFilePath("Debug", "");
                dirs.Add(strDebugDir);
            }
            {
                // Maps log day to total bytes across all folders. Two 500-byte files dated the
                // same day in different folders give one entry of 1000.
                Dictionary<DateTime, Int64> d = new Dictionary<DateTime, Int64>();
                foreach (string dir in dirs)
                {
                    // A Debug folder that does not exist yet is treated as empty.
                    string[] files = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
                    foreach (string name in files)
                    {
                        FileInfo info = new FileInfo(name);
                        DateTime logDate = GetDebugFileDate(info);
                        if (d.ContainsKey(logDate))
                            d[logDate] = d[logDate] + info.Length;
                        else
                            d.Add(logDate, info.Length);
                    }

                    // The list is rebuilt after each folder from the running totals, so after the
                    // last folder it shows the sums over every folder.
                    listViewDebugLogs.Items.Clear();
                    foreach (KeyValuePair<DateTime, Int64> i in d)
                    {
                            ListViewItem item = new ListViewItem(new string[] { i.Key.ToString("yyyy'-'MM'-'dd"), i.Value.ToString() });
                            listViewDebugLogs.Items.Add(item);
                    }
                    // Dates are yyyy-MM-dd text, so descending string order is newest day first.
                    listViewDebugLogs.Sorting = SortOrder.Descending;
                    listViewDebugLogs.Sort();
                    listViewDebugLogs.PerformLayout();
                    if (listViewDebugLogs.Items.Count > 0)
                    {
                        listViewDebugLogs.Enabled = true;
                        foreach (ListViewItem item in listViewDebugLogs.Items)
                            item.Selected = false;
                        // Only today's row, if present, is preselected. This choice decides
                        // whether Export and Delete start out enabled.
                        string strToday = DateTime.Now.ToString("yyyy'-'MM'-'dd");
                           ListViewItem selectItem  = listViewDebugLogs.FindItemWithText(strToday);
                           if (selectItem != null)
                            selectItem.Selected = true;
                        if (listViewDebugLogs.SelectedItems.Count > 0)
                        {
                            buttonDeleteDebug.Enabled = true;
                            buttonExportDebug.Enabled = true;
                        }
                        else
                        {
                            buttonExportDebug.Enabled = false;
                            buttonDeleteDebug.Enabled = false;
                        }
                    }
                    else
                    {
                        listViewDebugLogs.Enabled = false;
                        buttonExportDebug.Enabled = false;
                        buttonDeleteDebug.Enabled = false;
                    }
                }

                // Filling the controls above fires their change handlers, which set the flag.
                // Clearing it last makes a fresh load count as unchanged.
                bSettingsChanged = false;
            }
        }

        /// <summary>
        /// Saves the controls to the config and shows one combined message box. The message can
        /// hold a restart notice (only when something changed and the title lacks "Server"), a
        /// debug-off warning, or both.
        /// </summary>
        public void set_LoggingTab()
        {
            string warning = "";
            if (bSettingsChanged == true)
            {
                //Set bools and strings
                if (strProgramTitle.Contains("Server") == false)
                    warning = "Changes to Logging settings will not take effect until after Robo-FTP is restarted.";

                bSettingsChanged = false;
            }
            
            // This warning appears on every save while debug logging is off, whether or not
            // anything changed.
            if (checkBoxDebug.Checked == false)
            {
                if (warning.Length > 0) 
                    warning += "\r\n\r\n";
                warning += "Debug logging is disabled.  If you encounter a problem, support may not be able to help until you enable Debug logging and reproduce the problem.";
            }

            // Log file names are written only while their log is enabled. A disabled log keeps its
            // previously stored name.
            m_FTPRegistry.Write<bool>("ScriptLog", ScriptLog_checkBox.Checked);
            m_FTPRegistry.Write<bool>("Logging/exportIncludeSettings", checkBoxExportIncludeSettings.Checked);
            if (ScriptLog_checkBox.Checked == true)
                m_FTPRegistry.Write<String>("ScriptLogName", ScriptLog_textBox.Text);

            m_FTPRegistry.Write<bool>("TraceLog", TraceLog_checkBox.Checked);
            if (TraceLog_checkBox.Checked == true)
                m_FTPRegistry.Write<String>("TraceLogName", TraceLog_textBox.Text);

            // Debug settings, the folder, the signal event and the prune period are saved only in
            // admin scope, matching the controls LoadSettings disables for other scopes.
            if (m_FTPRegistry.Scope == ConfigScope.admin)
            {
                m_FTPRegistry.Write<bool>("DebugLoggingEnabled", checkBoxDebug.Checked);
                m_FTPRegistry.Write<bool>("DebugLoggingExtra", checkBoxExtraDebug.Checked);
                string strDebugDir = m_FTPRegistry.GetStoreFilePath("Debug", "");
                try
                {
                    if (Directory.Exists(strDebugDir) == false)
                        Directory.CreateDirectory(strDebugDir);
                }
                catch (Exception e)
                {
                    MessageBoxEx.Show(this.ParentForm, "An error happend while attempting to create the folder for Debug Logging." + Environment.NewLine + e.Message.ToString(), "Logging Settings");
                }
                try
                {
                    // A named manual-reset event in the Global namespace, opened or created. It is
                    // set while debug logging is enabled and reset otherwise, so processes sharing
                    // this name can see the current state without rereading the config.
                    EventWaitHandle e1 = new EventWaitHandle(false, EventResetMode.ManualReset, "Global\\RoboDebugLoggingEvent");
                    if (checkBoxDebug.Checked == true)
                        e1.Set();
                    else
                        e1.Reset();
                }
                catch (Exception er)
                {
                    // as admin we should always have permission to enable debug logging, so this exception probably means we can't elevate (UAC).
                    if ((strProgramTitle.Contains("Server") == false) && (warning.Length == 0))
                        warning = "Changes to Logging settings will not take effect until after Robo-FTP is restarted.";
                }
                try
                {
                    // "forever" is stored as 0 and "1 year" as 365. If no item is selected,
                    // SelectedItem is null and the empty catch below skips the write.
                    if (comboBoxPruneDays.SelectedItem.ToString() == "forever")
                        m_FTPRegistry.Write<int>("DebugLogPruneDays", 0);
                    else if (comboBoxPruneDays.SelectedItem.ToString() == "1 year")
                        m_FTPRegistry.Write<int>("DebugLogPruneDays", 365);
                    else
                    {
                        // Takes the first run of digits, so "15 days" stores 15. Text with no
                        // digits removes the setting, and LoadSettings then shows "4 days".
                        Regex regex = new Regex(@"\d+");
                        Match m = regex.Match(comboBoxPruneDays.SelectedItem.ToString());
                        if (m.Success == true)
                            m_FTPRegistry.Write<int>("DebugLogPruneDays", int.Parse(m.Value));
                        else
                            m_FTPRegistry.DeleteSetting("DebugLogPruneDays");
                    }
                }
                catch { }
            }

            if (warning.Length > 0)
            {
                MessageBoxEx.Show(this.ParentForm, warning, "Configurator: Logging Settings");
            }
        }

		#region Windows Forms Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoggingTab));
            this.ScriptLog_button = new System.Windows.Forms.Button();
            this.ScriptLog_textBox = new System.Windows.Forms.TextBox();
            this.ScriptLog_checkBox = new System.Windows.Forms.CheckBox();
            this.TraceLog_checkBox = new System.Windows.Forms.CheckBox();
            this.TraceLog_button = new System.Windows.Forms.Button();
            this.TraceLog_textBox = new System.Windows.Forms.TextBox();
            this.RoboHelp = new System.Windows.Forms.HelpProvider();
            this.listViewDebugLogs = new System.Windows.Forms.ListView();
            this.columnHeaderDate = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderSize = new System.Windows.Forms.ColumnHeader();
            this.checkBoxDebug = new System.Windows.Forms.CheckBox();
            this.buttonExportDebug = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxPruneDays = new System.Windows.Forms.ComboBox();
            this.labelKeepFiles = new System.Windows.Forms.Label();
            this.checkBoxExtraDebug = new System.Windows.Forms.CheckBox();
            this.exportGroup = new System.Windows.Forms.GroupBox();
            this.checkBoxExportIncludeSettings = new System.Windows.Forms.CheckBox();
            this.buttonDeleteDebug = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.groupBox1.SuspendLayout();
            this.exportGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // ScriptLog_button
            // 
            this.ScriptLog_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RoboHelp.SetHelpKeyword(this.ScriptLog_button, "Cfg_Logging_Configuration.htm");
            this.RoboHelp.SetHelpNavigator(this.ScriptLog_button, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.ScriptLog_button, ((string)(resources.GetObject("ScriptLog_button.HelpString"))));
            this.ScriptLog_button.Image = ((System.Drawing.Image)(resources.GetObject("ScriptLog_button.Image")));
            this.ScriptLog_button.Location = new System.Drawing.Point(315, 27);
            this.ScriptLog_button.Name = "ScriptLog_button";
            this.RoboHelp.SetShowHelp(this.ScriptLog_button, true);
            this.ScriptLog_button.Size = new System.Drawing.Size(24, 24);
            this.ScriptLog_button.TabIndex = 42;
            this.ScriptLog_button.Click += new System.EventHandler(this.ScriptLogBrowse_Click);
            // 
            // ScriptLog_textBox
            // 
            this.ScriptLog_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RoboHelp.SetHelpKeyword(this.ScriptLog_textBox, "Cfg_Logging_Configuration.htm");
            this.RoboHelp.SetHelpNavigator(this.ScriptLog_textBox, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.ScriptLog_textBox, ((string)(resources.GetObject("ScriptLog_textBox.HelpString"))));
            this.ScriptLog_textBox.Location = new System.Drawing.Point(16, 30);
            this.ScriptLog_textBox.Name = "ScriptLog_textBox";
            this.RoboHelp.SetShowHelp(this.ScriptLog_textBox, true);
            this.ScriptLog_textBox.Size = new System.Drawing.Size(293, 20);
            this.ScriptLog_textBox.TabIndex = 41;
            this.ScriptLog_textBox.TextChanged += new System.EventHandler(this.ScriptLog_textBox_TextChanged);
            // 
            // ScriptLog_checkBox
            // 
            this.ScriptLog_checkBox.Checked = true;
            this.ScriptLog_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ScriptLog_checkBox.Location = new System.Drawing.Point(16, 5);
            this.ScriptLog_checkBox.Name = "ScriptLog_checkBox";
            this.ScriptLog_checkBox.Size = new System.Drawing.Size(176, 24);
            this.ScriptLog_checkBox.TabIndex = 43;
            this.ScriptLog_checkBox.Text = "Script Log File:";
            this.ScriptLog_checkBox.CheckedChanged += new System.EventHandler(this.ScriptLog_CheckedChanged);
            // 
            // TraceLog_checkBox
            // 
            this.TraceLog_checkBox.Checked = true;
            this.TraceLog_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.TraceLog_checkBox.Location = new System.Drawing.Point(16, 56);
            this.TraceLog_checkBox.Name = "TraceLog_checkBox";
            this.TraceLog_checkBox.Size = new System.Drawing.Size(176, 24);
            this.TraceLog_checkBox.TabIndex = 46;
            this.TraceLog_checkBox.Text = "Trace Log File:";
            this.TraceLog_checkBox.CheckedChanged += new System.EventHandler(this.TraceLog_CheckedChanged);
            // 
            // TraceLog_button
            // 
            this.TraceLog_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.RoboHelp.SetHelpKeyword(this.TraceLog_button, "Cfg_Logging_Configuration.htm");
            this.RoboHelp.SetHelpNavigator(this.TraceLog_button, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.TraceLog_button, ((string)(resources.GetObject("TraceLog_button.HelpString"))));
            this.TraceLog_button.Image = ((System.Drawing.Image)(resources.GetObject("TraceLog_button.Image")));
            this.TraceLog_button.Location = new System.Drawing.Point(315, 83);
            this.TraceLog_button.Name = "TraceLog_button";
            this.RoboHelp.SetShowHelp(this.TraceLog_button, true);
            this.TraceLog_button.Size = new System.Drawing.Size(24, 24);
            this.TraceLog_button.TabIndex = 45;
            this.TraceLog_button.Click += new System.EventHandler(this.TraceLogBrowse_Click);
            // 
            // TraceLog_textBox
            // 
            this.TraceLog_textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.RoboHelp.SetHelpKeyword(this.TraceLog_textBox, "Cfg_Logging_Configuration.htm");
            this.RoboHelp.SetHelpNavigator(this.TraceLog_textBox, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.TraceLog_textBox, ((string)(resources.GetObject("TraceLog_textBox.HelpString"))));
            this.TraceLog_textBox.Location = new System.Drawing.Point(16, 86);
            this.TraceLog_textBox.Name = "TraceLog_textBox";
            this.RoboHelp.SetShowHelp(this.TraceLog_textBox, true);
            this.TraceLog_textBox.Size = new System.Drawing.Size(293, 20);
            this.TraceLog_textBox.TabIndex = 44;
            this.TraceLog_textBox.TextChanged += new System.EventHandler(this.TraceLog_textBox_TextChanged);
            // 
            // RoboHelp
            // 
            this.RoboHelp.HelpNamespace = "";
            // 
            // listViewDebugLogs
            // 
            this.listViewDebugLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewDebugLogs.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderDate,
            this.columnHeaderSize});
            this.listViewDebugLogs.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewDebugLogs.HideSelection = false;
            this.listViewDebugLogs.Location = new System.Drawing.Point(6, 19);
            this.listViewDebugLogs.Name = "listViewDebugLogs";
            this.listViewDebugLogs.Size = new System.Drawing.Size(313, 198);
            this.listViewDebugLogs.TabIndex = 50;
            this.listViewDebugLogs.UseCompatibleStateImageBehavior = false;
            this.listViewDebugLogs.View = System.Windows.Forms.View.Details;
            this.listViewDebugLogs.Resize += new System.EventHandler(this.listViewDebugLogs_Resize);
            // 
            // columnHeaderDate
            // 
            this.columnHeaderDate.Text = "Day";
            this.columnHeaderDate.Width = 31;
            // 
            // columnHeaderSize
            // 
            this.columnHeaderSize.Text = "Size";
            this.columnHeaderSize.Width = 278;
            // 
            // checkBoxDebug
            // 
            this.checkBoxDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxDebug.AutoSize = true;
            this.checkBoxDebug.Checked = true;
            this.checkBoxDebug.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxDebug.Location = new System.Drawing.Point(5, 227);
            this.checkBoxDebug.Name = "checkBoxDebug";
            this.checkBoxDebug.Size = new System.Drawing.Size(65, 17);
            this.checkBoxDebug.TabIndex = 51;
            this.checkBoxDebug.Text = "Enabled";
            this.checkBoxDebug.UseVisualStyleBackColor = true;
            this.checkBoxDebug.CheckedChanged += new System.EventHandler(this.checkBoxDebug_CheckedChanged);
            // 
            // buttonExportDebug
            // 
            this.buttonExportDebug.Enabled = false;
            this.buttonExportDebug.Location = new System.Drawing.Point(151, 10);
            this.buttonExportDebug.Name = "buttonExportDebug";
            this.buttonExportDebug.Size = new System.Drawing.Size(70, 23);
            this.buttonExportDebug.TabIndex = 52;
            this.buttonExportDebug.Text = "Export";
            this.buttonExportDebug.UseVisualStyleBackColor = true;
            this.buttonExportDebug.Click += new System.EventHandler(this.buttonExportDebug_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.comboBoxPruneDays);
            this.groupBox1.Controls.Add(this.labelKeepFiles);
            this.groupBox1.Controls.Add(this.checkBoxExtraDebug);
            this.groupBox1.Controls.Add(this.listViewDebugLogs);
            this.groupBox1.Controls.Add(this.checkBoxDebug);
            this.groupBox1.Controls.Add(this.exportGroup);
            this.groupBox1.Location = new System.Drawing.Point(16, 113);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(325, 301);
            this.groupBox1.TabIndex = 53;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Debug Logging (For use by technical support)";
            // 
            // comboBoxPruneDays
            // 
            this.comboBoxPruneDays.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxPruneDays.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPruneDays.FormattingEnabled = true;
            this.comboBoxPruneDays.Items.AddRange(new object[] {
            "1 day",
            "2 days",
            "3 days",
            "4 days",
            "5 days",
            "6 days",
            "7 days",
            "15 days",
            "30 days",
            "60 days",
            "120 days",
            "180 days",
            "1 year"});
            this.comboBoxPruneDays.Location = new System.Drawing.Point(253, 223);
            this.comboBoxPruneDays.Name = "comboBoxPruneDays";
            this.comboBoxPruneDays.Size = new System.Drawing.Size(64, 21);
            this.comboBoxPruneDays.TabIndex = 58;
            this.comboBoxPruneDays.SelectedIndexChanged += new System.EventHandler(this.comboBoxPruneDays_SelectedIndexChanged);
            // 
            // labelKeepFiles
            // 
            this.labelKeepFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelKeepFiles.AutoSize = true;
            this.labelKeepFiles.Location = new System.Drawing.Point(193, 228);
            this.labelKeepFiles.Name = "labelKeepFiles";
            this.labelKeepFiles.Size = new System.Drawing.Size(56, 13);
            this.labelKeepFiles.TabIndex = 56;
            this.labelKeepFiles.Text = "Keep files:";
            this.labelKeepFiles.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // checkBoxExtraDebug
            // 
            this.checkBoxExtraDebug.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxExtraDebug.AutoSize = true;
            this.checkBoxExtraDebug.Location = new System.Drawing.Point(76, 227);
            this.checkBoxExtraDebug.Name = "checkBoxExtraDebug";
            this.checkBoxExtraDebug.Size = new System.Drawing.Size(111, 17);
            this.checkBoxExtraDebug.TabIndex = 54;
            this.checkBoxExtraDebug.Text = "Extra Debug Data";
            this.checkBoxExtraDebug.UseVisualStyleBackColor = true;
            this.checkBoxExtraDebug.CheckedChanged += new System.EventHandler(this.checkBoxExtraDebug_CheckedChanged);
            // 
            // exportGroup
            // 
            this.exportGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.exportGroup.Controls.Add(this.checkBoxExportIncludeSettings);
            this.exportGroup.Controls.Add(this.buttonDeleteDebug);
            this.exportGroup.Controls.Add(this.buttonExportDebug);
            this.exportGroup.Location = new System.Drawing.Point(6, 250);
            this.exportGroup.Name = "exportGroup";
            this.exportGroup.Size = new System.Drawing.Size(312, 45);
            this.exportGroup.TabIndex = 59;
            this.exportGroup.TabStop = false;
            this.exportGroup.Enter += new System.EventHandler(this.exportGroup_Enter);
            // 
            // checkBoxExportIncludeSettings
            // 
            this.checkBoxExportIncludeSettings.AutoSize = true;
            this.checkBoxExportIncludeSettings.Location = new System.Drawing.Point(20, 16);
            this.checkBoxExportIncludeSettings.Name = "checkBoxExportIncludeSettings";
            this.checkBoxExportIncludeSettings.Size = new System.Drawing.Size(122, 17);
            this.checkBoxExportIncludeSettings.TabIndex = 54;
            this.checkBoxExportIncludeSettings.Text = "Export With Settings";
            this.checkBoxExportIncludeSettings.UseVisualStyleBackColor = true;
            // 
            // buttonDeleteDebug
            // 
            this.buttonDeleteDebug.Enabled = false;
            this.buttonDeleteDebug.Location = new System.Drawing.Point(227, 10);
            this.buttonDeleteDebug.Name = "buttonDeleteDebug";
            this.buttonDeleteDebug.Size = new System.Drawing.Size(70, 23);
            this.buttonDeleteDebug.TabIndex = 53;
            this.buttonDeleteDebug.Text = "Delete";
            this.buttonDeleteDebug.UseVisualStyleBackColor = true;
            this.buttonDeleteDebug.Click += new System.EventHandler(this.buttonDeleteDebug_Click);
            // 
            // LoggingTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.TraceLog_checkBox);
            this.Controls.Add(this.TraceLog_button);
            this.Controls.Add(this.TraceLog_textBox);
            this.Controls.Add(this.ScriptLog_checkBox);
            this.Controls.Add(this.ScriptLog_button);
            this.Controls.Add(this.ScriptLog_textBox);
            this.Name = "LoggingTab";
            this.Size = new System.Drawing.Size(357, 417);
            this.Load += new System.EventHandler(this.LoggingTab_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.exportGroup.ResumeLayout(false);
            this.exportGroup.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Keeps the file name box and browse button enabled only while the log is on, and marks
        /// the tab dirty.
        /// </summary>
        private void ScriptLog_CheckedChanged(object sender, System.EventArgs e)
        {
            //Set bool to true
            bSettingsChanged = true;

            if (ScriptLog_checkBox.Checked == true)
            {
                ScriptLog_textBox.Enabled = true;
                ScriptLog_button.Enabled = true;
            }

            if (ScriptLog_checkBox.Checked == false)
            {
                ScriptLog_textBox.Enabled = false;
                ScriptLog_button.Enabled = false;
            }
        }

        private void TraceLog_CheckedChanged(object sender, System.EventArgs e)
        {
            //Set bool to true
            bSettingsChanged = true;

            if (TraceLog_checkBox.Checked == true)
            {
                TraceLog_textBox.Enabled = true;
                TraceLog_button.Enabled = true;
            }

            if (TraceLog_checkBox.Checked == false)
            {
                TraceLog_textBox.Enabled = false;
                TraceLog_button.Enabled = false;
            }
        }

        /// <summary>
        /// Creates the Logs store folder first so the dialog can open in it. A chosen file inside
        /// that folder is stored as the remainder after the folder prefix, and any other file as
        /// its full path.
        /// </summary>
        private void ScriptLogBrowse_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog BrowseScriptFile = new OpenFileDialog();
            
            BrowseScriptFile.DefaultExt = "log";
            BrowseScriptFile.Title = "Locate Script Log File";
            BrowseScriptFile.InitialDirectory = m_FTPRegistry.GetStoreFilePath("Logs", "");
            BrowseScriptFile.Filter = "Script Log Files (*.log)|*.log|All files (*.*)|*.*";
            BrowseScriptFile.RestoreDirectory = true;
            BrowseScriptFile.CheckFileExists = false;
            Directory.CreateDirectory(BrowseScriptFile.InitialDirectory);
            if (BrowseScriptFile.ShowDialog() == DialogResult.OK)
            {
                // StartsWith here is a plain text prefix test. Whether the stored remainder starts
                // with a separator depends on whether InitialDirectory ends with one.
                if (BrowseScriptFile.FileName.StartsWith(BrowseScriptFile.InitialDirectory))
                    ScriptLog_textBox.Text = BrowseScriptFile.FileName.Remove(0,BrowseScriptFile.InitialDirectory.Length);
                else
                    ScriptLog_textBox.Text = BrowseScriptFile.FileName;
            }
        }

        private void TraceLogBrowse_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog BrowseTraceFile = new OpenFileDialog();
            
            BrowseTraceFile.DefaultExt = "log";
            BrowseTraceFile.Title = "Locate Trace Log File";
            BrowseTraceFile.InitialDirectory = m_FTPRegistry.GetStoreFilePath("Logs", "");
            BrowseTraceFile.Filter = "Trace Log Files (*.log)|*.log|All files (*.*)|*.*";
            BrowseTraceFile.RestoreDirectory = true;
            BrowseTraceFile.CheckFileExists = false;
            Directory.CreateDirectory(BrowseTraceFile.InitialDirectory);
            if (BrowseTraceFile.ShowDialog() == DialogResult.OK)
            {
                if (BrowseTraceFile.FileName.StartsWith(BrowseTraceFile.InitialDirectory))
                    TraceLog_textBox.Text = BrowseTraceFile.FileName.Remove(0, BrowseTraceFile.InitialDirectory.Length);
                else
                    TraceLog_textBox.Text = BrowseTraceFile.FileName;
            }
        }

        /// <summary>
        /// The settings are deleted only on OK, but LoadSettings runs either way. On Cancel,
        /// unsaved edits are replaced by the stored values.
        /// </summary>
        public void reset_LoggingTab()
        {
            DialogResult res = MessageBox.Show(this, "Delete settings from current scope and retrieve defaults?\r\n" + "This action cannot be undone.", strProgramTitle, MessageBoxButtons.OKCancel);
            if (res == DialogResult.OK)
            {
                m_FTPRegistry.DeleteSetting("ScriptLogName");
                m_FTPRegistry.DeleteSetting("TraceLogName");
                // SecureSessionLog keys are cleared too, although this tab has no controls for
                // them.
                m_FTPRegistry.DeleteSetting("SecureSessionLogName");

                m_FTPRegistry.DeleteSetting("ScriptLog");
                m_FTPRegistry.DeleteSetting("TraceLog");
                m_FTPRegistry.DeleteSetting("SecureSessionLog");

                m_FTPRegistry.DeleteSetting("DebugLoggingEnabled");
                m_FTPRegistry.DeleteSetting("DebugLoggingExtra");
                m_FTPRegistry.DeleteSetting("DebugLogPruneDays");
            }
            // Reloading after the deletes shows the Read defaults for the missing keys and clears
            // the dirty flag.
            LoadSettings();
        }

        private void ScriptLog_textBox_TextChanged(object sender, System.EventArgs e)
        {
            bSettingsChanged = true;
        }

        private void TraceLog_textBox_TextChanged(object sender, System.EventArgs e)
        {
            bSettingsChanged = true;
        }

        private void checkBoxDebug_CheckedChanged(object sender, System.EventArgs e)
        {
            bSettingsChanged = true;
        }

        private void listViewDebugLogs_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Copies a stream of up to 'bytes' length to another stream.
        /// </summary>
        /// <param name="input">
        /// A <see cref="Stream"/>  to read the file from. 
        /// </param>
        /// <param name="output">
        /// A <see cref="Stream"/> to write the file to.
        /// </param>
        /// <param name="bytes">
        /// A <see cref="System.Int64"/> maximum number of bytes to copy.
        /// </param>
        public static void CopyStream(System.IO.Stream input, System.IO.Stream output, long bytes)
        {
            // Copies at most 'bytes' bytes in 32 KB reads. For bytes = 40000, the first read asks
            // for 32768 and the second for 7232, then the loop stops. It also stops early if input
            // runs out.
            byte[] buffer = new byte[32768];
            int bytesToRead = Convert.ToInt32(Math.Min(bytes, buffer.Length));
            int n;
            // bytes is tested first, so with zero or negative bytes nothing is read from input.
            while ((bytes > 0) && (n = input.Read(buffer, 0, bytesToRead)) > 0)
            {
                output.Write(buffer, 0, n);
                bytes -= n;
                bytesToRead = Convert.ToInt32(Math.Min(bytes, buffer.Length));
            }
        }

        /// <summary>
        /// Walks path depth first, subfolders before files, and writes one line per file to stream.
        /// Files in folders named Debug go into the zip when their day is in selectedDates.
        /// config.xml files go in when exportConfig is set.
        /// </summary>
        void PrintListing(string path, System.IO.StreamWriter stream, ZipOutputStream zip, ZipEntryFactory zef, bool exportConfig, HashSet<DateTime> selectedDates, ProgressBarForm form)
        {
            try
            {
                foreach (string subdir in Directory.GetDirectories(path))
                {
                    PrintListing(subdir, stream, zip, zef, exportConfig, selectedDates, form);
                }
            }
            catch (Exception e)
            {
                // If the subfolders cannot be enumerated, the files of this folder are not listed
                // either.
                stream.Write(e.Message + " Cannot list contents of " + path);
                return;
            }

            try
            {
                foreach (string fname in Directory.GetFiles(path))
                {
                    try
                    {
                        FileInfo fi = new FileInfo(fname);
                        // Spaces in the timestamps become underscores so each line splits into
                        // four whitespace-separated fields: created, modified, size, path.
                        stream.Write(String.Format("{0,-26} {1,-26} {2,-10} {3}\r\n", fi.CreationTime.ToString().Replace(" ", "_"), fi.LastWriteTime.ToString().Replace(" ", "_"), fi.Length, fname));

                        // Only files directly inside a folder whose path ends in \Debug are
                        // candidates for copying. Subfolders of Debug are handled by their own
                        // recursive call.
                        if (path.EndsWith(@"\Debug"))
                        {
                            // if this is a debug log for the right day, copy it.
                            Regex regex = new Regex(@"[0-9]{4}-[0-9]{2}-[0-9]{2}");
                            // Same day rule as GetDebugFileDate, so days chosen from the list
                            // match the files found here.
                            DateTime logDate = fi.LastWriteTime.Date;
                            Match match = regex.Match(fname);
                            if (match.Success)
                            {
                                DateTimeFormatInfo dfi = new System.Globalization.CultureInfo("en-US", false).DateTimeFormat;
                                dfi.ShortDatePattern = "yyyy'-'MM'-'dd";
                                logDate = DateTime.Parse(match.Value, dfi, DateTimeStyles.None);
                            }

                            // selectedDates holds midnight values parsed from the list text, and
                            // logDate is also a midnight date, so equal days compare equal.
                            if (selectedDates.Contains(logDate) == true)
                            {
                                try
                                {
                                    using (System.IO.FileStream f = new System.IO.FileStream(fname, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                                    {
                                        ZipEntry over = zef.MakeFileEntry(fname);
                                        form.Status = "Storing " + over.Name;
                                        zip.PutNextEntry(over);
                                        CopyStream(f, zip, over.Size);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // An open or copy failure ends this folder's file loop. The
                                    // remaining files here are neither listed nor stored.
                                    stream.Write(e.Message + " Cannot open " + fname);
                                    return;
                                }
                            }
                        }
                        else if ((exportConfig == true) && (fname.EndsWith(@"\config.xml")))
                        {
                            // copy config.xml as well, for machine settings and user settings
                            try
                            {
                                using (System.IO.FileStream f = new System.IO.FileStream(fname, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                                {
                                    ZipEntry over = zef.MakeFileEntry(fname);
                                    form.Status = "Storing " + over.Name;
                                    zip.PutNextEntry(over);
                                    CopyStream(f, zip, over.Size);
                                }
                            }
                            catch (Exception e)
                            {
                                stream.Write(e.Message + " Cannot open " + fname);
                                return;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        stream.Write(e.Message + " Cannot get attributes of " + fname);
                    }
                }
            }
            catch (Exception e)
            {
                stream.Write(e.Message + " Cannot list contents of " + path);
            }
        }

        void SaveListing(string path, ZipOutputStream zip, ZipEntryFactory zef, bool exportConfig, HashSet<DateTime> selectedDates, ProgressBarForm form)
        {
            // Builds the listing for one root in a temporary stream named after the root's last
            // folder, for example ProgramData_listing.txt, and adds it to the zip after all files
            // stored during the walk.
            using (TempFileStream temp = new TempFileStream(Path.GetFileName(path) + "_listing.txt", FileShare.None, 4096))
            {
                using (System.IO.StreamWriter s = new System.IO.StreamWriter(temp))
                {
                    PrintListing(path, s, zip, zef, exportConfig, selectedDates, form);
                    s.Flush();

                    ZipEntry listing = new ZipEntry(temp.ObjName);
                    form.Status = "Storing " + listing.Name;
                    // Flush, then Position gives the listing's byte length before rewinding to
                    // copy it.
                    listing.Size = temp.Position;
                    temp.Seek(0, System.IO.SeekOrigin.Begin);

                    zip.PutNextEntry(new ZipEntry(temp.ObjName));
                    temp.CopyTo(zip);
                }
            }
        }

        public class NameTransformer : INameTransform
        {
            #region INameTransform Members
            public string TransformDirectory(string name)
            {
                // Only file entries are ever made through this transform, since PrintListing calls
                // MakeFileEntry and never a directory entry.
                throw new NotSupportedException();
            }

            public string TransformFile(string name)
            {
                // A name with no folder part is kept as its bare file name.
                string parentName = Path.GetDirectoryName(name);
                if ((parentName != null) && (parentName.Length > 0))
                {
                    if (name.EndsWith("config.xml", StringComparison.InvariantCultureIgnoreCase))
                        return Path.GetFileName(parentName) + "_" + Path.GetFileName(name);

                    parentName = Path.GetDirectoryName(parentName);
                    if ((parentName != null) && (parentName.Length > 0))
                        return Path.GetFileName(parentName) + "_" + Path.GetFileName(name);
                }

                return Path.GetFileName(name);
            }
            #endregion
        }

        /// <summary>
        /// Carries the export choices from the click handler to DoSomeWork through
        /// ProgressBarForm.Status. The ToString text is what appears wherever the object is
        /// converted to a string.
        /// </summary>
        class ExportDetails
        {
            public HashSet<DateTime> selectedDates;
            public FileStream outputFile;
            public bool includeSettings;

            public override string ToString()
            {
                return "Exporting debug logs";
            }
        }

        /// <summary>
        /// Called by ProgressBarForm with the form itself as the argument. The zip stream wraps the
        /// output file and finishes the archive when disposed at the end of the using block.
        /// </summary>
        private void DoSomeWork(Object status)
        {
            ProgressBarForm form = status as ProgressBarForm;
            // Status must be read before any progress text is assigned, because later assignments
            // overwrite it with strings.
            ExportDetails details = form.Status as ExportDetails;

            OnExportDebug();

            using (ZipOutputStream zip = new ZipOutputStream(details.outputFile))
            {
                // Scheduler data export
                string schedulerdata = System.IO.Path.Combine(ConfigHelpers.GetInstallDir(), "SchedulerData");
                if (details.includeSettings == true)
                {
                    bool success = false;
                    try
                    {
                        bool blAutoExportEnabled = false;
                        // Writes the exported settings to a SchedulerData file in the install
                        // directory, which is then copied into the zip and deleted. The scope flag
                        // passed is true for non-admin scope.
                        SettingsExporter.ExportAll(schedulerdata, (m_configManager.Scope != ConfigScope.admin), "", m_configManager, null, logger, blAutoExportEnabled, false, false, true, false);
                        success = true;
                    }
                    catch (Exception e)
                    {
                        logger.Error("Could not export settings with debug logs", e);
                    }

                    if (success == true)
                    {
                        try
                        {
                            using (System.IO.FileStream f = new System.IO.FileStream(schedulerdata, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                            {
                                ZipEntryFactory zef = new ZipEntryFactory();
                                ZipEntry newFile = zef.MakeFileEntry(schedulerdata);
                                zip.PutNextEntry(newFile);
                                CopyStream(f, zip, newFile.Size);
                            }
                        }
                        catch (Exception e)
                        {
                            logger.Error("Could not export schedulerdata with debug logs", e);
                            return;
                        }
                    }
                    else
                        logger.Error("Could not export schedulerdata with debug logs - export failed");

                    // The intermediate file is removed once its contents are in the zip, or once
                    // the export has failed.
                    System.IO.File.Delete(schedulerdata);
                }

                // done with scheduler data

                ZipEntryFactory zef2 = new ZipEntryFactory(ZipEntryFactory.TimeSetting.LastWriteTime);
                // LastWriteTime entry times plus the flattened names from NameTransformer, so
                // files from different user folders get distinct entry names.
                zef2.NameTransform = new NameTransformer();

                // Admin scope lists both install-level trees. Any other scope lists only its own
                // AppDataDir.
                if (m_configManager.Scope == ConfigScope.admin)
                {
                    string installDir = ConfigHelpers.GetInstallDir();

                    form.Status = "Listing ProgramData";
                    SaveListing(System.IO.Path.Combine(installDir, "ProgramData"), zip, zef2, details.includeSettings, details.selectedDates, form);
                    form.Status = "Listing UserData";
                    SaveListing(System.IO.Path.Combine(installDir, "UserData"), zip, zef2, details.includeSettings, details.selectedDates, form);
                }
                else
                {
                    form.Status = "Listing " + m_configManager.AppDataDir;
                    SaveListing(m_configManager.AppDataDir, zip, zef2, details.includeSettings, details.selectedDates, form);
                }
            }
        }

        /// <summary>
        /// Collects the selected days and the settings choice, opens the target file, then runs
        /// DoSomeWork inside a modal ProgressBarForm. Errors are logged and shown rather than
        /// thrown.
        /// </summary>
        private void buttonExportDebug_Click(object sender, EventArgs e)
        {
            try
            {
                if (listViewDebugLogs.SelectedItems.Count == 0)
                {
                    MessageBoxEx.Show(this, "Please select a log date to export from the list.");
                    return;
                }

                System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
                dlg.RestoreDirectory = true;
                // The default name is debug-export-<today>.rlz, or
                // debug-export-<today>-settings.rlz when settings are included.
                string val = String.Format("debug-export-{0}{1}", DateTime.Now.ToString("yyyy'-'MM'-'dd"),checkBoxExportIncludeSettings.Checked?"-settings.rlz":".rlz");
                dlg.FileName = val;
                dlg.Filter = "Robo debug log (*.rlz)|*.rlz" + "|All files (*.*)|*.*";
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        ExportDetails details;
                        details = new ExportDetails();
                        details.includeSettings = checkBoxExportIncludeSettings.Checked;
                        details.selectedDates = new HashSet<DateTime>();
                        foreach (ListViewItem lvi in listViewDebugLogs.SelectedItems)
                        {
                            // Row text is yyyy-MM-dd, so each parse gives that day at midnight,
                            // matching the dates PrintListing computes.
                            details.selectedDates.Add(DateTime.Parse(lvi.Text));
                        }
                        
                        // FileMode.Create overwrites an existing file. The stream is handed to
                        // DoSomeWork, whose zip stream disposes it.
                        details.outputFile = new FileStream(dlg.FileName, FileMode.Create, FileAccess.Write);

                        ProgressBarForm form = new ProgressBarForm("Exporting Debug Logs...", DoSomeWork);
                        form.Status = details;
                        form.ShowDialog(this);
                    }
                    catch (Exception ex)
                    {
                        logger.Error("exporting debug log failed...", ex);
                        MessageBox.Show(this, ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, "Could not export logs\r\n" + ex.Message, strProgramTitle);
            }
        }

        /// <summary>
        /// Matches on the row's first column, the yyyy-MM-dd day text, and returns null when no row
        /// has it.
        /// </summary>
        public ListViewItem GetItemByName(string ClientName)
        {
            foreach (ListViewItem item in listViewDebugLogs.Items)
                if (ClientName == item.Text)
                    return item;
            return null;
        }

        /// <summary>
        /// Removing a missing name is a no-op.
        /// </summary>
        public void RemoveFromClientList(string ClientName)
        {
            ListViewItem item = GetItemByName(ClientName);
            if (item != null)
                listViewDebugLogs.Items.Remove(item);
        }

        /// <summary>
        /// Deletes every debug file whose day is selected. Rows whose files were all deleted are
        /// removed. Rows with failures stay and show the bytes still left.
        /// </summary>
        private void buttonDeleteDebug_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_FTPRegistry.Scope != ConfigScope.admin)
                {
                    MessageBoxEx.Show(this, "Logs may be deleted only when running as administrator.");
                    return;
                }

                if (listViewDebugLogs.SelectedItems.Count == 0)
                {
                    MessageBoxEx.Show(this, "Please select a log date to delete from the list.");
                    return;
                }

                // Parsing the row text yields midnight dates, which GetDebugFileDate also returns,
                // so set lookups below match by day.
                HashSet<DateTime> requestedDates = new HashSet<DateTime>();
                foreach (ListViewItem lvi in listViewDebugLogs.SelectedItems)
                {
                    requestedDates.Add(DateTime.Parse(lvi.Text));
                }
           

                 // Same folder set as LoadSettings. Only the admin branch is reached because of
                 // the scope check above.
                 List<string> dirs = new List<string>();
                 if (m_FTPRegistry.Scope == ConfigScope.admin)
                 {
                     string strDebugDirMachine = m_FTPRegistry.GetSystemFilePath("Debug", "");
                     dirs.Add(strDebugDirMachine);
                     foreach (string SubDir in Directory.GetDirectories(m_FTPRegistry.UserDataDir))
                     {
                         string x = Path.Combine(SubDir, "Debug");
                         if (Directory.Exists(x))
                             dirs.Add(x);
                     }
                 }
                 else
                 {
                     string strDebugDir = m_FTPRegistry.GetStoreFilePath("Debug", "");
                     dirs.Add(strDebugDir);
                 }

                 // undeletedDates marks the days where at least one delete failed. undeletedsize
                 // sums the bytes of those failed files per day.
                 HashSet<DateTime> undeletedDates = new HashSet<DateTime>();
                    {
                        Dictionary<DateTime, long> undeletedsize = new Dictionary<DateTime, long>();
                        foreach (string dir in dirs)
                        {
                            // No existence check here, so a missing folder throws to the outer
                            // catch and stops the whole delete.
                            string[] files = Directory.GetFiles(dir);
                            foreach (string name in files)
                            {
                                try
                                {
                                    FileInfo info = new FileInfo(name);
                                    DateTime logDate = GetDebugFileDate(info);
                                    if (requestedDates.Contains(logDate) == true)
                                    {
                                        try
                                        {
                                            System.IO.File.Delete(Path.Combine(dir,name));
                                        }
                                        catch (Exception exdelete)
                                        {
                                            // Example: a day with files of 100, 200 and 300 bytes
                                            // where only the 200-byte delete fails ends with 200
                                            // for that day.
                                            undeletedsize[logDate] = (undeletedsize.ContainsKey(logDate) ? undeletedsize[logDate] : 0) + info.Length;
                                            undeletedDates.Add(logDate);
                                        }
                                    }
                                }
                                catch 
                                {
                                }
                            }
                        }
                        // Only rows for the requested days are touched. Other rows keep their old
                        // totals.
                        foreach (DateTime dt in requestedDates)
                        {
                            if (undeletedDates.Contains(dt))
                            {
                                ListViewItem item = GetItemByName(dt.ToString("yyyy'-'MM'-'dd"));
                                item.SubItems[1].Text = undeletedsize[dt].ToString();
                            }
                            else // not undeleted, ok to delete whole listing
                                RemoveFromClientList(dt.ToString("yyyy'-'MM'-'dd"));
                        }
                    }
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, "Could not delete logs\r\n" + ex.Message, strProgramTitle);
            }
        }

        /// <summary>
        /// Marks the tab dirty. The value is saved only in admin scope.
        /// </summary>
        private void checkBoxExtraDebug_CheckedChanged(object sender, EventArgs e)
        {
                                            bSettingsChanged = true;
        }

        /// <summary>
        /// Also fires during LoadSettings when the stored period is applied, which is one reason
        /// LoadSettings clears the flag at its end.
        /// </summary>
        private void comboBoxPruneDays_SelectedIndexChanged(object sender, EventArgs e)
        {
                                            bSettingsChanged = true;
        }

        /// <summary>
        /// Splits 99% of the list width evenly between the two columns. A 313-pixel list loses 3
        /// pixels, leaving 155 per column.
        /// </summary>
        private void LoggingTab_Load(object sender, EventArgs e)
        {
            // resizing columns isn't being done properly by windows for some reason; adjust here
            int adjwidth = listViewDebugLogs.Width;

        // leave space for scrollbar if needed
            adjwidth -= (adjwidth / 100);

            listViewDebugLogs.Columns[0].Width = adjwidth / 2;
            listViewDebugLogs.Columns[1].Width = adjwidth / 2;
        }

        private void listViewDebugLogs_Resize(object sender, EventArgs e)
        {
        }

        private void exportGroup_Enter(object sender, EventArgs e)
        {
            
        }
        /// <summary>
        /// Raised by every assignment to bSettingsChanged, with this tab as sender.
        /// </summary>
        public event EventHandler UpdateParent;

        //Return dirty bit
        public bool Dirty()
        {
            // True between an edit and the next LoadSettings or set_LoggingTab call that runs with
            // changes pending.
            return bSettingsChanged;
        }



    }
}

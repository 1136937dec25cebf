/*
 * Manages the Windows service named "RoboFTPServer" from a user control and keeps a small
 * file-based configuration-sync state next to the install directory. A WMI query on Win32_Service
 * fills the startup and login combo boxes, and a ServiceController reports the live status, which
 * decides which buttons are enabled and whether the install button installs or uninstalls. Start,
 * stop, restart and install all go through the ServiceState property, so each status read also
 * refreshes the whole service panel. Settings export and import stop the service, run a dialog or
 * exporter and restart it only if it had been running. The sync handlers persist the
 * master/slave/disabled choice, the slave ID and the slave list as text files, and a master pushes
 * an exported settings archive to each listed slave.
 */
using System;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Management;
using RoboLibrary;
using Tulpep.ActiveDirectoryObjectPicker;
using System.DirectoryServices.ActiveDirectory;
using System.Diagnostics;
using Common.Logging;
using System.IO;


namespace RoboServerConsole
{
    public partial class Administration : UserControl
    {
        /// <summary>
        /// Persisted by saveConfigSyncBehavior as the words "disabled", "slave" and "master", not
        /// as these numbers.
        /// </summary>
        public enum SyncBehavior { Disabled = 0, Slave = 1, Master = 2 };

        private string sInstallDir;
        /// <summary>
        /// Shared by all the service handlers; the uninstall path closes it and sets it to null,
        /// and buttonInstall_Click recreates it after the installer process finishes.
        /// </summary>
        private ServiceController serviceController;
        ILog logger = LogManager.GetLogger<Administration>();

        /// <summary>
        /// Config manager handed to the export and import dialogs; created once in the constructor.
        /// </summary>
        private RoboLibrary.IConfigManager registry;
        public Administration()
        {
            InitializeComponent();
            
            // Builds the config manager for the named settings key and reads the install directory
            // from it once.
            registry = new RoboLibrary.RoboConfigManager<RoboLibrary.RoboXMLConfig>("Robo-FTP_Server 3.4");
            sInstallDir = registry.InstallDir;

            // The service does not need to exist yet: the controller is created by name only, and
            // a missing service is detected later, when Status is read.
            serviceController = new ServiceController("RoboFTPServer");

            // Moving from the designer's initial -1 to 0 raises
            // comboBoxLogin_SelectedIndexChanged, so InstallDataTest runs once here and sets the
            // initial credential-field visibility.
            comboBoxLogin.SelectedIndex = 0;
            comboBoxStartup.SelectedIndex = 0;
            
        }

        /// <summary>
        /// Not a cheap check: each read reruns LoadServiceSettings, which issues a WMI query and
        /// rewrites the combo boxes, visibility and install button.
        /// </summary>
        private bool ServiceInstalled
        {
            get { return LoadServiceSettings(); }
        }

        /// <summary>
        /// Reading this property has side effects: it refreshes the status text and sets the
        /// enabled state of Start, Stop and Restart. When the service is not installed it returns
        /// Stopped, so callers treat "not installed" the same as "stopped".
        /// </summary>
        public ServiceControllerStatus ServiceState
        {
            get
            {
                // ServiceInstalled has already refreshed the controller and updated the panel; the
                // Refresh below reads the status again before the buttons are set.
                if ( ServiceInstalled )
                {
                    serviceController.Refresh();
                    
                    textBoxStatus.Text = serviceController.Status.ToString();
                    if ( serviceController.Status == ServiceControllerStatus.Stopped )
                    {
                        buttonStart.Enabled = true;
                        buttonRestart.Enabled = false;
                        buttonStop.Enabled = false;
                    } 
                    else if ( serviceController.Status == ServiceControllerStatus.Running )
                    {
                        buttonStop.Enabled = true;
                        buttonRestart.Enabled = true;
                        buttonStart.Enabled = false;
                    }
                    else
                    {
                        buttonStart.Enabled = false;
                        buttonRestart.Enabled = false;
                        buttonStop.Enabled = false;
                    }
                    
                    return serviceController.Status;
                }
                // For an uninstalled service the buttons were already disabled by the catch branch
                // of LoadServiceSettings.
                return ServiceControllerStatus.Stopped;
            }
        }

        private void Administration_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs in two stages. The first fills the startup and login controls from WMI and ignores
        /// any failure. The second decides whether the service is installed, because reading
        /// ServiceController.Status throws InvalidOperationException for a service name that does
        /// not exist. It returns true and switches the panel to uninstall mode, or returns false
        /// and switches it to install mode.
        /// </summary>
        public bool LoadServiceSettings()
        {
            try
            {
                // Only StartName (the logon account) and StartMode are needed; an absent service
                // yields an empty result and the loop body never runs.
                string query = "select StartName, StartMode from Win32_Service where Name = 'RoboFTPServer'";
                SelectQuery selectQuery = new SelectQuery(query);
                using ( ManagementObjectSearcher query1 = new ManagementObjectSearcher(selectQuery) )
                {
                    int x = -1;
                    string username;

                    foreach ( ManagementObject managementObject in query1.Get() )
                    {
                        // FindString is a case-insensitive prefix match, so the WMI value "Auto"
                        // selects "Automatic" and "Manual" selects "Manual". A mode with no match,
                        // such as "Disabled", returns -1 and leaves the current selection
                        // unchanged.
                        x = comboBoxStartup.FindString(managementObject["StartMode"].ToString());
                        if ( x > -1 )
                            comboBoxStartup.SelectedIndex = x;


                        username = managementObject["StartName"].ToString();

                        // Both spellings of the network service account map to index 0. Any other
                        // account name selects "Windows User" and copies the name into the
                        // username box.
                        switch ( username )
                        {
                            case "NT AUTHORITY\\NetworkService":
                                comboBoxLogin.SelectedIndex = 0;
                                break;
                            case "NetworkService":
                                comboBoxLogin.SelectedIndex = 0;
                                break;
                            case "LocalSystem":
                                comboBoxLogin.SelectedIndex = 1;
                                break;
                            default:
                                comboBoxLogin.SelectedIndex = 2;
                                // Setting this text raises textBoxUsername_TextChanged, and the
                                // index change above raises comboBoxLogin_SelectedIndexChanged, so
                                // InstallDataTest may make the credential fields visible here. For
                                // an installed service the second stage hides them again.
                                textBoxUsername.Text = username;
                                break;
                        }
            
                    }
                }
            }
            catch 
            { 
            
            }

            // Runs after the WMI stage so that its hiding of the credential fields overrides any
            // visibility that the event handlers set during that stage.
            try
            {
                serviceController.Refresh();
                textBoxStatus.Text = serviceController.Status.ToString();
                // An installed service can only be uninstalled from this panel; its startup type
                // and login are shown read-only.
                buttonInstall.Text = "Uninstall";
                comboBoxStartup.Enabled = false;
                comboBoxLogin.Enabled = false;

                labelUsername.Visible = false;
                labelPassword.Visible = false;
                labelVerify.Visible = false;
                textBoxUsername.Visible = false;
                textBoxPassword.Visible = false;
                textBoxVerify.Visible = false;
                buttonBrowse.Visible = false;

                buttonInstall.Enabled = true;

                return true;
            }
            catch
            {
                // Reached when Status throws, which is how a missing service is detected here.
                buttonStart.Enabled = false;
                buttonRestart.Enabled = false;
                buttonStop.Enabled = false;
                buttonInstall.Text = "Install";
                comboBoxStartup.Enabled = true;
                comboBoxLogin.Enabled = true;


                textBoxStatus.Text = "Service Not Installed";

                // Restores the credential fields and the install-button rule for whichever login
                // type is selected.
                InstallDataTest();
                return false;
            }

        }

        /// <summary>
        /// Saves the server's global config before stopping. It waits up to 60 seconds for Stopped;
        /// WaitForStatus throws a timeout exception if that is not reached, and the outer catch
        /// reports the status at that moment.
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            try
            {

                if ( ServiceState != ServiceControllerStatus.Stopped )
                {
                    try
                    {
                        // A failure to save the config is swallowed, so the stop still goes ahead.
                        RoboFTPServer.RSGlobalConfig srvConfig = new RoboFTPServer.RSGlobalConfig();
                        srvConfig.SaveConfig();
                    }
                    catch
                    { }

                    textBoxStatus.Text = "Stopping...";
                    serviceController.Stop();
                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, 60));
                    textBoxStatus.Text = ServiceState.ToString();
                }
            }
            catch ( Exception ex )
            {
                Program.HandleException(ex, this, "Could not stop service. Current status is " + ServiceState.ToString());
            }
        }

        /// <summary>
        /// Starts the service and waits up to 60 seconds for Running, then asks the main form to
        /// start its servers only if the service reached Running. A server-start error is reported
        /// separately from a service-start error, so the user can tell which step failed.
        /// </summary>
        private void buttonStart_Click(object sender, EventArgs e)
        {
            try
            {
                if ( ServiceState != ServiceControllerStatus.Running )
                {
                    textBoxStatus.Text = "Starting...";
                    serviceController.Start();
                    serviceController.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 60));
                    
                }
                

                // If the service is running, start the servers
                try
                {
                        // ServiceState is read again here, which also refreshes the buttons and
                        // status text after the wait.
                        if ( ServiceState == ServiceControllerStatus.Running )
                        {
                            Program.MainForm.StartServers();
                        }
                    
                }
                catch ( Exception ex )
                {
                    Program.HandleException(ex, this, "RoboFTPServer.exe is installed as a Windows Service but the following error happened while attempting to start the server(s):\n\n");
                }

            }
            catch ( Exception ex )
            {
                Program.HandleException(ex, this, "Could not start service. Current status is " + ServiceState.ToString());
            }
        }

        /// <summary>
        /// Restart is stop followed by start. The start runs only if the stop really reached
        /// Stopped; a timed-out or failed stop has already been reported by buttonStop_Click and
        /// leaves the service alone.
        /// </summary>
        private void buttonRestart_Click(object sender, EventArgs e)
        {
            this.buttonStop_Click(sender, e);
            
            if ( ServiceState == ServiceControllerStatus.Stopped )
            {
                this.buttonStart_Click(sender, e);
                
            }
        }

        /// <summary>
        /// Toggles the installation by running the server executable from the install directory,
        /// with -UnRegServer to remove the service or -Service to add it. It waits up to 30 seconds
        /// for that process and then re-checks the state. If the service is now installed and the
        /// startup type is Automatic, it is started at once.
        /// </summary>
        private void buttonInstall_Click(object sender, EventArgs e)
        {
            try
            {
                // This local config manager hides the registry field for the rest of the method,
                // and SetPermissions below is called on this instance.
                RoboLibrary.IConfigManager registry = new RoboLibrary.RoboConfigManager<RoboLibrary.RoboXMLConfig>("Robo-FTP_Server 3.4");
                string installDir = registry.InstallDir;

                // wait 30 seconds for install/uninstall call
                Process serviceInst = new Process();
                serviceInst.StartInfo.FileName = installDir + @"\RoboFTPServer.exe";

                if ( ServiceInstalled )
                {
                    // Service is already installed, it can be removed
                    buttonStop_Click(sender, e);
                    // Uninstalling a running service is abandoned when the stop did not reach
                    // Stopped; the user has already been told why.
                    if ( ServiceState != ServiceControllerStatus.Stopped )
                        return;     // stop must have failed

                    // Releases the controller before the service is unregistered; a fresh one is
                    // created after the installer process exits.
                    serviceController.Close();
                    serviceController = null;

                    serviceInst.StartInfo.Arguments = "-UnRegServer";
                }
                else
                {
                    if ( comboBoxLogin.SelectedIndex == 2 )
                    {
                        if ( !textBoxUsername.Text.Contains(@"\") )
                        {
                            //since this could an email, we need to convert it 
                            char[] domainSplitter = new char[] { '@' };
                            string[] domainSplit = textBoxUsername.Text.Split(domainSplitter);

                            // Only exactly one '@' counts as user@domain; "a@b@c" splits into
                            // three parts and falls through to the machine-name prefix.
                            if ( domainSplit.Length == 2 )
                            {
                                textBoxUsername.Text = domainSplit[1] + @"\" + domainSplit[0];
                            }
                            else
                            {
                                textBoxUsername.Text = Environment.MachineName + @"\" + textBoxUsername.Text;
                            }
                        }
                        else if ( textBoxUsername.Text.StartsWith(@".\") )
                        {
                            // The dot shorthand is expanded: ".\administrator" becomes "<machine
                            // name>\administrator", because Substring(1) keeps the backslash.
                            textBoxUsername.Text = Environment.MachineName + textBoxUsername.Text.Substring(1);
                        }
                        // The password goes on the command line as the third argument, quoted so
                        // that a password containing spaces stays a single argument.
                        serviceInst.StartInfo.Arguments = String.Format("-Service {0}:{1} {2}", textBoxUsername.Text, comboBoxStartup.Text, QuoteArgument(textBoxPassword.Text));
                        try
                        {
                            // A permissions failure is shown and logged but does not stop the
                            // install.
                            registry.SetPermissions(textBoxUsername.Text);
                        }
                        catch ( Exception x )
                        {
                            string msg = String.Format("Could not set registry permissions for {0}: {1}", textBoxUsername.Text, x.Message);

                            MessageBox.Show(msg, "Robo-FTP Server");
                            logger.Warn(msg);
                            logger.Warn(x);
                        }
                        // Called for every custom account, even when the registry permission step
                        // above failed.
                        Program.MainForm.GrantLogonAsService(textBoxUsername.Text);
                    }
                    else
                    {
                        // The built-in accounts are passed by their combo text with no password,
                        // for example "-Service NetworkService:Manual".
                        serviceInst.StartInfo.Arguments = String.Format("-Service {0}:{1}", comboBoxLogin.Text, comboBoxStartup.Text);
                    }

                }

                // Running without the shell lets WorkingDirectory take effect and ties the wait
                // below to the executable itself.
                serviceInst.StartInfo.UseShellExecute = false;
                serviceInst.StartInfo.WorkingDirectory = installDir;
                serviceInst.Start();
                // Waits at most 30 seconds; the installer is not killed if it is still running,
                // and the checks below just see whatever state the service has reached by then.
                serviceInst.WaitForExit(30000);

                // Non-null unless the uninstall branch ran, so after an uninstall a new controller
                // is bound to the service name.
                if ( serviceController == null )
                {
                    serviceController = new ServiceController("RoboFTPServer");
                }

                // Index 0 is "Automatic". After an uninstall, ServiceInstalled is false and
                // nothing is started.
                if ( ServiceInstalled && comboBoxStartup.SelectedIndex == 0 )
                {
                    buttonStart_Click(sender, e);
                    
                }

            }
            catch ( Exception ex )
            {
                Program.HandleException(ex, this, "Could not install/remove service.");

            }
        }

        /// <summary>
        /// Wraps one value in double quotes so the Windows command-line parser reads it back as a
        /// single argument with its original text. Backslashes stay literal unless they precede a
        /// quote or the closing quote. For example, a\"b becomes "a\\\"b", pw\ becomes "pw\\", a\b
        /// stays "a\b" and an empty string becomes "".
        /// </summary>
        private static string QuoteArgument(string arg)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder("\"");
            int backslashes = 0;
            // Backslashes are only counted here; how many get written depends on the next
            // character.
            foreach ( char c in arg )
            {
                if ( c == '\\' )
                {
                    backslashes++;
                    continue;
                }
                // Before a literal quote, each pending backslash is doubled and one more escapes
                // the quote itself, so 1 pending backslash becomes 3.
                if ( c == '"' )
                    sb.Append('\\', backslashes * 2 + 1);
                else
                    sb.Append('\\', backslashes);
                backslashes = 0;
                sb.Append(c);
            }
            // Trailing backslashes are doubled so the closing quote is not read as escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            DirectoryObjectPickerDialog picker = new DirectoryObjectPickerDialog
            {
                AllowedObjectTypes = ObjectTypes.Users,
                DefaultObjectTypes = ObjectTypes.Users,
                AllowedLocations = Locations.All,
                DefaultLocations = Locations.LocalComputer,
                MultiSelect = false,
                ShowAdvancedView = true
            };

            // GetComputerDomain throws when the machine is not joined to a domain, so the picker
            // then keeps LocalComputer as its starting location.
            try
            {
                //https://code.google.com/p/directoryobjectpicker/wiki/Usage
                //http://msdn.microsoft.com/en-us/library/bb343045.aspx
                Domain d = Domain.GetComputerDomain();
                picker.DefaultLocations = Locations.JoinedDomain;
            }
            catch
            {
                //we must not be domain joined
            }



            if ( picker.ShowDialog(this) == DialogResult.OK )
            {
                DirectoryObject dirObj = picker.SelectedObject;

                logger.InfoFormat( "user.Name = '{0}', user.Path = '{1}', \r\nuser.Upn = '{2}', user.SchemaClassName = '{3}'", dirObj.Name, dirObj.Path, dirObj.Upn, dirObj.SchemaClassName);

                // Local accounts come back with an empty UPN, so the name has to be taken from the
                // path instead.
                if ( dirObj.Upn.Length == 0 )
                {
                    string server = "";
                    string username = "";

                    // A case-sensitive search for the machine name in the path.
                    int x = dirObj.Path.IndexOf(Environment.MachineName);
                    // LDAP paths are parsed by UserSettings.parseLDAP into server and user.
                    if ( dirObj.Path.StartsWith(@"LDAP://") && UserSettings.parseLDAP(dirObj.Path, ref server, ref username) )
                    {
                        textBoxUsername.Text = server + @"\" + username;
                    }
                    else if ( x != -1 )
                    {
                        textBoxUsername.Text = dirObj.Path.Substring(x).Replace('/', '\\');
                    }
                    else
                    {
                        logger.ErrorFormat("Could not parse user out of {0}", dirObj.Path);
                        // The ".\" prefix is later expanded to the machine name by
                        // buttonInstall_Click.
                        textBoxUsername.Text = @".\" + dirObj.Name;
                    }
                }
                else
                {
                    textBoxUsername.Text = dirObj.Upn;
                }
            }
        }

        /// <summary>
        /// The single rule for the install form. Only "Windows User" (index 2) shows the account
        /// fields, and then Install is enabled only when the username and password are non-empty
        /// and the password equals the verify box. For the built-in accounts the fields are hidden
        /// and Install is always enabled.
        /// </summary>
        private void InstallDataTest()
        {
            if ( comboBoxLogin.SelectedIndex == 2 )
            {
                labelUsername.Visible = true;
                labelPassword.Visible = true;
                labelVerify.Visible = true;
                textBoxUsername.Visible = true;
                textBoxPassword.Visible = true;
                textBoxVerify.Visible = true;
                buttonBrowse.Visible = true;

                if ( textBoxPassword.Text.Length > 0 && textBoxUsername.Text.Length > 0 && textBoxPassword.Text == textBoxVerify.Text )
                {
                    buttonInstall.Enabled = true;
                }
                else
                {
                    buttonInstall.Enabled = false;
                }
            }
            else
            {
                labelUsername.Visible = false;
                labelPassword.Visible = false;
                labelVerify.Visible = false;
                textBoxUsername.Visible = false;
                textBoxPassword.Visible = false;
                textBoxVerify.Visible = false;
                buttonBrowse.Visible = false;

                buttonInstall.Enabled = true;
            }
        }

        /// <summary>
        /// These four handlers re-apply the InstallDataTest rule each time the login choice or any
        /// credential text changes.
        /// </summary>
        private void comboBoxLogin_SelectedIndexChanged(object sender, EventArgs e)
        {
            InstallDataTest();
        }

        private void textBoxUsername_TextChanged(object sender, EventArgs e)
        {
            InstallDataTest();
        }

        private void textBoxPassword_TextChanged(object sender, EventArgs e)
        {
            InstallDataTest();
        }

        private void textBoxVerify_TextChanged(object sender, EventArgs e)
        {
            InstallDataTest();
        }

        /// <summary>
        /// F5 anywhere in the tab control rereads the service state from WMI and the controller.
        /// </summary>
        private void tabControlAdministration_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                LoadServiceSettings();
            }
        }

        /// <summary>
        /// Asks first, stops the service if it is in any state other than Stopped, shows the export
        /// dialog aimed at an export file, and restarts the service only if this method stopped it.
        /// </summary>
        private void buttonExport_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(this, "Settings management requires stopping the Robo-FTP Server service.\r\nIt will be restarted after you are done.\r\nWould you like to proceed?", "Robo-FTP Server 3.4", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if ( result == DialogResult.OK)
            {
                // first stop |RF
                // second open export dialog
                // lastly restart RF

                ServiceController sc = new ServiceController("RoboFTPServer");
                try
                {
                    bool restart = false;
                    // The restart flag records whether this handler stopped the service, so a
                    // service that was already stopped stays stopped.
                    if ( sc.Status != ServiceControllerStatus.Stopped )
                    {
                        restart = true;
                        sc.Stop();
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, new System.TimeSpan(0, 0, 60));
                    }

                    // The using block disposes the dialog before the restart.
                    using ( ExportSettings ExportDialog = new ExportSettings(registry, "Robo-FTP Server") )
                    {

                        // export to an export file, instead of the registry
                        ExportDialog.Destination = ConfigScope.ExportFile;
                        ExportDialog.ShowDialog(this);
                    }

                    if ( restart )
                    {
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running, new System.TimeSpan(0, 0, 60));
                    }

                }
                catch ( Exception)
                {
                    // Any failure in the stop, the dialog or the restart ends up here; a service
                    // stopped before the failure is not restarted by this handler.
                    MessageBox.Show(this, "Service installation problem. Please contact support", "Robo-FTP Server 3.4");
                }
            }
        }
        /// <summary>
        /// Index 0 is the Service Management tab and 1 is the ConfigSync tab, in the order they are
        /// added to the tab control.
        /// </summary>
        public void SelectPage(int idx)
        {
            tabControlAdministration.SelectedIndex = idx;
        }



        /// <summary>
        /// Exports all settings to outputPath with no dialog; PushConfig uses it to build the
        /// archive sent to slaves. Like the export button, it stops a non-stopped service first and
        /// restarts it afterwards. On any exception it logs the error and tries to start the
        /// service again if it had been stopped here. It returns false on failure and true
        /// otherwise.
        /// </summary>
        public static bool Export(string outputPath)
        {
            ServiceController sc = new ServiceController("RoboFTPServer");
            RoboLibrary.IConfigManager registry = new RoboLibrary.RoboConfigManager<RoboLibrary.RoboXMLConfig>("Robo-FTP_Server 3.4");
            bool restart = false;
            try
            {
                // The restart flag is declared outside the try so the catch can tell whether this
                // call stopped the service.
                if ( sc.Status != ServiceControllerStatus.Stopped )
                {
                    restart = true;
                    sc.Stop();
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, new System.TimeSpan(0, 0, 60));
                }

                using ( ExportSettings ExportDialog = new ExportSettings(registry, "Robo-FTP Server") )
                {

                    // The export has no password and decrypts passwords. Only the current user's
                    // settings are exported unless the local machine config is writable.
                    bool decryptPasswords = true;
                    string password = "";
                    RoboConfigManager<RoboXMLConfig> myRSConfig = registry as RoboConfigManager<RoboXMLConfig>;
                    ILog logger = LogManager.GetLogger<Administration>();
                    bool machineConfigWritable = false;
                    // If the config manager is not the XML-backed type, myRSConfig stays null and
                    // machineConfigWritable stays false, so the export covers only the current
                    // user's settings.
                    if ( myRSConfig != null )
                        machineConfigWritable = myRSConfig.LMConfig.Writable;

                    // this is the immediate, same-step, export with nothing special being checked for (does not check for RMUI, etc..)
                    SettingsExporter.ExportAll(outputPath, !machineConfigWritable, password, myRSConfig, null, logger, decryptPasswords);
                }

                if ( restart )
                {
                    sc.Start();
                    sc.WaitForStatus(ServiceControllerStatus.Running, new System.TimeSpan(0, 0, 60));
                }

            }
            catch ( Exception ex )
            {
                LogManager.GetLogger<Administration>().Error(ex);
                // A best-effort restart: Refresh picks up the current status, and a second failure
                // is only logged so that the method can still return false.
                try
                {
                    sc.Refresh();
                    if ( restart && sc.Status == ServiceControllerStatus.Stopped )
                        sc.Start();
                }
                catch ( Exception ex2 )
                {
                    LogManager.GetLogger<Administration>().Error(ex2);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Mirrors buttonExport_Click but imports a settings file into the local machine
        /// configuration. After the service is back up, it calls Sync so that a master forwards the
        /// imported settings to its slaves.
        /// </summary>
        private void buttonImport_Click_1(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(this, "Settings management requires stopping the Robo-FTP Server service.\r\nIt will be restarted after you are done.\r\nWould you like to proceed?", "Robo-FTP Server 3.4", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

            if ( result == DialogResult.OK)
            {
                ServiceController sc = new ServiceController("RoboFTPServer");
                try
                {
                    bool restart = false;
                    if ( sc.Status != ServiceControllerStatus.Stopped )
                    {
                        restart = true;
                        sc.Stop();
                        sc.WaitForStatus(ServiceControllerStatus.Stopped, new System.TimeSpan(0, 0, 60));
                    }

                    using ( ImportSettingsFile form = new ImportSettingsFile(registry, "Robo-FTP Server") )
                    {
                        // The import is written to the local machine scope.
                        form.Destination = ConfigScope.HKEY_LOCAL_MACHINE_CONFIG;
                        form.ShowDialog(this);
                    }

                    if ( restart )
                    {
                        sc.Start();
                        sc.WaitForStatus(ServiceControllerStatus.Running, new System.TimeSpan(0, 0, 60));
                    }

                    // When this server is a master, Sync goes through Export, which stops and
                    // restarts the just-restarted service once more.
                    Sync();

                }
                catch ( Exception)
                {
                    MessageBox.Show(this, "Service installation problem. Please contact support", "Robo-FTP Server 3.4");
                }
            }
        }

        /// <summary>
        /// Hides both the master-only and the slave-only controls; the activate methods call it
        /// first and then show their own set.
        /// </summary>
        private void HideExtraSettings()
        {
            slaveListLabel.Visible = false;
            slaveListTextbox.Visible = false;
            slaveListHowtoLabel.Visible = false;

            slaveIdLabel.Visible = false;
            slaveIdTextbox.Visible = false;
        }
        /// <summary>
        /// Brings the ConfigSync tab in line with the stored behavior. When IsLicenseNormal reports
        /// true, it forces Disabled and writes that back to the file. Otherwise it checks the
        /// stored choice, shows the matching controls and copies the behavior and slave ID into
        /// server entry 1 of a new RSGlobalConfig.
        /// </summary>
        public void LoadConfigSyncSettings()
        {
            HideExtraSettings();

            // ConfigSync is not available with a normal license
            if(RoboLibrary.ProcessUtils.IsLicenseNormal())
            {
                // The radio buttons have AutoCheck off in the designer, so every Checked state in
                // this class is set explicitly, and all three are set to keep exactly one checked.
                syncBehaviorMasterRB.Checked     = false;
                syncBehaviorSlaveRB.Checked      = false;
                syncBehaviorDisabledRB.Checked   = true;
                saveConfigSyncBehavior(SyncBehavior.Disabled);
                return;
            }

            // A missing or unrecognised behavior file reads as Disabled.
            SyncBehavior behavior = loadConfigSyncBehavior();
            // All three radios are cleared first; the switch below then checks exactly one.
            syncBehaviorMasterRB.Checked = syncBehaviorSlaveRB.Checked = syncBehaviorDisabledRB.Checked = false;
            switch(behavior) {

                case SyncBehavior.Master:
                    syncBehaviorMasterRB.Checked = true;
                    activateMasterBehavior();
                    break;

                case SyncBehavior.Slave:
                    syncBehaviorSlaveRB.Checked = true;
                    activateSlaveBehavior();
                    break;

                default:
                    syncBehaviorDisabledRB.Checked = true;  // backup method to use if nothing else was valid
                    break;
            }

            // The RSServerConfig values are mapped from the same behavior: Master to cSBMaster,
            // Slave to cSBSlave, anything else to cSBIgnore.
            RoboFTPServer.RSGlobalConfig srvConfig = new RoboFTPServer.RSGlobalConfig();
            RoboFTPServer.RSServerConfig cfg = srvConfig.Servers[1];
            switch(behavior) {
                case SyncBehavior.Master:
                    cfg.ConfigSyncBehavior = (int) RoboFTPServer.eRSConfigSyncBehavior.cSBMaster;
                    break;
                
                case SyncBehavior.Slave:
                    cfg.ConfigSyncBehavior = (int) RoboFTPServer.eRSConfigSyncBehavior.cSBSlave;
                    break;

                default:
                    cfg.ConfigSyncBehavior = (int) RoboFTPServer.eRSConfigSyncBehavior.cSBIgnore;
                    break;
            }
            // getSlaveID creates and writes slave_id.txt if it does not exist yet, so loading this
            // tab can create that file.
            cfg.ConfigSyncSlaveID = getSlaveID();
        }

        /// <summary>
        /// Pushes the configuration only when the stored behavior is Master and IsLicenseNormal
        /// reports false; otherwise it does nothing.
        /// </summary>
        public static void Sync()
        {
            if(loadConfigSyncBehavior() != SyncBehavior.Master)
                return;

            if(RoboLibrary.ProcessUtils.IsLicenseNormal())
                return;

            PushConfig();
        }

        /// <summary>
        /// Returns true when the click must be refused. When IsLicenseEval reports true, only a
        /// warning is shown and the change goes through. When IsLicenseNormal reports true, the
        /// radios are reset to Disabled and true is returned.
        /// </summary>
        private bool RestrictConfigSync() {
            if(RoboLibrary.ProcessUtils.IsLicenseEval())
                MessageBox.Show(this, "WARNING: ConfigSync is an enterprise-only feature. It will work during the evaluation period, but will be disabled upon activation with a non-Enterprise serial number.", "Robo-FTP Server 3.4");
            else if(RoboLibrary.ProcessUtils.IsLicenseNormal())
            {
                MessageBox.Show(this, "ConfigSync is an enterprise-only feature. Please purchase an enterprise license to enable ConfigSync.", "Robo-FTP Server 3.4");
                syncBehaviorDisabledRB.Checked = true;
                syncBehaviorMasterRB.Checked   = false;
                syncBehaviorSlaveRB.Checked    = false;
                // Reloads the slave list from its file into the text box, which may still be
                // hidden.
                loadSlaveList();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each radio click handler checks the license, sets all three radios by hand, shows the
        /// matching controls and writes the new behavior file.
        /// </summary>
        private void syncBehaviorDisabledRB_Click(object sender, EventArgs e)
        {
            if(RestrictConfigSync())
                return;

            HideExtraSettings();
            syncBehaviorMasterRB.Checked     = false;
            syncBehaviorSlaveRB.Checked      = false;
            syncBehaviorDisabledRB.Checked   = true;
            saveConfigSyncBehavior(SyncBehavior.Disabled);
        }

        /// <summary>
        /// Shows the slave-list editor. Both callers check the master radio before calling, so the
        /// list is loaded from slave_list.txt.
        /// </summary>
        private void activateMasterBehavior() {
            HideExtraSettings();

            slaveListLabel.Visible           = true;
            slaveListTextbox.Visible         = true;
            slaveListHowtoLabel.Visible      = true;

            // Loading sets the text box, which raises slaveListTextbox_TextChanged and writes the
            // same text back to slave_list.txt.
            if(syncBehaviorMasterRB.Checked)
                loadSlaveList();
            else
                saveSlaveList();
        }

        private void syncBehaviorMasterRB_Click(object sender, EventArgs e)
        {
            if(RestrictConfigSync())
                return;

            syncBehaviorMasterRB.Checked     = true;
            syncBehaviorSlaveRB.Checked      = false;
            syncBehaviorDisabledRB.Checked   = false;
            activateMasterBehavior();
            saveConfigSyncBehavior(SyncBehavior.Master);
        }
        
        /// <summary>
        /// Returns slaveId unchanged once RSGlobalConfig can be built. If building it throws, the
        /// text shown in the slave ID box is an error message instead.
        /// </summary>
        private string getSlaveCookie(string slaveId)
        {
            try {
                RoboFTPServer.RSGlobalConfig srvConfig = new RoboFTPServer.RSGlobalConfig();
                RoboFTPServer.RSServerConfig cfg = srvConfig.Servers[1];
                return slaveId;
            } catch(Exception e) {
                return "COULD NOT OBTAIN SLAVE ID: " + e.Message;
            }
        }

        /// <summary>
        /// Shows this machine's slave ID. It also makes sure that UserSettings has a user with that
        /// ID as its name, adding one as a slave user if not.
        /// </summary>
        private void activateSlaveBehavior()
        {
            HideExtraSettings();
            slaveIdLabel.Visible             = true;
            slaveIdTextbox.Visible           = true;

            string slaveID       = getSlaveID();
            slaveIdTextbox.Text  = getSlaveCookie(slaveID);

            if(!UserSettings.UserExists(slaveID))
                UserSettings.AddSlaveUser(slaveID);
        }

        /// <summary>
        /// Every ConfigSync file lives under the server config's InstallDir.
        /// </summary>
        private static string getConfigDir() {
            RoboFTPServer.RSGlobalConfig srvConfig = new RoboFTPServer.RSGlobalConfig();
            return srvConfig.InstallDir;
        }

        /// <summary>
        /// Files are written straight into this folder, and File.WriteAllText throws
        /// DirectoryNotFoundException when the folder does not exist.
        /// </summary>
        private static string getSlaveIdDir()
        {
            return getConfigDir() + @"\ProgramData";
        }

        /// <summary>
        /// Returns a stable per-machine ID. The first call generates "x" plus a 36-character GUID
        /// (37 characters in all) and stores it; later calls return the file's content verbatim.
        /// </summary>
        public static string getSlaveID()
        {
            string slaveIdPath = getSlaveIdDir() + @"\slave_id.txt";

            // The stored text is returned exactly as read, with no trimming, so any edit to the
            // file changes the ID.
            if(File.Exists(slaveIdPath))
            {
                return File.ReadAllText(slaveIdPath);
            }

            // the "x" prefix makes slave IDs compatible with RSX token semantics
            string ret = "x" + Guid.NewGuid().ToString();
            // Writes the new ID so later calls and later runs return the same value.
            File.WriteAllText(slaveIdPath, ret);
            return ret;
        }

        /// <summary>
        /// Called on every change to the slave-list text box, so each keystroke rewrites
        /// slave_list.txt.
        /// </summary>
        private void saveSlaveList() {
            string slaveLstPath = getSlaveIdDir() + @"\slave_list.txt";
            File.WriteAllText(slaveLstPath, slaveListTextbox.Text);
        }

        /// <summary>
        /// Returns the raw list, one slave entry per line, or an empty string when no list file
        /// exists.
        /// </summary>
        private static string getSlaveList() {
            string slaveLstPath = getSlaveIdDir() + @"\slave_list.txt";

            if(File.Exists(slaveLstPath))
                return File.ReadAllText(slaveLstPath);

            return "";
        }

        private void loadSlaveList() {
            slaveListTextbox.Text = getSlaveList();
        }

        /// <summary>
        /// Sends one exported archive to a slave described by "GUID:host:port", for example
        /// "xGUID:host1:8080", with a 30-second timeout. A bad format or a non-integer port fills
        /// errMsg and returns false without sending. Exceptions from PushConfig are not caught
        /// here.
        /// </summary>
        private static bool PushConfigToSlave(string slaveCookie, string configPath, ref string errMsg)
        {
            RoboFTPServer.RSGlobalConfig srvConfig = new RoboFTPServer.RSGlobalConfig();
            RoboFTPServer.RSServerConfig cfg = srvConfig.Servers[1];

            // Empty tokens are dropped, so "a::b:c" still counts as three tokens; a host with
            // colons of its own yields more than three and is rejected.
            string[] slaveCookieTokens = slaveCookie.Split(new string[]{":"}, StringSplitOptions.RemoveEmptyEntries);
            if(slaveCookieTokens.Length != 3) {
                errMsg = "Slave information does not match format GUID:SLAVE_HOSTNAME_OR_IP:SLAVE_PORT_NUMBER";
                return false;
            }

            string slaveGuid      = slaveCookieTokens[0];
            string slaveServer    = slaveCookieTokens[1];
            string slavePortStr   = slaveCookieTokens[2];

            int slavePortNum      = 80;
            // TryParse overwrites the preset 80 in every case, so a failed parse returns before
            // the value is used.
            if(!int.TryParse(slavePortStr, out slavePortNum))
            {
                errMsg = "Given slave port number (" + slavePortStr + ") is not a valid integer";
                return false;
            }

            // The GUID is passed in two argument positions of PushConfig.
            int timeoutSecs = 30;
            cfg.PushConfig(slaveServer, slavePortNum, slaveGuid, slaveGuid, timeoutSecs, configPath);
            return true;
        }

        /// <summary>
        /// Exports the current settings to pushed_config.rsz in the install directory, pushes that
        /// file to every non-blank line of the slave list, then deletes it. A bad slave entry shows
        /// a message and the loop moves on to the next entry.
        /// </summary>
        private static void PushConfig() {
            string pathToPushedConfig = getConfigDir() + @"\pushed_config.rsz";
            if(Export(pathToPushedConfig)) {
                string slaveListStr = getSlaveList();
                // Splitting on both CR and LF with empty entries removed handles CRLF line ends
                // and blank lines; a line of spaces stays and then fails the three-token check.
                string[] slaveListTokens = slaveListStr.Split(new string[]{"\r", "\n"}, StringSplitOptions.RemoveEmptyEntries);
            
                foreach(string slaveCookie in slaveListTokens) {
                    string errMsg = "";
                    // Each failure raises its own modal message box, so a list with several bad
                    // lines shows several boxes in turn.
                    if(!PushConfigToSlave(slaveCookie, pathToPushedConfig, ref errMsg)) {
                        MessageBox.Show(errMsg, "Robo-FTP Server");
                    }
                }

                // The archive holds settings exported with decrypted passwords, and it is removed
                // after the loop unless an exception ends the push first.
                if(File.Exists(pathToPushedConfig))
                    File.Delete(pathToPushedConfig);
            }
            else
            {
                MessageBox.Show("Settings could not be exported, so they were not pushed to the slaves.", "Robo-FTP Server");
            }
        }

        /// <summary>
        /// Keeps slave_list.txt in step with the text box; reading the list for a push always goes
        /// through the file, never the text box.
        /// </summary>
        private void slaveListTextbox_TextChanged(object sender, EventArgs e)
        {
            saveSlaveList();
        }

        /// <summary>
        /// Any value other than Slave or Master, including an out-of-range enum value, is stored as
        /// "disabled".
        /// </summary>
        private static void saveConfigSyncBehavior(SyncBehavior behavior)
        {
            string syncBehPath = getSlaveIdDir() + @"\slavemaster_behavior.txt";
            string behavioralString = "disabled";
            switch(behavior) {

                case SyncBehavior.Slave:
                    behavioralString = "slave";
                    break;

                case SyncBehavior.Master:
                    behavioralString = "master";
                    break;
            }
            File.WriteAllText(syncBehPath, behavioralString);
        }

        /// <summary>
        /// Only an exact, case-sensitive "slave" or "master" is recognised. A missing file, any
        /// other text or even a trailing newline reads as Disabled.
        /// </summary>
        public static SyncBehavior loadConfigSyncBehavior()
        {
            string behavioralString = "";
            
            string syncBehPath = getSlaveIdDir() + @"\slavemaster_behavior.txt";
            if(!File.Exists(syncBehPath))
                return SyncBehavior.Disabled;

            behavioralString = File.ReadAllText(syncBehPath);

            switch(behavioralString) {
                case "slave":
                    return SyncBehavior.Slave;

                case "master":
                    return SyncBehavior.Master;

                default:
                    return SyncBehavior.Disabled;
            }
        }

        /// <summary>
        /// Choosing slave shows this machine's ID for the master's list, and activateSlaveBehavior
        /// makes sure the matching user exists before the behavior file is written.
        /// </summary>
        private void syncBehaviorSlaveRB_Click(object sender, EventArgs e)
        {
            if(RestrictConfigSync())
                return;

            syncBehaviorMasterRB.Checked     = false;
            syncBehaviorSlaveRB.Checked      = true;
            syncBehaviorDisabledRB.Checked   = false;
            activateSlaveBehavior();
            saveConfigSyncBehavior(SyncBehavior.Slave);
        }
    }
}

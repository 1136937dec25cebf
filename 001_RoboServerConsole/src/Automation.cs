/*
 * Edits one event-script mode and script list that servers 1 and 2 share. LoadEventScriptConfig
 * fills the radios and the serverEventScripts1 child from server 1. A radio change, or the child
 * setting CommitPending, marks the page dirty through EventScriptCommit. Apply writes the settings
 * to both servers and then calls Administration.Sync, while Cancel reloads them. Each button
 * passes its outcome to Program.MainForm.CancelExiting.
 */
using System;
using System.Windows.Forms;

using RoboFTPServer;

namespace RoboServerConsole
{
    public partial class Automation : UserControl
    {
        private bool bEventScriptCommit;

        /// <summary>
        /// The dirty state has one switch: the Apply and Cancel buttons are visible exactly when
        /// this is true.
        /// </summary>
        public bool EventScriptCommit
        {
            get { return bEventScriptCommit; }
            set
            {
                buttonEventScriptsOK.Visible = value;
                buttonEventScriptsCancel.Visible = value;
                bEventScriptCommit = value;
            }
        }

        public Automation()
        {
            InitializeComponent();
            serverEventScripts1.CommitChanged += new EventHandler(serverEventScripts1_CommitChanged);
        }

        private ServerEvtScriptModes ScriptMode
        {
            get
            {
                // All takes precedence over Each; with no radio checked the mode is SESModeNone.
                if (radioButtonScriptsAll.Checked)
                    return ServerEvtScriptModes.SESModeAll;
                if (radioButtonScriptsEach.Checked)
                    return ServerEvtScriptModes.SESModeEach;
                return ServerEvtScriptModes.SESModeNone;
            }
            set
            {
                // All three radios are assigned, so a known mode leaves only its radio checked.
                // Each change fires radioButtonScripts_CheckedChanged, which sets
                // EventScriptCommit to true.
                radioButtonScriptsAll.Checked = (value == ServerEvtScriptModes.SESModeAll);
                radioButtonScriptsEach.Checked = (value == ServerEvtScriptModes.SESModeEach);
                radioButtonScriptsNone.Checked = (value == ServerEvtScriptModes.SESModeNone);
            }
        }

        public void LoadEventScriptConfig()
        {
            // The reload is skipped while edits are pending so it cannot overwrite them; Cancel
            // clears the backing flag first to force the reload.
            if (!EventScriptCommit)
            {
                try
                {
                    RSGlobalConfig roboConfig = new RSGlobalConfig();
                    // 1 = FTP, 2 = SSH; both servers hold the same event scripts
                    RSServerConfig cfg = roboConfig.Servers[1];
                    serverEventScripts1.DialogInitialDirectory = roboConfig.InstallDir + "\\ProgramData\\Scripts";
                    serverEventScripts1.LoadConfig(cfg);
                    serverEventScripts1.CommitPending = false;
                    ScriptMode = cfg.ServerEventScriptMode;
                    // This must follow the ScriptMode assignment, whose radio events just set the
                    // flag to true; resetting it keeps a fresh load from looking dirty.
                    EventScriptCommit = false;
                }
                catch (Exception e)
                {
                    Program.HandleException(e, this, "Could not load event script settings.");
                }
            }
        }

        private bool SaveEventScriptConfig()
        {
            try
            {
                RSGlobalConfig roboConfig = new RSGlobalConfig();
                // Both servers get the same mode and scripts, and each is saved on its own. If the
                // second one throws, the first is already saved and Sync is skipped.
                for (int i = 1; i <= 2; i++)
                {
                    RSServerConfig cfg = roboConfig.Servers[i];
                    cfg.ServerEventScriptMode = ScriptMode;
                    serverEventScripts1.SaveConfig(cfg);
                    cfg.SaveConfig();
                }
                Administration.Sync();
                serverEventScripts1.CommitPending = false;
                EventScriptCommit = false;
            }
            catch (Exception e)
            {
                Program.HandleException(e, this, "Unable to save event script settings.");
                return false;
            }

            return true;
        }

        private void serverEventScripts1_CommitChanged(object sender, EventArgs e)
        {
            // Only a change to pending marks the page dirty; the child clearing its flag is
            // ignored, since Load and Save reset EventScriptCommit themselves.
            if (serverEventScripts1.CommitPending)
                EventScriptCommit = true;
        }

        private void radioButtonScripts_CheckedChanged(object sender, EventArgs e)
        {
            // The shared list can be edited only in All mode; for None or Each it is disabled but
            // keeps its contents.
            serverEventScripts1.Enabled = radioButtonScriptsAll.Checked;
            EventScriptCommit = true;
        }

        private void buttonEventScriptsOK_Click(object sender, EventArgs e)
        {
            bEventScriptCommit = false;
            // A failed save returns false, so the page stays dirty with Apply and Cancel shown,
            // and exiting stays blocked.
            EventScriptCommit = !SaveEventScriptConfig();
            Program.MainForm.CancelExiting = bEventScriptCommit;
        }

        private void buttonEventScriptsCancel_Click(object sender, EventArgs e)
        {
            bEventScriptCommit = false;
            LoadEventScriptConfig();
            Program.MainForm.CancelExiting = false;
        }

        private void buttonSecuritySettings_Click(object sender, EventArgs e)
        {
            using (SecuritySettings securitySettings = new SecuritySettings())
            {
                securitySettings.StartPosition = FormStartPosition.CenterParent;
                securitySettings.ShowDialog(this);
            }
        }
    }
}

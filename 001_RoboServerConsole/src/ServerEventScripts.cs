/*
 * A user control that keeps one script file path for each value of the server event enumeration
 * and lets the user edit them one event at a time. The combo box picks the event, and the text box
 * or the browse button sets its path in the shared map, where an empty string means no script.
 * LoadConfig fills the map from a server or user configuration and SaveConfig writes it back, so
 * load must come before editing for the saved values to be meaningful. Each edit sets
 * CommitPending, which raises CommitChanged so the host can react to unsaved changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class ServerEventScripts : UserControl
    {
        
        /// <summary>
        /// Raised only when CommitPending actually changes value, not on every edit.
        /// </summary>
        public event System.EventHandler CommitChanged;

        private bool bCommitPending = false;
        /// <summary>
        /// Setting the same value twice raises CommitChanged once, for example true then true gives
        /// one event.
        /// </summary>
        public bool CommitPending
        {
            get { return bCommitPending; }
            set 
                {
                    if (value != bCommitPending)
                    {
                        bCommitPending = value; 
                        OnCommitChanged(new System.EventArgs());
                    }
                }
        }

        protected void OnCommitChanged(System.EventArgs e)
        {
            if (this.CommitChanged != null)
                this.CommitChanged(this,e);   
        
        }


        /// <summary>
        /// Every enumeration value, NoEvent included, is seeded as a key in the constructor, so
        /// lookups for defined values never miss.
        /// </summary>
        Dictionary<RoboFTPServer.ServerEvents, string> m_EventScriptMap;
        /// <summary>
        /// All values of the enumeration, in declaration order; it drives the seeding, load and
        /// save loops.
        /// </summary>
        System.Array list = Enum.GetValues(typeof(RoboFTPServer.ServerEvents));

        /// <summary>
        /// Read-only view of the map; callers cannot change a script path through it.
        /// </summary>
        public string this[RoboFTPServer.ServerEvents index]
        {
            get
            {
                return m_EventScriptMap[index];
            }
        }

        /// <summary>
        /// Empty means the dialog is left at its own starting folder.
        /// </summary>
        private string m_strDialogInitialDirectory = "";
        public string DialogInitialDirectory
        {
            get { return m_strDialogInitialDirectory; }
            set { m_strDialogInitialDirectory = value; }
        }
        public ServerEventScripts()
        {
            InitializeComponent();
            
            //Create an Event->Script map
            //Initialize the script names to empty
            m_EventScriptMap = new Dictionary<RoboFTPServer.ServerEvents, string>();
            foreach (RoboFTPServer.ServerEvents e in list)
            {
                // Start every event with no script so the indexer and SaveConfig always find an
                // entry.
                m_EventScriptMap[e] = "";
            }

            // Only ten user-facing events are listed here; Server Start is appended by the server
            // overload of LoadConfig.
            comboBoxSelectEvent.Items.Clear();
            comboBoxSelectEvent.Items.Add("Logon");
            comboBoxSelectEvent.Items.Add("Logoff");
            comboBoxSelectEvent.Items.Add("Change Directory");
            comboBoxSelectEvent.Items.Add("Upload Begin");
            comboBoxSelectEvent.Items.Add("Download Begin");
            comboBoxSelectEvent.Items.Add("Upload Complete");
            comboBoxSelectEvent.Items.Add("Download Complete");
            comboBoxSelectEvent.Items.Add("Delete Complete");
            comboBoxSelectEvent.Items.Add("Rename Complete");
            comboBoxSelectEvent.Items.Add("Post Received");

        }

        /// <summary>
        /// Gives the combo box text for an event so SelectFirstItem can select it by value;
        /// unmapped values yield an empty string.
        /// </summary>
        private string ServerEventNameByEnum(RoboFTPServer.ServerEvents eNum)
        {
            switch (eNum)
            {
                case RoboFTPServer.ServerEvents.LogonEvent:
                    return "Logon"; 
                case RoboFTPServer.ServerEvents.LogoffEvent:
                    return "Logoff"; 
                case RoboFTPServer.ServerEvents.ChgDirEvent:
                    return "Change Directory"; 
                case RoboFTPServer.ServerEvents.UploadBeginEvent:
                    return "Upload Begin"; 
                case RoboFTPServer.ServerEvents.DownloadBeginEvent:
                    return "Download Begin"; 
                case RoboFTPServer.ServerEvents.UploadCompleteEvent:
                    return "Upload Complete"; 
                case RoboFTPServer.ServerEvents.DownloadCompleteEvent:
                    return "Download Complete"; 
                case RoboFTPServer.ServerEvents.DeleteCompleteEvent:
                    return "Delete Complete";
                case RoboFTPServer.ServerEvents.RenameCompleteEvent:
                    return "Rename Complete"; 
                case RoboFTPServer.ServerEvents.PostEvent:
                    return "Post Start"; 
                case RoboFTPServer.ServerEvents.PostReceivedEvent:
                    return "Post Received";
                case RoboFTPServer.ServerEvents.ServerStartEvent:
                    return "Server Start"; 
                default:
                    return "";
            }
        }

        /// <summary>
        /// Inverse of the combo box text; unknown text falls to NoEvent, which is also a map key,
        /// so such writes land on that entry.
        /// </summary>
        private RoboFTPServer.ServerEvents ServerEventByName(string sEventName)
        {
            switch (sEventName)
            {
                case "Logon":
                    return RoboFTPServer.ServerEvents.LogonEvent;
                case "Logoff":
                    return RoboFTPServer.ServerEvents.LogoffEvent;
                case "Change Directory":
                    return RoboFTPServer.ServerEvents.ChgDirEvent;
                case "Upload Begin":
                    return RoboFTPServer.ServerEvents.UploadBeginEvent;
                case "Download Begin":
                    return RoboFTPServer.ServerEvents.DownloadBeginEvent;
                case "Upload Complete":
                    return RoboFTPServer.ServerEvents.UploadCompleteEvent;
                case "Download Complete":
                    return RoboFTPServer.ServerEvents.DownloadCompleteEvent;
                case "Delete Complete":
                    return RoboFTPServer.ServerEvents.DeleteCompleteEvent;
                case "Rename Complete":
                    return RoboFTPServer.ServerEvents.RenameCompleteEvent;
                case "Post Started":
                    return RoboFTPServer.ServerEvents.PostEvent;
                case "Post Received":
                    return RoboFTPServer.ServerEvents.PostReceivedEvent;
                case "Server Start":
                    return RoboFTPServer.ServerEvents.ServerStartEvent;
                default:
                    return RoboFTPServer.ServerEvents.NoEvent;
            }
        }

        private void textBoxScriptFilename_TextChanged(object sender, EventArgs e)
        {
            if (textBoxScriptFilename.Text != "<none>" && textBoxScriptFilename.Text != "")
            {
                // A path that does not exist leaves the previous mapping untouched, so while
                // typing "C:\s" the old path stays until a full existing path is entered.
                if (System.IO.File.Exists(textBoxScriptFilename.Text))
                    m_EventScriptMap[ServerEventByName(comboBoxSelectEvent.SelectedItem.ToString())] = textBoxScriptFilename.Text;
            }
            else
                m_EventScriptMap[ServerEventByName(comboBoxSelectEvent.SelectedItem.ToString())] = "";

            // Marks a pending commit on every text change, even when the map did not change.
            this.CommitPending = true;
        }

        private void buttonSelectScript_Click(object sender, EventArgs e)
        {
            // Any failure assigning the initial folder is ignored and the dialog still opens.
            if (m_strDialogInitialDirectory.Length > 0)
            {
                try
                {
                    openFileDialog.InitialDirectory = m_strDialogInitialDirectory;
                }
                catch
                {
                }
            }

            DialogResult r = openFileDialog.ShowDialog(this);
            if (r == DialogResult.OK)
            {
                // Assigning Text fires TextChanged, which stores the chosen path in the map for
                // the selected event.
                textBoxScriptFilename.Text = openFileDialog.FileName;
                this.CommitPending = true;
            }

        }

        private void comboBoxSelectEvent_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Showing another event's path rewrites the text box and would otherwise mark a
            // commit; handlers are detached and the flag saved so a mere selection change is
            // invisible to the host.
            bool bCommitPending = this.CommitPending;
            EventHandler commitEvent = this.CommitChanged;
            this.CommitChanged = null;

            if (m_EventScriptMap[ServerEventByName(comboBoxSelectEvent.SelectedItem.ToString())].Length > 0)
                textBoxScriptFilename.Text = m_EventScriptMap[ServerEventByName(comboBoxSelectEvent.SelectedItem.ToString())];
            else
                textBoxScriptFilename.Text = @"<none>";

            //restore the CommitChanged event and CommitPending status
            this.CommitChanged = commitEvent; 
            // Writes the field, not the property, so restoring the flag raises no event.
            this.bCommitPending = bCommitPending;
        }

        /// <summary>
        /// Selects the first event, in the map's enumeration order, that has a real script, and
        /// reports whether one was found.
        /// </summary>
        private bool SelectFirstItem()
        {

            if (m_EventScriptMap != null)
            {
                foreach (KeyValuePair<RoboFTPServer.ServerEvents, string> kvp in m_EventScriptMap)
                {
                    RoboFTPServer.ServerEvents key = kvp.Key;
                    if (kvp.Value != null && kvp.Value.ToString().Length > 0 && kvp.Value.ToString() != "<none>")
                    {
                        comboBoxSelectEvent.SelectedItem = ServerEventNameByEnum(key);
                        return true;
                    }
                }
            }
            return false;

        }

        /// <summary>
        /// Requires an RSServerConfig; the Contains check keeps repeated loads from adding "Server
        /// Start" twice.
        /// </summary>
        internal bool LoadConfig(RoboFTPServer.RSServerConfig server)
        {

            //Server Start event not in the enumerated control for user config events
            if (!comboBoxSelectEvent.Items.Contains("Server Start"))
                comboBoxSelectEvent.Items.Add("Server Start");

            //Iterate through the server events and assign the script names to event->script map
            foreach (RoboFTPServer.ServerEvents e in list)
            {
                if (e != RoboFTPServer.ServerEvents.NoEvent)
                {
                    string sValue = server[e];
                    // A null value from the configuration is stored as an empty string.
                    if (sValue != null)
                        m_EventScriptMap[e] = sValue;
                    else
                        m_EventScriptMap[e] = "";
                }
            }

            // Selecting index 0 first guarantees a selection even when no event has a script;
            // SelectFirstItem may then move it.
            if (comboBoxSelectEvent.Items.Count > 0)
                comboBoxSelectEvent.SelectedIndex = 0;

            return SelectFirstItem();
        }

        /// <summary>
        /// The user overload skips ServerStartEvent and NoEvent and stores each other value exactly
        /// as the configuration returns it.
        /// </summary>
        internal bool LoadConfig(RoboFTPServer.RSUserConfig user)
        {
            //Iterate through the user events and assign the script names to event->script map
            foreach (RoboFTPServer.ServerEvents e in list)
            {
                switch (e)
                {
                    case RoboFTPServer.ServerEvents.ServerStartEvent:
                        break;
                    case RoboFTPServer.ServerEvents.NoEvent:
                        break;
                    default:
                        m_EventScriptMap[e] = user[e];
                        break;
                }
            }

            if (comboBoxSelectEvent.Items.Count > 0)
                comboBoxSelectEvent.SelectedIndex = 0;

            return SelectFirstItem();
        }

        internal void SaveConfig(RoboFTPServer.RSUserConfig user)
        {
            foreach (RoboFTPServer.ServerEvents e in list)
            {
                // Every entry but Server Start is written, the NoEvent entry included.
                if (e != RoboFTPServer.ServerEvents.ServerStartEvent)
                    ((RoboFTPServer.IRSUserConfig)user)[e] = m_EventScriptMap[e];
            }
        }

        /// <summary>
        /// Writes every map entry, including Server Start and NoEvent, through the configuration's
        /// interface indexer.
        /// </summary>
        internal void SaveConfig(RoboFTPServer.RSServerConfig server)
        {
            foreach (RoboFTPServer.ServerEvents e in list)
            {
                ((RoboFTPServer.IRSServerConfig)server)[e] = m_EventScriptMap[e];
            }
        }

        private void textBoxScriptFilename_Leave(object sender, EventArgs e)
        {
            // Reassigning the trimmed text fires TextChanged again, so a padded path to an
            // existing file is stored once trimmed.
            textBoxScriptFilename.Text = textBoxScriptFilename.Text.ToString().Trim();
            //Make sure the file exists:
            if (textBoxScriptFilename.Text != "" && textBoxScriptFilename.Text != "<none>")
            {
                // Only warns; the text and the map keep their current values.
                if (System.IO.File.Exists(textBoxScriptFilename.Text) == false)
                    MessageBox.Show(this, "The file "+textBoxScriptFilename.Text + " could not be found!", "Robo-FTP Server Console", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}

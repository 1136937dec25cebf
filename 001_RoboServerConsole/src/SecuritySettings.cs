/*
 * Edits two linked permission tables in a Windows Forms dialog: groups, each a set of commands,
 * and levels, each a set of groups. On load, RSCommands.ini and RSSecurity.ini from the server
 * install directory are parsed into DictionaryGroups and DictionaryLevels. Each entry maps a name
 * to its keys plus a SectionDescription; a key starting with '-' is a non-member shown in the
 * Available grid, and any other key is a member. The combo boxes choose the entry shown,
 * Add/Remove rename keys by adding or dropping the '-', and New/Delete add or drop entries whose
 * names end in '*'. Nothing is written to disk until OK, which rewrites the groups file first and
 * the levels file second, so Cancel discards every edit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RoboLibrary;

namespace RoboServerConsole
{
    public class SecuritySettings : Form
    {
        /// <summary>
        /// Group name to its keys in the '-' scheme. The extra 'All Commands' entry is never added
        /// to the combo box; it serves only as the template that New copies and as its own saved
        /// section.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> DictionaryGroups;
        /// <summary>
        /// Level name to its member groups in the same '-' scheme. The 'All Groups' entry is the
        /// template that New copies, and the levels save skips it because the groups save writes
        /// that file section from DictionaryGroups.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> DictionaryLevels;
        /// <summary>
        /// Set by LoadSecurityLevelsSettings. Both save methods write to this path, so they depend
        /// on the loaders having run first.
        /// </summary>
        string LevelsINIFilePath;
        /// <summary>
        /// Set by LoadSecurityGroupsSettings and used when saving. Because a custom name is saved
        /// with its trailing '*', that marker survives a reload.
        /// </summary>
        string GroupsINIFilePath;

        /// <summary>
        /// Disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TabControl tabControlSecuritySettings;
        private System.Windows.Forms.TabPage tabPageSecurityGroups;
        private System.Windows.Forms.Button buttonGroupRemoveAll;
        private System.Windows.Forms.Button buttonGroupRemove;
        private System.Windows.Forms.Button buttonGroupAddAll;
        private System.Windows.Forms.Button buttonGroupAdd;
        private System.Windows.Forms.DataGridView dataGridViewGroupMemberCommands;
        private System.Windows.Forms.DataGridView dataGridViewGroupAvailableCommands;
        private System.Windows.Forms.Label labelGroupDesc;
        private System.Windows.Forms.ComboBox comboBoxGroupName;
        private System.Windows.Forms.Label labelGroupName;
        private System.Windows.Forms.GroupBox groupBoxCustomGroup;
        private System.Windows.Forms.Button buttonGroupDelete;
        private System.Windows.Forms.Button buttonGroupNew;
        private System.Windows.Forms.Label labelSecurityGroups;
        private System.Windows.Forms.TabPage tabPageSecurityLevels;
        private System.Windows.Forms.Button buttonLevelRemoveAll;
        private System.Windows.Forms.Button buttonLevelRemove;
        private System.Windows.Forms.Button buttonLevelAddAll;
        private System.Windows.Forms.Button buttonLevelAdd;
        private System.Windows.Forms.DataGridView dataGridViewLevelMemberGroups;
        private System.Windows.Forms.DataGridView dataGridViewLevelAvailableGroups;
        private System.Windows.Forms.Label labelLevelDesc;
        private System.Windows.Forms.ComboBox comboBoxSecurityLevelName;
        private System.Windows.Forms.Label labelLevelName;
        private System.Windows.Forms.GroupBox groupBoxCustomLevel;
        private System.Windows.Forms.Button buttonLevelDelete;
        private System.Windows.Forms.Button buttonLevelNew;
        private System.Windows.Forms.Label labelSecurityLevels;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1MemberCommands;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAvailableCommands;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnMemberGroups;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAvailableGroups;

        /// <summary>
        /// Only builds the controls. Both dictionaries stay null until the Load event fills them,
        /// so every handler that reads them depends on Load having run.
        /// </summary>
        public SecuritySettings()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Closes without calling either save method, so all dictionary edits are dropped and both
        /// INI files stay as they were.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Delete starts disabled. It is enabled only when a '*' custom entry is selected. Both
        /// files are loaded once, when the form opens.
        /// </summary>
        private void SecuritySettings_Load(object sender, EventArgs e)
        {
            buttonLevelDelete.Enabled = false;
            buttonGroupDelete.Enabled = false;
            // Each loader catches its own exceptions, so a failure while reading the groups file
            // still lets the levels file load.
            LoadSecurityGroupsSettings();
            LoadSecurityLevelsSettings();
        }

        /// <summary>
        /// Asks CustomSecuritySettings for a name and description, then builds the new group as a
        /// copy of the 'All Commands' entry with its description replaced. The new group therefore
        /// starts with exactly the keys of 'All Commands'. If 'All Commands' is absent, for example
        /// because group loading stopped early, the dialog result is dropped without any message.
        /// </summary>
        private void buttonGroupNew_Click(object sender, EventArgs e)
        {
            DialogResult returnResult;
            string newGroupName;
            string newGroupDesc;
            Dictionary<string, string> dictionaryGroup;

            CustomSecuritySettings customSecuritySettingsForm = new CustomSecuritySettings(true);
            customSecuritySettingsForm.StartPosition = FormStartPosition.CenterParent;
            returnResult = customSecuritySettingsForm.ShowDialog();

            if (returnResult == DialogResult.OK)
            {
                try
                {
                    // The '*' suffix marks the entry as custom, and
                    // comboBoxGroupName_SelectedIndexChanged checks for it to enable Delete.
                    // Example: the name "Ops" is stored as "Ops*".
                    newGroupName = customSecuritySettingsForm.CustomName + "*";
                    newGroupDesc = customSecuritySettingsForm.CustomDescription;
                    if (DictionaryGroups.TryGetValue("All Commands", out dictionaryGroup))
                    {
                        // The copy constructor gives the new group its own dictionary, so later
                        // Add/Remove edits leave 'All Commands' unchanged.
                        dictionaryGroup = new Dictionary<string, string>(dictionaryGroup);
                        dictionaryGroup["SectionDescription"] = newGroupDesc;
                        // The indexer replaces any existing entry of the same name instead of
                        // throwing.
                        DictionaryGroups[newGroupName] = dictionaryGroup;
                        dataGridViewGroupAvailableCommands.Rows.Clear();
                        dataGridViewGroupMemberCommands.Rows.Clear();
                        foreach (KeyValuePair<string, string> names in dictionaryGroup)
                        {
                            if (names.Key != "SectionDescription")
                            {
                                // Drops the first character of each key, which assumes every 'All
                                // Commands' key carries the '-' non-member prefix. Example: "-A"
                                // is shown as "A".
                                string tempString = names.Key.Substring(1);
                                this.dataGridViewGroupAvailableCommands.Rows.Add(tempString);
                            }
                        }

                        comboBoxGroupName.Items.Add(newGroupName);
                        // Selecting the new item raises SelectedIndexChanged, which clears both
                        // grids and refills them from this same dictionary. That handler also sets
                        // Delete from the trailing '*'.
                        comboBoxGroupName.SelectedItem = newGroupName;
                        labelGroupDesc.Text = newGroupDesc;
                        buttonGroupDelete.Enabled = true;
                        UnselectGroupGrids();
                    }
                }
                catch (Exception excep)
                {
                    MessageBoxEx.Show(this, "Error creating new group.\n\n" + "Error: " + excep.Message, "Security Groups", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// The level counterpart of buttonGroupNew_Click. It copies the 'All Groups' entry, so a
        /// new level starts with the same group keys that entry holds, and it also adds '*' to the
        /// name.
        /// </summary>
        private void buttonLevelNew_Click(object sender, EventArgs e)
        {
            DialogResult returnResult;
            string newLevelName;
            string newLevelDesc;
            Dictionary<string, string> dictionaryLevel;


            CustomSecuritySettings customSecuritySettingsForm = new CustomSecuritySettings(false);
            customSecuritySettingsForm.StartPosition = FormStartPosition.CenterParent;
            returnResult = customSecuritySettingsForm.ShowDialog();

            if (returnResult == DialogResult.OK)
            {
                try
                {
                    newLevelName = customSecuritySettingsForm.CustomName + "*";
                    newLevelDesc = customSecuritySettingsForm.CustomDescription;
                    if (DictionaryLevels.TryGetValue("All Groups", out dictionaryLevel))
                    {
                        // Copied so that editing the new level does not change the 'All Groups'
                        // template.
                        dictionaryLevel = new Dictionary<string, string>(dictionaryLevel);
                        dictionaryLevel["SectionDescription"] = newLevelDesc;
                        DictionaryLevels[newLevelName] = dictionaryLevel;
                        dataGridViewLevelMemberGroups.Rows.Clear();
                        dataGridViewLevelAvailableGroups.Rows.Clear();
                        foreach (KeyValuePair<string, string> names in dictionaryLevel)
                        {
                            if (names.Key != "SectionDescription")
                            {
                                string tempString = names.Key.Substring(1);
                                this.dataGridViewLevelAvailableGroups.Rows.Add(tempString);
                            }
                        }

                        comboBoxSecurityLevelName.Items.Add(newLevelName);
                        comboBoxSecurityLevelName.SelectedItem = newLevelName;
                        labelLevelDesc.Text = newLevelDesc;
                        buttonLevelDelete.Enabled = true;
                        UnselectLevelGrids();
                    }
                }
                catch (Exception excep)
                {
                    MessageBoxEx.Show(this, "Error creating new group.\n\n" + "Error: " + excep.Message, "Security Levels", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Rebuilds both group grids from the selected entry. Bare keys go to Member Commands, and
        /// '-' keys go to Available Commands with the prefix removed.
        /// </summary>
        private void comboBoxGroupName_SelectedIndexChanged(object sender, EventArgs e)
        {
            Dictionary<string, string> dictionaryGroup;
            string groupDesc;
            string groupKey = comboBoxGroupName.SelectedItem.ToString();
            // Only custom entries, whose names end in '*', can be deleted. Example: "Ops*" enables
            // Delete, while a name loaded without '*' disables it. This line runs outside the try,
            // so the selected item must be non-null and non-empty.
            if (groupKey[groupKey.Length - 1] == '*')
            {
                buttonGroupDelete.Enabled = true;
            }
            else
            {
                buttonGroupDelete.Enabled = false;
            }
            dataGridViewGroupMemberCommands.Rows.Clear();
            dataGridViewGroupAvailableCommands.Rows.Clear();
            try
            {
                if (DictionaryGroups.TryGetValue(groupKey, out dictionaryGroup))
                {

                    // An entry without SectionDescription leaves both grids empty and the
                    // description label unchanged.
                    if (dictionaryGroup.TryGetValue("SectionDescription", out groupDesc))
                    {
                        labelGroupDesc.Text = groupDesc;
                        foreach (KeyValuePair<string, string> names in dictionaryGroup)
                        {
                            if (names.Key != "SectionDescription")
                            {
                                // Example: keys "-A" and "B" put "A" in the Available grid and "B"
                                // in the Member grid.
                                if (names.Key[0] != '-')
                                {
                                    this.dataGridViewGroupMemberCommands.Rows.Add(names.Key);
                                }
                                else
                                {
                                    string tempString = names.Key;
                                    tempString = tempString.Substring(1);
                                    this.dataGridViewGroupAvailableCommands.Rows.Add(tempString);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                // On failure the method returns early, skipping the grid reset and the button
                // updates below.
                MessageBoxEx.Show(this, "Error loading new group.\n\n" + "Error: " + excep.Message, "Security Groups", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectGroupGrids();
            // Add and Remove stay disabled until a row is clicked again, because
            // UnselectGroupGrids leaves no row highlighted.
            buttonGroupAdd.Enabled = false;
            buttonGroupRemove.Enabled = false;
        }

        /// <summary>
        /// The level counterpart of comboBoxGroupName_SelectedIndexChanged. Bare keys become Member
        /// Groups, '-' keys become Available Groups, and a trailing '*' enables Delete.
        /// </summary>
        private void comboBoxSecurityLevelName_SelectedIndexChanged(object sender, EventArgs e)
        {
            Dictionary<string, string> dictionaryLevel;
            string levelDesc;
            string levelKey = comboBoxSecurityLevelName.SelectedItem.ToString();
            if (levelKey[levelKey.Length - 1] == '*')
            {
                buttonLevelDelete.Enabled = true;
            }
            else
            {
                buttonLevelDelete.Enabled = false;
            }
            dataGridViewLevelMemberGroups.Rows.Clear();
            dataGridViewLevelAvailableGroups.Rows.Clear();
            try
            {
                if (DictionaryLevels.TryGetValue(levelKey, out dictionaryLevel))
                {
                    if (dictionaryLevel.TryGetValue("SectionDescription", out levelDesc))
                    {
                        labelLevelDesc.Text = levelDesc;
                        foreach (KeyValuePair<string, string> names in dictionaryLevel)
                        {
                            if (names.Key != "SectionDescription")
                            {
                                if (names.Key[0] != '-')
                                {
                                    this.dataGridViewLevelMemberGroups.Rows.Add(names.Key);
                                }
                                else
                                {
                                    string tempString = names.Key;
                                    tempString = tempString.Substring(1);
                                    this.dataGridViewLevelAvailableGroups.Rows.Add(tempString);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                MessageBoxEx.Show(this, "Error loading new group.\n\n" + "Error: " + excep.Message, "Security Levels", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectLevelGrids();
            buttonLevelAdd.Enabled = false;
            buttonLevelRemove.Enabled = false;
        }

        /// <summary>
        /// Clicking a header gives RowIndex -1, so only a click on a data row enables Remove.
        /// </summary>
        private void dataGridViewGroupMemberCommands_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex != -1) && (this.dataGridViewGroupMemberCommands.SelectedRows.Count != 0))
            {
                buttonGroupRemove.Enabled = true;
            }
            else
            {
                buttonGroupRemove.Enabled = false;
            }
        }

        /// <summary>
        /// This is the only place that enables Add. The Add handler reads CurrentRow, which this
        /// click also sets.
        /// </summary>
        private void dataGridViewGroupAvailableCommands_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex != -1) && (this.dataGridViewGroupAvailableCommands.SelectedRows.Count != 0))
            {
                buttonGroupAdd.Enabled = true;
            }
            else
            {
                buttonGroupAdd.Enabled = false;
            }
        }

        /// <summary>
        /// InitializeComponent wires this to CellContentClick, which fires only when a cell's
        /// content is clicked and not its blank area, unlike the group grids' CellClick.
        /// </summary>
        private void dataGridViewLevelMemberGroups_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

            if ((e.RowIndex != -1) && (this.dataGridViewLevelMemberGroups.SelectedRows.Count != 0))
            {
                buttonLevelRemove.Enabled = true;
            }
            else
            {
                buttonLevelRemove.Enabled = false;
            }
        }

        /// <summary>
        /// Also wired to CellContentClick. Add is enabled only when the click lands on a row's
        /// content.
        /// </summary>
        private void dataGridViewLevelAvailableGroups_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if ((e.RowIndex != -1) && (this.dataGridViewLevelAvailableGroups.SelectedRows.Count != 0))
            {
                buttonLevelAdd.Enabled = true;
            }
            else
            {
                buttonLevelAdd.Enabled = false;
            }
        }

        /// <summary>
        /// Moves the current Available row into the group. It finds the key '-'+name and re-inserts
        /// that key's value under the bare name. Example: row "A" matches key "-A"; afterwards the
        /// dictionary holds "A" with the same value, and "A" moves to the Member grid.
        /// </summary>
        private void buttonGroupAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string temp;
                Dictionary<string, string> dictionaryGroupTemp;
                // Uses CurrentRow rather than the selection. After UnselectGroupGrids, CurrentRow
                // is row 0 even though nothing is highlighted, which is why Add is enabled only by
                // a cell click.
                int index = dataGridViewGroupAvailableCommands.CurrentRow.Index;
                string tempString = dataGridViewGroupAvailableCommands.Rows[index].Cells[0].Value.ToString();
                temp = comboBoxGroupName.SelectedItem.ToString();

                if (DictionaryGroups.TryGetValue(temp, out dictionaryGroupTemp))
                {
                    foreach (KeyValuePair<string, string> names in dictionaryGroupTemp)
                    {
                        if (names.Key != "SectionDescription")
                        {
                            if (names.Key == "-" + tempString)
                            {
                                string value = names.Value;
                                dictionaryGroupTemp.Remove("-" + tempString);
                                dictionaryGroupTemp[tempString] = value;
                                // Stores the same dictionary instance back, so the change already
                                // made in place is what takes effect.
                                DictionaryGroups.Remove(temp);
                                DictionaryGroups[temp] = dictionaryGroupTemp;
                                this.dataGridViewGroupAvailableCommands.Rows.RemoveAt(index);
                                this.dataGridViewGroupMemberCommands.Rows.Add(tempString);
                                buttonGroupAdd.Enabled = false;
                                // The break is required. The dictionary was just modified inside
                                // the foreach, and continuing the enumeration would throw
                                // InvalidOperationException.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                MessageBoxEx.Show(this, "Error adding new group.\n\n" + "Error: " + excep.Message, "Security Groups", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectGroupGrids();

        }

        /// <summary>
        /// Makes every key of the selected group a member by stripping any leading '-'. Example:
        /// {SectionDescription, "-A", "B"} becomes {SectionDescription, "A", "B"}, and the Member
        /// grid lists A and B.
        /// </summary>
        private void buttonGroupAddAll_Click(object sender, EventArgs e)
        {
            string temp;
            Dictionary<string, string> dictionaryGroupTemp;
            Dictionary<string, string> dictionaryNewGroup = new Dictionary<string, string>();

            // Both grids are cleared before the rebuild. Only the Member grid is refilled, so
            // Available ends up empty.
            this.dataGridViewGroupAvailableCommands.Rows.Clear();
            this.dataGridViewGroupMemberCommands.Rows.Clear();
            try
            {
                temp = comboBoxGroupName.SelectedItem.ToString();

                if (DictionaryGroups.TryGetValue(temp, out dictionaryGroupTemp))
                {
                    foreach (KeyValuePair<string, string> names in dictionaryGroupTemp)
                    {
                        string Name;
                        if (names.Key[0] == '-')
                        {
                            Name = names.Key.Substring(1);
                            dictionaryNewGroup[Name] = names.Value;
                        }
                        else
                        {
                            dictionaryNewGroup[names.Key] = names.Value;
                            Name = names.Key;
                        }
                        // SectionDescription does not start with '-', so it is copied unchanged
                        // but never shown as a command.
                        if (Name != "SectionDescription")
                        {
                            this.dataGridViewGroupMemberCommands.Rows.Add(Name);
                        }
                    }
                }
                // The old entry is swapped for the newly built dictionary rather than being edited
                // in place.
                DictionaryGroups.Remove(temp);
                DictionaryGroups[temp] = dictionaryNewGroup;
            }
            catch (Exception excep)
            {
                MessageBoxEx.Show(this, "Error adding all groups.\n\n" + "Error: " + excep.Message, "Security Groups", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectGroupGrids();
        }

        /// <summary>
        /// The reverse of buttonGroupAdd_Click. The bare key matching the current Member row is
        /// re-inserted as '-'+name with the same value. Example: "B" becomes "-B", and row "B"
        /// moves to Available.
        /// </summary>
        private void buttonGroupRemove_Click(object sender, EventArgs e)
        {
            try
            {
                string tempGroupString;
                Dictionary<string, string> dictionaryGroupTemp;
                int index = this.dataGridViewGroupMemberCommands.CurrentRow.Index;
                string command = this.dataGridViewGroupMemberCommands.Rows[index].Cells[0].Value.ToString();
                tempGroupString = comboBoxGroupName.SelectedItem.ToString();
                if (DictionaryGroups.TryGetValue(tempGroupString, out dictionaryGroupTemp))
                {

                    foreach (KeyValuePair<string, string> names in dictionaryGroupTemp)
                    {
                        if (names.Key != "SectionDescription")
                        {
                            if (names.Key == command)
                            {
                                string value = names.Value;
                                dictionaryGroupTemp.Remove(command);
                                dictionaryGroupTemp["-" + command] = value;
                                DictionaryGroups.Remove(tempGroupString);
                                DictionaryGroups[tempGroupString] = dictionaryGroupTemp;
                                this.dataGridViewGroupMemberCommands.Rows.RemoveAt(index);
                                this.dataGridViewGroupAvailableCommands.Rows.Add(command);
                                buttonGroupRemove.Enabled = false;
                                // The break is needed because the dictionary was modified during
                                // the foreach enumeration.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                MessageBoxEx.Show(this, "Error removing group.\n\n" + "Error: " + excep.Message, "Security Groups", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectGroupGrids();

        }

        /// <summary>
        /// Makes every key a non-member by prefixing '-' to each bare key except
        /// SectionDescription, and keeps keys that already have '-'. Example: {SectionDescription,
        /// "A", "-B"} becomes {SectionDescription, "-A", "-B"}, and Available lists A and B.
        /// </summary>
        private void buttonGroupRemoveAll_Click(object sender, EventArgs e)
        {
            string temp;
            Dictionary<string, string> dictionaryGroupTemp;
            Dictionary<string, string> dictionaryNewGroup = new Dictionary<string, string>();
            this.dataGridViewGroupAvailableCommands.Rows.Clear();
            this.dataGridViewGroupMemberCommands.Rows.Clear();
            try
            {
                temp = comboBoxGroupName.SelectedItem.ToString();

                if (DictionaryGroups.TryGetValue(temp, out dictionaryGroupTemp))
                {
                    foreach (KeyValuePair<string, string> names in dictionaryGroupTemp)
                    {
                        string Name;
                        if (names.Key[0] != '-')
                        {
                            if (names.Key != "SectionDescription")
                            {
                                dictionaryNewGroup["-" + names.Key] = names.Value;
                            }
                            else
                            {
                                dictionaryNewGroup[names.Key] = names.Value;
                            }
                            Name = names.Key;
                        }
                        else
                        {
                            Name = names.Key.Substring(1);
                            dictionaryNewGroup[names.Key] = names.Value;
                        }
                        if (Name != "SectionDescription")
                        {
                            this.dataGridViewGroupAvailableCommands.Rows.Add(Name);
                        }
                    }
                }
                // The entry is replaced by the rebuilt dictionary, and the Member grid stays
                // empty.
                DictionaryGroups.Remove(temp);
                DictionaryGroups[temp] = dictionaryNewGroup;
            }
            catch (Exception excep)
            {
                MessageBoxEx.Show(this, "Error removing all groups.\n\n" + "Error: " + excep.Message, "Security Groups", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectGroupGrids();
        }

        /// <summary>
        /// The level counterpart of buttonGroupAdd_Click. Key '-'+group becomes the bare group name
        /// with the same value, and the row moves from Available Groups to Member Groups.
        /// </summary>
        private void buttonLevelAdd_Click(object sender, EventArgs e)
        {
            try
            {
                string temp;
                Dictionary<string, string> dictionaryLevelTemp;
                int index = dataGridViewLevelAvailableGroups.CurrentRow.Index;
                string tempString = this.dataGridViewLevelAvailableGroups.Rows[index].Cells[0].Value.ToString();
                temp = this.comboBoxSecurityLevelName.SelectedItem.ToString();
                if (DictionaryLevels.TryGetValue(temp, out dictionaryLevelTemp))
                {

                    foreach (KeyValuePair<string, string> names in dictionaryLevelTemp)
                    {
                        if (names.Key != "SectionDescription")
                        {
                            if (names.Key == "-" + tempString)
                            {
                                string value = names.Value;
                                dictionaryLevelTemp.Remove("-" + tempString);
                                dictionaryLevelTemp[tempString] = value;
                                DictionaryLevels.Remove(temp);
                                DictionaryLevels[temp] = dictionaryLevelTemp;
                                this.dataGridViewLevelAvailableGroups.Rows.RemoveAt(index);
                                this.dataGridViewLevelMemberGroups.Rows.Add(tempString);
                                buttonLevelAdd.Enabled = false;
                                // The break stops the foreach right after the dictionary changes;
                                // continuing would make the enumerator throw.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                MessageBoxEx.Show(this, "Error adding level.\n\n" + "Error: " + excep.Message, "Security Levels", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectLevelGrids();
        }

        /// <summary>
        /// Strips '-' from every key of the selected level, so all of its groups become members.
        /// Only the Member grid is refilled.
        /// </summary>
        private void buttonLevelAddAll_Click(object sender, EventArgs e)
        {
            string temp;
            Dictionary<string, string> dictionaryLevelTemp;
            Dictionary<string, string> dictionaryNewLevel = new Dictionary<string, string>();
            this.dataGridViewLevelAvailableGroups.Rows.Clear();
            this.dataGridViewLevelMemberGroups.Rows.Clear();
            try
            {
                temp = this.comboBoxSecurityLevelName.SelectedItem.ToString();

                if (DictionaryLevels.TryGetValue(temp, out dictionaryLevelTemp))
                {
                    foreach (KeyValuePair<string, string> names in dictionaryLevelTemp)
                    {
                        string Name;
                        if (names.Key[0] == '-')
                        {
                            Name = names.Key.Substring(1);
                            dictionaryNewLevel[Name] = names.Value;
                        }
                        else
                        {
                            dictionaryNewLevel[names.Key] = names.Value;
                            Name = names.Key;
                        }
                        if (Name != "SectionDescription")
                        {
                            this.dataGridViewLevelMemberGroups.Rows.Add(Name);
                        }
                    }
                }
                DictionaryLevels.Remove(temp);
                DictionaryLevels[temp] = dictionaryNewLevel;
            }
            catch (Exception excep)
            {
                MessageBoxEx.Show(this, "Error adding all levels.\n\n" + "Error: " + excep.Message, "Security Levels", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectLevelGrids();
        }

        /// <summary>
        /// The level counterpart of buttonGroupRemove_Click. The bare group key is re-inserted as
        /// '-'+name, and the row moves to Available Groups.
        /// </summary>
        private void buttonLevelRemove_Click(object sender, EventArgs e)
        {
            try
            {
                string temp;
                Dictionary<string, string> dictionaryLevelTemp;
                int index = this.dataGridViewLevelMemberGroups.CurrentRow.Index;
                string tempString = this.dataGridViewLevelMemberGroups.Rows[index].Cells[0].Value.ToString();
                temp = this.comboBoxSecurityLevelName.SelectedItem.ToString();
                if (DictionaryLevels.TryGetValue(temp, out dictionaryLevelTemp))
                {
                    foreach (KeyValuePair<string, string> names in dictionaryLevelTemp)
                    {
                        if (names.Key != "SectionDescription")
                        {
                            if (names.Key == tempString)
                            {
                                string value = names.Value;
                                dictionaryLevelTemp.Remove(tempString);
                                dictionaryLevelTemp["-" + tempString] = value;
                                DictionaryLevels.Remove(temp);
                                DictionaryLevels[temp] = dictionaryLevelTemp;
                                this.dataGridViewLevelMemberGroups.Rows.RemoveAt(index);
                                this.dataGridViewLevelAvailableGroups.Rows.Add(tempString);
                                this.buttonLevelRemove.Enabled = false;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                MessageBoxEx.Show(this, "Error removing level.\n\n" + "Error: " + excep.Message, "Security Levels", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectLevelGrids();
        }

        /// <summary>
        /// Prefixes '-' to every bare key except SectionDescription, so every group becomes
        /// available, and keeps keys that already have '-'.
        /// </summary>
        private void buttonLevelRemoveAll_Click(object sender, EventArgs e)
        {
            string temp;
            Dictionary<string, string> dictionaryLevelTemp;
            Dictionary<string, string> dictionaryNewLevel = new Dictionary<string, string>();
            this.dataGridViewLevelAvailableGroups.Rows.Clear();
            this.dataGridViewLevelMemberGroups.Rows.Clear();
            try
            {
                temp = this.comboBoxSecurityLevelName.SelectedItem.ToString();

                if (DictionaryLevels.TryGetValue(temp, out dictionaryLevelTemp))
                {
                    foreach (KeyValuePair<string, string> names in dictionaryLevelTemp)
                    {
                        string Name;
                        if (names.Key[0] != '-')
                        {
                            if (names.Key != "SectionDescription")
                            {
                                dictionaryNewLevel["-" + names.Key] = names.Value;
                            }
                            else
                            {
                                dictionaryNewLevel[names.Key] = names.Value;
                            }
                            Name = names.Key;
                        }
                        else
                        {
                            Name = names.Key.Substring(1);
                            dictionaryNewLevel[names.Key] = names.Value;
                        }
                        if (Name != "SectionDescription")
                        {
                            this.dataGridViewLevelAvailableGroups.Rows.Add(Name);
                        }
                    }
                }
                DictionaryLevels.Remove(temp);
                DictionaryLevels[temp] = dictionaryNewLevel;
            }
            catch (Exception excep)
            {
                MessageBoxEx.Show(this, "Error removing all levels.\n\n" + "Error: " + excep.Message, "Security Levels", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            UnselectLevelGrids();
        }

        /// <summary>
        /// After a Yes answer, removes the selected group from the dictionary and the combo box.
        /// Its section and its 'All Groups' line vanish on the next OK, because the groups save
        /// rebuilds both files from DictionaryGroups. Delete is enabled only for names ending in
        /// '*'.
        /// </summary>
        private void buttonGroupDelete_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBoxEx.Show(this, "Are you sure you want to delete this selected group?",
                                            "Group Definitions",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                try
                {
                    string tempString = comboBoxGroupName.SelectedItem.ToString();
                    this.dataGridViewGroupAvailableCommands.Rows.Clear();
                    this.dataGridViewGroupMemberCommands.Rows.Clear();
                    this.DictionaryGroups.Remove(tempString);
                    comboBoxGroupName.Items.Remove(tempString);
                    // Sets the combo text to a fixed built-in group name after the deleted item is
                    // gone.
                    comboBoxGroupName.Text = "E-mail";
                }
                catch (Exception excep)
                {
                    MessageBoxEx.Show(this, "Error deleting group.\n\n" + "Error: " + excep.Message, "Security Groups", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        /// <summary>
        /// The level counterpart of group Delete. The level's section and its 'All Levels' line
        /// disappear only when OK rewrites the levels file.
        /// </summary>
        private void buttonLevelDelete_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBoxEx.Show(this, "Are you sure you want to delete this selected level?",
                                            "Level Definitions",
                                            MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                try
                {
                    string tempString = comboBoxSecurityLevelName.SelectedItem.ToString();
                    this.dataGridViewLevelAvailableGroups.Rows.Clear();
                    this.dataGridViewLevelMemberGroups.Rows.Clear();
                    this.DictionaryLevels.Remove(tempString);
                    comboBoxSecurityLevelName.Items.Remove(tempString);
                    comboBoxSecurityLevelName.Text = "E-mail Access";
                }
                catch (Exception excep)
                {
                    MessageBoxEx.Show(this, "Error deleting level.\n\n" + "Error: " + excep.Message, "Security Levels", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

        }

        /// <summary>
        /// The order matters. SaveSecurityGroupsSettings deletes both files and writes the shared
        /// 'All Groups' section into each. SaveSecurityLevelsSettings then adds the level sections
        /// to the recreated levels file without deleting it, so swapping the two calls would wipe
        /// the level data.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            SaveSecurityGroupsSettings();
            SaveSecurityLevelsSettings();
            Close();
        }

        /// <summary>
        /// Rebuilds DictionaryGroups and the combo items from RSCommands.ini. It first reads the
        /// 'All Groups' index for names and descriptions, then each named section for its keys,
        /// then the 'All Commands' template.
        /// </summary>
        void LoadSecurityGroupsSettings()
        {
            try
            {
                int iCountKeys;
                int iCountGroups;
                int iPosition;
                string[] arrayNames;
                string[] arrayEntrys;
                string tempNames = "";
                string tempKeys = "";

                DictionaryGroups = new Dictionary<string, Dictionary<string, string>>();
                // The server configuration object is created only to find the install directory.
                RoboFTPServer.RSGlobalConfig realServerGlobalConfig = new RoboFTPServer.RSGlobalConfig();
                // RSGlobalConfig is built here only for its InstallDir.
                GroupsINIFilePath = realServerGlobalConfig.InstallDir + "\\RSCommands.ini";
                RoboLibrary.IniFile securityGroupsINIFile = new RoboLibrary.IniFile(GroupsINIFilePath);
                // Each index line has the form "-Name=Description". Example: "-Ops*=Daily ops"
                // yields the name "Ops*" and the description "Daily ops".
                arrayNames = securityGroupsINIFile.IniReadSection("All Groups");
                // Starts at index 1, so the first line of the section, which the save writes as
                // "Count=N", is not taken as a group.
                for (iCountGroups = 1; iCountGroups < arrayNames.Length; iCountGroups++)
                {
                    iPosition = arrayNames[iCountGroups].IndexOf('=');
                    // A line without '=' makes IndexOf return -1, and Remove throws. The outer
                    // catch then reports the error, and the rest of the file is not read.
                    tempNames = arrayNames[iCountGroups].Remove(iPosition);
                    tempNames = tempNames.Substring(1);
                    this.comboBoxGroupName.Items.Add(tempNames);
                    string tempDesc = arrayNames[iCountGroups].Substring(iPosition);
                    tempDesc = tempDesc.Substring(1);

                    // Section lines have the form "key=value", and the key keeps its '-' prefix.
                    // Example: "-A=x" stores key "-A" with value "x".
                    arrayEntrys = securityGroupsINIFile.IniReadSection(tempNames);
                    Dictionary<string, string> d = new Dictionary<string, string>();
                    d["SectionDescription"] = tempDesc;

                    try
                    {

                        for (iCountKeys = 1; iCountKeys < arrayEntrys.Length; iCountKeys++)
                        {
                            iPosition = arrayEntrys[iCountKeys].IndexOf('=');
                            tempKeys = arrayEntrys[iCountKeys].Remove(iPosition);

                            string groupType = arrayEntrys[iCountKeys].Substring(iPosition);
                            // Substring(iPosition) begins at the '=', so the first character is
                            // dropped to leave only the value.
                            if (groupType[0] == '=')
                            {
                                groupType = groupType.Substring(1);
                            }

                            d[tempKeys] = groupType;
                        }

                        DictionaryGroups[tempNames] = d;

                        // Selects the first group only after its dictionary is stored, so the
                        // SelectedIndexChanged this raises can find it and fill the grids.
                        if (iCountGroups == 1) comboBoxGroupName.SelectedItem = tempNames;
                    }
                    catch (Exception x)
                    {
                        MessageBoxEx.Show(this, "Error: " + x.Message, "Robo-FTP Server Console", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        // Returning here skips the remaining groups and the 'All Commands'
                        // template, which leaves group New unable to do anything.
                        return;
                    }

                }

                // The template that New copies; it is read with the same key=value parsing as a
                // normal group section.
                arrayEntrys = securityGroupsINIFile.IniReadSection("All Commands");
                Dictionary<string, string> allCommands = new Dictionary<string, string>();
                // The save does not write this description, so it is set here from a fixed string.
                allCommands["SectionDescription"] = "All Commands";
                for (iCountKeys = 1; iCountKeys < arrayEntrys.Length; iCountKeys++)
                {
                    iPosition = arrayEntrys[iCountKeys].IndexOf('=');
                    tempKeys = arrayEntrys[iCountKeys].Remove(iPosition);

                    string groupType = arrayEntrys[iCountKeys].Substring(iPosition);
                    if (groupType[0] == '=')
                    {
                        groupType = groupType.Substring(1);
                    }

                    allCommands[tempKeys] = groupType;
                }

                DictionaryGroups["All Commands"] = allCommands;

                // Prepares the grids the first selection filled, and keeps Add/Remove off until a
                // row is clicked.
                UnselectGroupGrids();
                buttonGroupAdd.Enabled = false;
                buttonGroupRemove.Enabled = false;
            }
            catch (Exception excep)
            {
                Program.HandleException(excep, this, "Could not load remote security groups.");
            }
        }

        /// <summary>
        /// Rebuilds DictionaryLevels and the level combo from RSSecurity.ini, using the same format
        /// as the groups file. It reads the 'All Levels' index of "-Name=Description" lines, then
        /// each level's section, then the 'All Groups' template.
        /// </summary>
        void LoadSecurityLevelsSettings()
        {
            try
            {
                int iCountKeys;
                int iCountGroups;
                int iPosition;
                string[] arrayNames;
                string[] arrayEntrys;
                string tempNames = "";
                string tempKeys = "";

                DictionaryLevels = new Dictionary<string, Dictionary<string, string>>();
                RoboFTPServer.RSGlobalConfig realServerGlobalConfig = new RoboFTPServer.RSGlobalConfig();
                LevelsINIFilePath = realServerGlobalConfig.InstallDir + "\\RSSecurity.ini";
                RoboLibrary.IniFile securityLevelsINIFile = new RoboLibrary.IniFile(LevelsINIFilePath);
                // Like the groups index, index 0 is skipped as the Count line. A line without '='
                // throws inside Remove and aborts the rest of the load.
                arrayNames = securityLevelsINIFile.IniReadSection("All Levels");
                for (iCountGroups = 1; iCountGroups < arrayNames.Length; iCountGroups++)
                {
                    iPosition = arrayNames[iCountGroups].IndexOf('=');
                    tempNames = arrayNames[iCountGroups].Remove(iPosition);
                    tempNames = tempNames.Substring(1);
                    this.comboBoxSecurityLevelName.Items.Add(tempNames);
                    string tempDesc = arrayNames[iCountGroups].Substring(iPosition);
                    tempDesc = tempDesc.Substring(1);

                    arrayEntrys = securityLevelsINIFile.IniReadSection(tempNames);
                    Dictionary<string, string> d = new Dictionary<string, string>();
                    d["SectionDescription"] = tempDesc;
                    for (iCountKeys = 1; iCountKeys < arrayEntrys.Length; iCountKeys++)
                    {
                        iPosition = arrayEntrys[iCountKeys].IndexOf('=');
                        tempKeys = arrayEntrys[iCountKeys].Remove(iPosition);
                        string groupType = arrayEntrys[iCountKeys].Substring(iPosition);
                        if (groupType[0] == '=')
                        {
                            groupType = groupType.Substring(1);
                        }

                        d[tempKeys] = groupType;
                    }

                    DictionaryLevels[tempNames] = d;

                    // Selecting the first level after its dictionary is stored lets the triggered
                    // SelectedIndexChanged fill the level grids.
                    if (iCountGroups == 1) comboBoxSecurityLevelName.SelectedItem = tempNames;
                }

                // This section is written by SaveSecurityGroupsSettings from the current groups.
                // Its keys are "-GroupName" with descriptions as values, so a new level starts
                // with every saved group available.
                arrayEntrys = securityLevelsINIFile.IniReadSection("All Groups");
                Dictionary<string, string> allGroups = new Dictionary<string, string>();
                allGroups["SectionDescription"] = "All Groups";
                for (iCountKeys = 1; iCountKeys < arrayEntrys.Length; iCountKeys++)
                {
                    iPosition = arrayEntrys[iCountKeys].IndexOf('=');
                    tempKeys = arrayEntrys[iCountKeys].Remove(iPosition);

                    string groupType = arrayEntrys[iCountKeys].Substring(iPosition);
                    if (groupType[0] == '=')
                    {
                        groupType = groupType.Substring(1);
                    }

                    allGroups[tempKeys] = groupType;
                }

                DictionaryLevels["All Groups"] = allGroups;

                UnselectLevelGrids();
                buttonLevelAdd.Enabled = false;
                buttonLevelRemove.Enabled = false;
            }
            catch (Exception excep)
            {
                Program.HandleException(excep, this, "Error loading remote security levels.");
            }
        }

        /// <summary>
        /// Enables AddAll/RemoveAll only when the matching grid has rows, and leaves both grids
        /// with no highlighted row. This is why Add/Remove need a fresh click after each change.
        /// </summary>
        void UnselectGroupGrids()
        {
            if (this.dataGridViewGroupAvailableCommands.RowCount != 0)
            {
                this.buttonGroupAddAll.Enabled = true;
                // In full-row mode, setting CurrentCell to the first cell selects and scrolls to
                // row 0, and ClearSelection then removes the highlight. CurrentRow stays on row 0.
                this.dataGridViewGroupAvailableCommands.CurrentCell = this.dataGridViewGroupAvailableCommands.Rows[0].Cells[0];
                this.dataGridViewGroupAvailableCommands.ClearSelection();
            }
            else
            {
                this.buttonGroupAddAll.Enabled = false;
            }

            if (this.dataGridViewGroupMemberCommands.RowCount != 0)
            {
                this.buttonGroupRemoveAll.Enabled = true;
                this.dataGridViewGroupMemberCommands.CurrentCell = this.dataGridViewGroupMemberCommands.Rows[0].Cells[0];
                this.dataGridViewGroupMemberCommands.ClearSelection();
            }
            else
            {
                this.buttonGroupRemoveAll.Enabled = false;
            }
        }

        /// <summary>
        /// The level-grid counterpart of UnselectGroupGrids: it sets AddAll/RemoveAll by row count
        /// and clears any highlight.
        /// </summary>
        void UnselectLevelGrids()
        {
            if (this.dataGridViewLevelAvailableGroups.RowCount != 0)
            {
                this.buttonLevelAddAll.Enabled = true;
                this.dataGridViewLevelAvailableGroups.CurrentCell = this.dataGridViewLevelAvailableGroups.Rows[0].Cells[0];
                this.dataGridViewLevelAvailableGroups.ClearSelection();
            }
            else
            {
                this.buttonLevelAddAll.Enabled = false;
            }

            if (this.dataGridViewLevelMemberGroups.RowCount != 0)
            {
                this.buttonLevelRemoveAll.Enabled = true;
                this.dataGridViewLevelMemberGroups.CurrentCell = this.dataGridViewLevelMemberGroups.Rows[0].Cells[0];
                this.dataGridViewLevelMemberGroups.ClearSelection();
            }
            else
            {
                this.buttonLevelRemoveAll.Enabled = false;
            }
        }

        /// <summary>
        /// Recreates RSCommands.ini from DictionaryGroups and starts a fresh RSSecurity.ini holding
        /// only the group index. SaveSecurityLevelsSettings must run afterwards to add the levels.
        /// </summary>
        void SaveSecurityGroupsSettings()
        {

            int keyCounter;
            Dictionary<string, string> dictionaryGroup;
            // The key names are copied into an array, so the loops below index a fixed snapshot of
            // the group names.
            string[] groupNames = new string[DictionaryGroups.Keys.Count];

            try
            {
                // Both files are deleted so that sections for deleted groups or levels do not
                // survive.
                System.IO.File.Delete(GroupsINIFilePath);
                System.IO.File.Delete(LevelsINIFilePath);
                RoboLibrary.IniFile securityGroupsINIFile = new RoboLibrary.IniFile(GroupsINIFilePath);
                RoboLibrary.IniFile securityLevelsINIFile = new RoboLibrary.IniFile(LevelsINIFilePath);
                // The count excludes 'All Commands', which the loader adds separately. Example:
                // three groups plus 'All Commands' give "Count=3".
                keyCounter = DictionaryGroups.Count - 1;
                securityGroupsINIFile.IniWriteSection("All Groups", "Count=" + keyCounter.ToString());
                securityLevelsINIFile.IniWriteSection("All Groups", "Count=" + keyCounter.ToString());
                DictionaryGroups.Keys.CopyTo(groupNames, 0);
                for (int i = 0; i < groupNames.Length; i++)
                {
                    if (groupNames[i] != "All Commands")
                    {
                        if (DictionaryGroups.TryGetValue(groupNames[i], out dictionaryGroup))
                        {
                            // The '-' prefix matches the loader's Substring(1), which strips it
                            // again. The same index is written into the levels file, where it
                            // becomes the 'All Groups' template.
                            securityGroupsINIFile.IniWriteValue("All Groups", "-" + groupNames[i], dictionaryGroup["SectionDescription"]);
                            securityLevelsINIFile.IniWriteValue("All Groups", "-" + groupNames[i], dictionaryGroup["SectionDescription"]);
                        }
                    }
                }
                // Every group, including 'All Commands', gets its own section. Descriptions live
                // only in the index lines.
                for (int i = 0; i < groupNames.Length; i++)
                {
                    if (DictionaryGroups.TryGetValue(groupNames[i], out dictionaryGroup))
                    {
                        // The count excludes SectionDescription. Example: a group with
                        // SectionDescription plus four command keys writes "Count=4".
                        keyCounter = dictionaryGroup.Count - 1;
                        securityGroupsINIFile.IniWriteSection(groupNames[i], "Count=" + keyCounter.ToString());
                        foreach (KeyValuePair<string, string> kvpGroup in dictionaryGroup)
                        {
                            if (kvpGroup.Key != "SectionDescription")
                            {
                                securityGroupsINIFile.IniWriteValue(groupNames[i], kvpGroup.Key, kvpGroup.Value);
                            }
                        }
                    }
                }

            }
            catch (Exception excep)
            {
                Program.HandleException(excep, this, "Error saving security groups.");
            }
        }

        /// <summary>
        /// Adds each level's section and the 'All Levels' index to the levels file that
        /// SaveSecurityGroupsSettings has just recreated. This method does not delete that file
        /// itself.
        /// </summary>
        void SaveSecurityLevelsSettings()
        {
            try
            {
                Dictionary<string, string> dictionaryGroup;
                string[] groupNames = new string[DictionaryLevels.Keys.Count];
                RoboLibrary.IniFile securityLevelsINIFile = new RoboLibrary.IniFile(LevelsINIFilePath);
                DictionaryLevels.Keys.CopyTo(groupNames, 0);
                for (int i = 0; i < groupNames.Length; i++)
                {
                    // The 'All Groups' entry is skipped because its section was already written
                    // from DictionaryGroups.
                    if (groupNames[i] != "All Groups" && DictionaryLevels.TryGetValue(groupNames[i], out dictionaryGroup))
                    {
                        // The count excludes SectionDescription, and the loader skips this Count
                        // line when it reads the section back.
                        int keyCounter = dictionaryGroup.Count - 1;
                        securityLevelsINIFile.IniWriteSection(groupNames[i], "Count=" + keyCounter.ToString());
                        foreach (KeyValuePair<string, string> kvpGroup in dictionaryGroup)
                        {
                            if (kvpGroup.Key != "SectionDescription")
                            {
                                securityLevelsINIFile.IniWriteValue(groupNames[i], kvpGroup.Key, kvpGroup.Value);
                            }
                        }

                    }
                }

                // The count excludes the 'All Groups' template. Example: two built-in levels plus
                // one custom level and 'All Groups' give "Count=3".
                int keyCount = DictionaryLevels.Count - 1;
                securityLevelsINIFile.IniWriteSection("All Levels", "Count=" + keyCount.ToString());

                for (int i = 0; i < groupNames.Length; i++)
                {
                    if (groupNames[i] != "All Groups")
                    {
                        if (DictionaryLevels.TryGetValue(groupNames[i], out dictionaryGroup))
                        {
                            // Written as '-'+name with the description, which matches how
                            // LoadSecurityLevelsSettings splits the line and strips the first
                            // character.
                            securityLevelsINIFile.IniWriteValue("All Levels", "-" + groupNames[i], dictionaryGroup["SectionDescription"]);
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                Program.HandleException(excep, this, "Error saving security levels.");
            }
        }

        /// <summary>
        /// Disposes the components container when there is one, then lets the base Form release the
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the two tab pages, each with a combo box, a description label,
        /// New/Delete buttons, two single-column read-only grids and four move buttons. It also
        /// wires every handler. Note that the group grids use CellClick, while the level grids use
        /// CellContentClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControlSecuritySettings = new System.Windows.Forms.TabControl();
            this.tabPageSecurityGroups = new System.Windows.Forms.TabPage();
            this.buttonGroupRemoveAll = new System.Windows.Forms.Button();
            this.buttonGroupRemove = new System.Windows.Forms.Button();
            this.buttonGroupAddAll = new System.Windows.Forms.Button();
            this.buttonGroupAdd = new System.Windows.Forms.Button();
            this.dataGridViewGroupMemberCommands = new System.Windows.Forms.DataGridView();
            this.Column1MemberCommands = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewGroupAvailableCommands = new System.Windows.Forms.DataGridView();
            this.ColumnAvailableCommands = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelGroupDesc = new System.Windows.Forms.Label();
            this.comboBoxGroupName = new System.Windows.Forms.ComboBox();
            this.labelGroupName = new System.Windows.Forms.Label();
            this.groupBoxCustomGroup = new System.Windows.Forms.GroupBox();
            this.buttonGroupDelete = new System.Windows.Forms.Button();
            this.buttonGroupNew = new System.Windows.Forms.Button();
            this.labelSecurityGroups = new System.Windows.Forms.Label();
            this.tabPageSecurityLevels = new System.Windows.Forms.TabPage();
            this.buttonLevelRemoveAll = new System.Windows.Forms.Button();
            this.buttonLevelRemove = new System.Windows.Forms.Button();
            this.buttonLevelAddAll = new System.Windows.Forms.Button();
            this.buttonLevelAdd = new System.Windows.Forms.Button();
            this.dataGridViewLevelMemberGroups = new System.Windows.Forms.DataGridView();
            this.ColumnMemberGroups = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewLevelAvailableGroups = new System.Windows.Forms.DataGridView();
            this.ColumnAvailableGroups = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelLevelDesc = new System.Windows.Forms.Label();
            this.comboBoxSecurityLevelName = new System.Windows.Forms.ComboBox();
            this.labelLevelName = new System.Windows.Forms.Label();
            this.groupBoxCustomLevel = new System.Windows.Forms.GroupBox();
            this.buttonLevelDelete = new System.Windows.Forms.Button();
            this.buttonLevelNew = new System.Windows.Forms.Button();
            this.labelSecurityLevels = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.tabControlSecuritySettings.SuspendLayout();
            this.tabPageSecurityGroups.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupMemberCommands)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupAvailableCommands)).BeginInit();
            this.groupBoxCustomGroup.SuspendLayout();
            this.tabPageSecurityLevels.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLevelMemberGroups)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLevelAvailableGroups)).BeginInit();
            this.groupBoxCustomLevel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControlSecuritySettings
            // 
            this.tabControlSecuritySettings.Controls.Add(this.tabPageSecurityGroups);
            this.tabControlSecuritySettings.Controls.Add(this.tabPageSecurityLevels);
            this.tabControlSecuritySettings.Location = new System.Drawing.Point(1, 3);
            this.tabControlSecuritySettings.Name = "tabControlSecuritySettings";
            this.tabControlSecuritySettings.SelectedIndex = 0;
            this.tabControlSecuritySettings.Size = new System.Drawing.Size(407, 412);
            this.tabControlSecuritySettings.TabIndex = 57;
            // 
            // tabPageSecurityGroups
            // 
            this.tabPageSecurityGroups.Controls.Add(this.buttonGroupRemoveAll);
            this.tabPageSecurityGroups.Controls.Add(this.buttonGroupRemove);
            this.tabPageSecurityGroups.Controls.Add(this.buttonGroupAddAll);
            this.tabPageSecurityGroups.Controls.Add(this.buttonGroupAdd);
            this.tabPageSecurityGroups.Controls.Add(this.dataGridViewGroupMemberCommands);
            this.tabPageSecurityGroups.Controls.Add(this.dataGridViewGroupAvailableCommands);
            this.tabPageSecurityGroups.Controls.Add(this.labelGroupDesc);
            this.tabPageSecurityGroups.Controls.Add(this.comboBoxGroupName);
            this.tabPageSecurityGroups.Controls.Add(this.labelGroupName);
            this.tabPageSecurityGroups.Controls.Add(this.groupBoxCustomGroup);
            this.tabPageSecurityGroups.Controls.Add(this.labelSecurityGroups);
            this.tabPageSecurityGroups.Location = new System.Drawing.Point(4, 22);
            this.tabPageSecurityGroups.Name = "tabPageSecurityGroups";
            this.tabPageSecurityGroups.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSecurityGroups.Size = new System.Drawing.Size(399, 386);
            this.tabPageSecurityGroups.TabIndex = 0;
            this.tabPageSecurityGroups.Text = "Security Groups";
            this.tabPageSecurityGroups.UseVisualStyleBackColor = true;
            // 
            // buttonGroupRemoveAll
            // 
            this.buttonGroupRemoveAll.Location = new System.Drawing.Point(153, 308);
            this.buttonGroupRemoveAll.Name = "buttonGroupRemoveAll";
            this.buttonGroupRemoveAll.Size = new System.Drawing.Size(90, 27);
            this.buttonGroupRemoveAll.TabIndex = 56;
            this.buttonGroupRemoveAll.Text = "Remove All";
            this.buttonGroupRemoveAll.UseVisualStyleBackColor = true;
            this.buttonGroupRemoveAll.Click += new System.EventHandler(this.buttonGroupRemoveAll_Click);
            // 
            // buttonGroupRemove
            // 
            this.buttonGroupRemove.Location = new System.Drawing.Point(153, 275);
            this.buttonGroupRemove.Name = "buttonGroupRemove";
            this.buttonGroupRemove.Size = new System.Drawing.Size(90, 27);
            this.buttonGroupRemove.TabIndex = 55;
            this.buttonGroupRemove.Text = "<< Remove";
            this.buttonGroupRemove.UseVisualStyleBackColor = true;
            this.buttonGroupRemove.Click += new System.EventHandler(this.buttonGroupRemove_Click);
            // 
            // buttonGroupAddAll
            // 
            this.buttonGroupAddAll.Location = new System.Drawing.Point(153, 242);
            this.buttonGroupAddAll.Name = "buttonGroupAddAll";
            this.buttonGroupAddAll.Size = new System.Drawing.Size(90, 27);
            this.buttonGroupAddAll.TabIndex = 54;
            this.buttonGroupAddAll.Text = "AddAll";
            this.buttonGroupAddAll.UseVisualStyleBackColor = true;
            this.buttonGroupAddAll.Click += new System.EventHandler(this.buttonGroupAddAll_Click);
            // 
            // buttonGroupAdd
            // 
            this.buttonGroupAdd.Location = new System.Drawing.Point(153, 209);
            this.buttonGroupAdd.Name = "buttonGroupAdd";
            this.buttonGroupAdd.Size = new System.Drawing.Size(90, 27);
            this.buttonGroupAdd.TabIndex = 53;
            this.buttonGroupAdd.Text = "Add >>";
            this.buttonGroupAdd.UseVisualStyleBackColor = true;
            this.buttonGroupAdd.Click += new System.EventHandler(this.buttonGroupAdd_Click);
            // 
            // dataGridViewGroupMemberCommands
            // 
            this.dataGridViewGroupMemberCommands.AllowUserToAddRows = false;
            this.dataGridViewGroupMemberCommands.AllowUserToDeleteRows = false;
            this.dataGridViewGroupMemberCommands.AllowUserToResizeColumns = false;
            this.dataGridViewGroupMemberCommands.AllowUserToResizeRows = false;
            this.dataGridViewGroupMemberCommands.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewGroupMemberCommands.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewGroupMemberCommands.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewGroupMemberCommands.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1MemberCommands});
            this.dataGridViewGroupMemberCommands.Location = new System.Drawing.Point(249, 176);
            this.dataGridViewGroupMemberCommands.MultiSelect = false;
            this.dataGridViewGroupMemberCommands.Name = "dataGridViewGroupMemberCommands";
            this.dataGridViewGroupMemberCommands.ReadOnly = true;
            this.dataGridViewGroupMemberCommands.RowHeadersVisible = false;
            this.dataGridViewGroupMemberCommands.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewGroupMemberCommands.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewGroupMemberCommands.ShowCellErrors = false;
            this.dataGridViewGroupMemberCommands.ShowRowErrors = false;
            this.dataGridViewGroupMemberCommands.Size = new System.Drawing.Size(141, 200);
            this.dataGridViewGroupMemberCommands.TabIndex = 52;
            this.dataGridViewGroupMemberCommands.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewGroupMemberCommands_CellClick);
            // 
            // Column1MemberCommands
            // 
            this.Column1MemberCommands.HeaderText = "Member Commands:";
            this.Column1MemberCommands.Name = "Column1MemberCommands";
            this.Column1MemberCommands.ReadOnly = true;
            this.Column1MemberCommands.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewGroupAvailableCommands
            // 
            this.dataGridViewGroupAvailableCommands.AllowUserToAddRows = false;
            this.dataGridViewGroupAvailableCommands.AllowUserToDeleteRows = false;
            this.dataGridViewGroupAvailableCommands.AllowUserToResizeColumns = false;
            this.dataGridViewGroupAvailableCommands.AllowUserToResizeRows = false;
            this.dataGridViewGroupAvailableCommands.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewGroupAvailableCommands.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewGroupAvailableCommands.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewGroupAvailableCommands.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnAvailableCommands});
            this.dataGridViewGroupAvailableCommands.Location = new System.Drawing.Point(6, 176);
            this.dataGridViewGroupAvailableCommands.MultiSelect = false;
            this.dataGridViewGroupAvailableCommands.Name = "dataGridViewGroupAvailableCommands";
            this.dataGridViewGroupAvailableCommands.ReadOnly = true;
            this.dataGridViewGroupAvailableCommands.RowHeadersVisible = false;
            this.dataGridViewGroupAvailableCommands.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewGroupAvailableCommands.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewGroupAvailableCommands.ShowCellErrors = false;
            this.dataGridViewGroupAvailableCommands.ShowRowErrors = false;
            this.dataGridViewGroupAvailableCommands.Size = new System.Drawing.Size(141, 200);
            this.dataGridViewGroupAvailableCommands.TabIndex = 51;
            this.dataGridViewGroupAvailableCommands.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewGroupAvailableCommands_CellClick);
            // 
            // ColumnAvailableCommands
            // 
            this.ColumnAvailableCommands.HeaderText = "Available Commands:";
            this.ColumnAvailableCommands.Name = "ColumnAvailableCommands";
            this.ColumnAvailableCommands.ReadOnly = true;
            this.ColumnAvailableCommands.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // labelGroupDesc
            // 
            this.labelGroupDesc.AutoSize = true;
            this.labelGroupDesc.Location = new System.Drawing.Point(3, 142);
            this.labelGroupDesc.Name = "labelGroupDesc";
            this.labelGroupDesc.Size = new System.Drawing.Size(314, 13);
            this.labelGroupDesc.TabIndex = 50;
            this.labelGroupDesc.Text = "[Manage client\'s FTP client settings control access on the server]";
            // 
            // comboBoxGroupName
            // 
            this.comboBoxGroupName.FormattingEnabled = true;
            this.comboBoxGroupName.Location = new System.Drawing.Point(6, 118);
            this.comboBoxGroupName.Name = "comboBoxGroupName";
            this.comboBoxGroupName.Size = new System.Drawing.Size(384, 21);
            this.comboBoxGroupName.TabIndex = 49;
            this.comboBoxGroupName.SelectedIndexChanged += new System.EventHandler(this.comboBoxGroupName_SelectedIndexChanged);
            // 
            // labelGroupName
            // 
            this.labelGroupName.AutoSize = true;
            this.labelGroupName.Location = new System.Drawing.Point(3, 102);
            this.labelGroupName.Name = "labelGroupName";
            this.labelGroupName.Size = new System.Drawing.Size(70, 13);
            this.labelGroupName.TabIndex = 48;
            this.labelGroupName.Text = "Group Name:";
            // 
            // groupBoxCustomGroup
            // 
            this.groupBoxCustomGroup.Controls.Add(this.buttonGroupDelete);
            this.groupBoxCustomGroup.Controls.Add(this.buttonGroupNew);
            this.groupBoxCustomGroup.Location = new System.Drawing.Point(146, 29);
            this.groupBoxCustomGroup.Name = "groupBoxCustomGroup";
            this.groupBoxCustomGroup.Size = new System.Drawing.Size(232, 60);
            this.groupBoxCustomGroup.TabIndex = 47;
            this.groupBoxCustomGroup.TabStop = false;
            this.groupBoxCustomGroup.Text = "Custom Group";
            // 
            // buttonGroupDelete
            // 
            this.buttonGroupDelete.Location = new System.Drawing.Point(136, 19);
            this.buttonGroupDelete.Name = "buttonGroupDelete";
            this.buttonGroupDelete.Size = new System.Drawing.Size(90, 27);
            this.buttonGroupDelete.TabIndex = 1;
            this.buttonGroupDelete.Text = "Delete";
            this.buttonGroupDelete.UseVisualStyleBackColor = true;
            this.buttonGroupDelete.Click += new System.EventHandler(this.buttonGroupDelete_Click);
            // 
            // buttonGroupNew
            // 
            this.buttonGroupNew.Location = new System.Drawing.Point(6, 19);
            this.buttonGroupNew.Name = "buttonGroupNew";
            this.buttonGroupNew.Size = new System.Drawing.Size(90, 27);
            this.buttonGroupNew.TabIndex = 0;
            this.buttonGroupNew.Text = "New";
            this.buttonGroupNew.UseVisualStyleBackColor = true;
            this.buttonGroupNew.Click += new System.EventHandler(this.buttonGroupNew_Click);
            // 
            // labelSecurityGroups
            // 
            this.labelSecurityGroups.AutoSize = true;
            this.labelSecurityGroups.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.labelSecurityGroups.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSecurityGroups.Location = new System.Drawing.Point(3, 3);
            this.labelSecurityGroups.MaximumSize = new System.Drawing.Size(398, 13);
            this.labelSecurityGroups.MinimumSize = new System.Drawing.Size(393, 13);
            this.labelSecurityGroups.Name = "labelSecurityGroups";
            this.labelSecurityGroups.Size = new System.Drawing.Size(393, 13);
            this.labelSecurityGroups.TabIndex = 46;
            this.labelSecurityGroups.Text = "Security Groups";
            // 
            // tabPageSecurityLevels
            // 
            this.tabPageSecurityLevels.Controls.Add(this.buttonLevelRemoveAll);
            this.tabPageSecurityLevels.Controls.Add(this.buttonLevelRemove);
            this.tabPageSecurityLevels.Controls.Add(this.buttonLevelAddAll);
            this.tabPageSecurityLevels.Controls.Add(this.buttonLevelAdd);
            this.tabPageSecurityLevels.Controls.Add(this.dataGridViewLevelMemberGroups);
            this.tabPageSecurityLevels.Controls.Add(this.dataGridViewLevelAvailableGroups);
            this.tabPageSecurityLevels.Controls.Add(this.labelLevelDesc);
            this.tabPageSecurityLevels.Controls.Add(this.comboBoxSecurityLevelName);
            this.tabPageSecurityLevels.Controls.Add(this.labelLevelName);
            this.tabPageSecurityLevels.Controls.Add(this.groupBoxCustomLevel);
            this.tabPageSecurityLevels.Controls.Add(this.labelSecurityLevels);
            this.tabPageSecurityLevels.Location = new System.Drawing.Point(4, 22);
            this.tabPageSecurityLevels.Name = "tabPageSecurityLevels";
            this.tabPageSecurityLevels.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageSecurityLevels.Size = new System.Drawing.Size(399, 386);
            this.tabPageSecurityLevels.TabIndex = 1;
            this.tabPageSecurityLevels.Text = "Security Levels";
            this.tabPageSecurityLevels.UseVisualStyleBackColor = true;
            // 
            // buttonLevelRemoveAll
            // 
            this.buttonLevelRemoveAll.Location = new System.Drawing.Point(153, 308);
            this.buttonLevelRemoveAll.Name = "buttonLevelRemoveAll";
            this.buttonLevelRemoveAll.Size = new System.Drawing.Size(90, 27);
            this.buttonLevelRemoveAll.TabIndex = 66;
            this.buttonLevelRemoveAll.Text = "Remove All";
            this.buttonLevelRemoveAll.UseVisualStyleBackColor = true;
            this.buttonLevelRemoveAll.Click += new System.EventHandler(this.buttonLevelRemoveAll_Click);
            // 
            // buttonLevelRemove
            // 
            this.buttonLevelRemove.Location = new System.Drawing.Point(153, 275);
            this.buttonLevelRemove.Name = "buttonLevelRemove";
            this.buttonLevelRemove.Size = new System.Drawing.Size(90, 27);
            this.buttonLevelRemove.TabIndex = 65;
            this.buttonLevelRemove.Text = "<< Remove";
            this.buttonLevelRemove.UseVisualStyleBackColor = true;
            this.buttonLevelRemove.Click += new System.EventHandler(this.buttonLevelRemove_Click);
            // 
            // buttonLevelAddAll
            // 
            this.buttonLevelAddAll.Location = new System.Drawing.Point(153, 242);
            this.buttonLevelAddAll.Name = "buttonLevelAddAll";
            this.buttonLevelAddAll.Size = new System.Drawing.Size(90, 27);
            this.buttonLevelAddAll.TabIndex = 64;
            this.buttonLevelAddAll.Text = "AddAll";
            this.buttonLevelAddAll.UseVisualStyleBackColor = true;
            this.buttonLevelAddAll.Click += new System.EventHandler(this.buttonLevelAddAll_Click);
            // 
            // buttonLevelAdd
            // 
            this.buttonLevelAdd.Location = new System.Drawing.Point(153, 209);
            this.buttonLevelAdd.Name = "buttonLevelAdd";
            this.buttonLevelAdd.Size = new System.Drawing.Size(90, 27);
            this.buttonLevelAdd.TabIndex = 63;
            this.buttonLevelAdd.Text = "Add >>";
            this.buttonLevelAdd.UseVisualStyleBackColor = true;
            this.buttonLevelAdd.Click += new System.EventHandler(this.buttonLevelAdd_Click);
            // 
            // dataGridViewLevelMemberGroups
            // 
            this.dataGridViewLevelMemberGroups.AllowUserToAddRows = false;
            this.dataGridViewLevelMemberGroups.AllowUserToDeleteRows = false;
            this.dataGridViewLevelMemberGroups.AllowUserToResizeColumns = false;
            this.dataGridViewLevelMemberGroups.AllowUserToResizeRows = false;
            this.dataGridViewLevelMemberGroups.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewLevelMemberGroups.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewLevelMemberGroups.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewLevelMemberGroups.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnMemberGroups});
            this.dataGridViewLevelMemberGroups.Location = new System.Drawing.Point(249, 176);
            this.dataGridViewLevelMemberGroups.MultiSelect = false;
            this.dataGridViewLevelMemberGroups.Name = "dataGridViewLevelMemberGroups";
            this.dataGridViewLevelMemberGroups.ReadOnly = true;
            this.dataGridViewLevelMemberGroups.RowHeadersVisible = false;
            this.dataGridViewLevelMemberGroups.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewLevelMemberGroups.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewLevelMemberGroups.ShowCellErrors = false;
            this.dataGridViewLevelMemberGroups.ShowRowErrors = false;
            this.dataGridViewLevelMemberGroups.Size = new System.Drawing.Size(141, 200);
            this.dataGridViewLevelMemberGroups.TabIndex = 62;
            this.dataGridViewLevelMemberGroups.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLevelMemberGroups_CellContentClick);
            // 
            // ColumnMemberGroups
            // 
            this.ColumnMemberGroups.HeaderText = "Member Groups:";
            this.ColumnMemberGroups.Name = "ColumnMemberGroups";
            this.ColumnMemberGroups.ReadOnly = true;
            this.ColumnMemberGroups.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewLevelAvailableGroups
            // 
            this.dataGridViewLevelAvailableGroups.AllowUserToAddRows = false;
            this.dataGridViewLevelAvailableGroups.AllowUserToDeleteRows = false;
            this.dataGridViewLevelAvailableGroups.AllowUserToResizeColumns = false;
            this.dataGridViewLevelAvailableGroups.AllowUserToResizeRows = false;
            this.dataGridViewLevelAvailableGroups.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridViewLevelAvailableGroups.BackgroundColor = System.Drawing.SystemColors.Window;
            this.dataGridViewLevelAvailableGroups.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridViewLevelAvailableGroups.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnAvailableGroups});
            this.dataGridViewLevelAvailableGroups.Location = new System.Drawing.Point(6, 176);
            this.dataGridViewLevelAvailableGroups.MultiSelect = false;
            this.dataGridViewLevelAvailableGroups.Name = "dataGridViewLevelAvailableGroups";
            this.dataGridViewLevelAvailableGroups.ReadOnly = true;
            this.dataGridViewLevelAvailableGroups.RowHeadersVisible = false;
            this.dataGridViewLevelAvailableGroups.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewLevelAvailableGroups.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewLevelAvailableGroups.ShowCellErrors = false;
            this.dataGridViewLevelAvailableGroups.ShowRowErrors = false;
            this.dataGridViewLevelAvailableGroups.Size = new System.Drawing.Size(141, 200);
            this.dataGridViewLevelAvailableGroups.TabIndex = 61;
            this.dataGridViewLevelAvailableGroups.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewLevelAvailableGroups_CellContentClick);
            // 
            // ColumnAvailableGroups
            // 
            this.ColumnAvailableGroups.HeaderText = "Available Groups:";
            this.ColumnAvailableGroups.Name = "ColumnAvailableGroups";
            this.ColumnAvailableGroups.ReadOnly = true;
            this.ColumnAvailableGroups.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // labelLevelDesc
            // 
            this.labelLevelDesc.AutoSize = true;
            this.labelLevelDesc.Location = new System.Drawing.Point(3, 142);
            this.labelLevelDesc.Name = "labelLevelDesc";
            this.labelLevelDesc.Size = new System.Drawing.Size(268, 13);
            this.labelLevelDesc.TabIndex = 60;
            this.labelLevelDesc.Text = "[Grant client advanced script permissions on the server]";
            // 
            // comboBoxSecurityLevelName
            // 
            this.comboBoxSecurityLevelName.FormattingEnabled = true;
            this.comboBoxSecurityLevelName.Location = new System.Drawing.Point(6, 118);
            this.comboBoxSecurityLevelName.Name = "comboBoxSecurityLevelName";
            this.comboBoxSecurityLevelName.Size = new System.Drawing.Size(384, 21);
            this.comboBoxSecurityLevelName.TabIndex = 59;
            this.comboBoxSecurityLevelName.SelectedIndexChanged += new System.EventHandler(this.comboBoxSecurityLevelName_SelectedIndexChanged);
            // 
            // labelLevelName
            // 
            this.labelLevelName.AutoSize = true;
            this.labelLevelName.Location = new System.Drawing.Point(3, 102);
            this.labelLevelName.Name = "labelLevelName";
            this.labelLevelName.Size = new System.Drawing.Size(67, 13);
            this.labelLevelName.TabIndex = 58;
            this.labelLevelName.Text = "Level Name:";
            // 
            // groupBoxCustomLevel
            // 
            this.groupBoxCustomLevel.Controls.Add(this.buttonLevelDelete);
            this.groupBoxCustomLevel.Controls.Add(this.buttonLevelNew);
            this.groupBoxCustomLevel.Location = new System.Drawing.Point(146, 29);
            this.groupBoxCustomLevel.Name = "groupBoxCustomLevel";
            this.groupBoxCustomLevel.Size = new System.Drawing.Size(232, 60);
            this.groupBoxCustomLevel.TabIndex = 57;
            this.groupBoxCustomLevel.TabStop = false;
            this.groupBoxCustomLevel.Text = "Custom Level";
            // 
            // buttonLevelDelete
            // 
            this.buttonLevelDelete.Location = new System.Drawing.Point(136, 19);
            this.buttonLevelDelete.Name = "buttonLevelDelete";
            this.buttonLevelDelete.Size = new System.Drawing.Size(90, 27);
            this.buttonLevelDelete.TabIndex = 1;
            this.buttonLevelDelete.Text = "Delete";
            this.buttonLevelDelete.UseVisualStyleBackColor = true;
            this.buttonLevelDelete.Click += new System.EventHandler(this.buttonLevelDelete_Click);
            // 
            // buttonLevelNew
            // 
            this.buttonLevelNew.Location = new System.Drawing.Point(6, 19);
            this.buttonLevelNew.Name = "buttonLevelNew";
            this.buttonLevelNew.Size = new System.Drawing.Size(90, 27);
            this.buttonLevelNew.TabIndex = 0;
            this.buttonLevelNew.Text = "New";
            this.buttonLevelNew.UseVisualStyleBackColor = true;
            this.buttonLevelNew.Click += new System.EventHandler(this.buttonLevelNew_Click);
            // 
            // labelSecurityLevels
            // 
            this.labelSecurityLevels.AutoSize = true;
            this.labelSecurityLevels.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.labelSecurityLevels.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSecurityLevels.Location = new System.Drawing.Point(3, 3);
            this.labelSecurityLevels.MaximumSize = new System.Drawing.Size(398, 13);
            this.labelSecurityLevels.MinimumSize = new System.Drawing.Size(393, 13);
            this.labelSecurityLevels.Name = "labelSecurityLevels";
            this.labelSecurityLevels.Size = new System.Drawing.Size(393, 13);
            this.labelSecurityLevels.TabIndex = 56;
            this.labelSecurityLevels.Text = "Security Levels";
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(236, 417);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(90, 27);
            this.buttonCancel.TabIndex = 84;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(73, 417);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(90, 27);
            this.buttonOK.TabIndex = 83;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // SecuritySettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 448);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.tabControlSecuritySettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SecuritySettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Security Settings";
            this.Load += new System.EventHandler(this.SecuritySettings_Load);
            this.tabControlSecuritySettings.ResumeLayout(false);
            this.tabPageSecurityGroups.ResumeLayout(false);
            this.tabPageSecurityGroups.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupMemberCommands)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewGroupAvailableCommands)).EndInit();
            this.groupBoxCustomGroup.ResumeLayout(false);
            this.tabPageSecurityLevels.ResumeLayout(false);
            this.tabPageSecurityLevels.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLevelMemberGroups)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLevelAvailableGroups)).EndInit();
            this.groupBoxCustomLevel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}

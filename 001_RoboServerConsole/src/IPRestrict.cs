/*
 * Edits a host restriction made of three values: a behaviour chosen from a combo box, a list of
 * addresses and a failed-login limit. User edits and the value setters mark CommitPending. The
 * constructor clears that flag after making its own default selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class IPRestrict : CommitControl
    {
        public string[] Addresses
        {
            get
            {
                // Returns a new array of the list's items, so changes made to the array do not
                // alter the list.
                string[] addresses = new string[listBoxAddresses.Items.Count];
                listBoxAddresses.Items.CopyTo(addresses, 0);
                return addresses;
            }
            set
            {
                listBoxAddresses.Items.Clear();
                listBoxAddresses.Items.AddRange(value);
                // Marks a pending commit even when the list given equals the current one.
                CommitPending = true;
            }
        }

        public int MaxFailedLogins
        {
            get { return (int)numericUpDownMaxFailedLogins.Value; }
            // Assigning a different value raises ValueChanged, which sets CommitPending. A
            // negative value lies below the control's default minimum of 0 and throws.
            set { numericUpDownMaxFailedLogins.Value = value; }
        }

        /// <summary>
        /// The combo box lists the behaviours in enum order, so the index is the enum value.
        /// </summary>
        public RoboFTPServer.RestrictBehaviors RestrictBehavoir
        {
            get { return (RoboFTPServer.RestrictBehaviors)comboBoxBehavior.SelectedIndex; }
            // An index outside the three listed items throws. A changed index raises
            // SelectedIndexChanged, which sets CommitPending.
            set { comboBoxBehavior.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// The server pages have no lockout setting, so they hide it.
        /// </summary>
        private bool bMaxFailedLoginsVisible = true;
        [DefaultValue(true)]
        public bool MaxFailedLoginsVisible
        {
            get { return bMaxFailedLoginsVisible; }
            set
            {
                bMaxFailedLoginsVisible = value;
                numericUpDownMaxFailedLogins.Visible = labelMaxFailedLogins.Visible = value;
            }
        }

        public IPRestrict()
        {
            InitializeComponent();
            comboBoxBehavior.SelectedIndex = 0;
            // Selecting index 0 above fires setting_Changed, so the flag is reset here to leave a
            // new control with nothing to commit.
            CommitPending = false;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            // Stores the trimmed text without checking for duplicates. Clearing the box then
            // disables Add through TextChanged.
            listBoxAddresses.Items.Add(textBoxAddress.Text.Trim());
            textBoxAddress.Clear();
            CommitPending = true;
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            listBoxAddresses.Items.RemoveAt(listBoxAddresses.SelectedIndex);
            // After a removal the selection may move or disappear, so Remove's enabled state is
            // read again.
            buttonRemove.Enabled = listBoxAddresses.SelectedIndex >= 0;
            CommitPending = true;
        }

        private void textBoxAddress_TextChanged(object sender, EventArgs e)
        {
            buttonAdd.Enabled = textBoxAddress.Text.Trim().Length > 0;
        }

        private void listBoxAddresses_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonRemove.Enabled = listBoxAddresses.SelectedIndex >= 0;
        }

        private void setting_Changed(object sender, EventArgs e)
        {
            CommitPending = true;
        }
    }
}

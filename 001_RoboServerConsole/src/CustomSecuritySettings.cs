/*
 * A modal dialog collects a trimmed name and description for a new security group or level.
 * isGroup picks the title and label, and OK stays disabled until the name holds text.
 */
using System;
using System.Windows.Forms;

namespace RoboServerConsole
{
    public partial class CustomSecuritySettings : Form
    {
        public CustomSecuritySettings(bool isGroup)
        {
            InitializeComponent();

            if (isGroup)
            {
                this.Text = "New Security Group";
                labelName.Text = "Group Name:";
            }
            else
            {
                this.Text = "New Security Level";
                labelName.Text = "Level Name:";
            }
        }

        public string CustomName
        {
            get { return textBoxName.Text.Trim(); }
        }

        public string CustomDescription
        {
            get { return textBoxDescription.Text.Trim(); }
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            // Whitespace counts as empty: "  " trims to length 0, so OK stays disabled.
            buttonOK.Enabled = CustomName.Length > 0;
        }
    }
}

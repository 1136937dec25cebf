// Stands in for the selection window of Tulpep.ActiveDirectoryObjectPicker's dialog: this
// machine's accounts of the asked-for kinds in a list, narrowed by the name typed in the search
// box.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tulpep.ActiveDirectoryObjectPicker
{
    internal partial class PickerForm : Form
    {
        private readonly List<LocalAccount> m_Accounts;

        public PickerForm(string location, ObjectTypes types, List<LocalAccount> accounts, bool multiSelect, bool advanced)
        {
            InitializeComponent();
            m_Accounts = accounts;
            textBoxLocation.Text = location;
            textBoxObjectTypes.Text = TypeNames(types);
            listViewAccounts.MultiSelect = multiSelect;
            // Here the advanced flag only shows or hides the name filter, whereas the Windows
            // dialog opens in its advanced search view.
            labelName.Visible = advanced;
            textBoxName.Visible = advanced;
            FillList();
        }

        public List<LocalAccount> SelectedAccounts
        {
            get
            {
                List<LocalAccount> selected = new List<LocalAccount>();
                foreach (ListViewItem item in listViewAccounts.SelectedItems)
                {
                    selected.Add((LocalAccount)item.Tag);
                }
                return selected;
            }
        }

        private static string TypeNames(ObjectTypes types)
        {
            List<string> names = new List<string>();
            if ((types & ObjectTypes.Users) != 0)
            {
                names.Add("Users");
            }
            if ((types & ObjectTypes.Groups) != 0)
            {
                names.Add("Groups");
            }
            if ((types & ObjectTypes.BuiltInGroups) != 0)
            {
                names.Add("Built-in groups");
            }
            return string.Join(", ", names.ToArray());
        }

        private static string TypeName(ObjectTypes type)
        {
            return type == ObjectTypes.Users ? "User" : type == ObjectTypes.Groups ? "Group" : "Built-in group";
        }

        private void FillList()
        {
            string filter = textBoxName.Text.Trim();
            listViewAccounts.BeginUpdate();
            listViewAccounts.Items.Clear();
            foreach (LocalAccount account in m_Accounts)
            {
                if (filter.Length == 0 || account.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    ListViewItem item = new ListViewItem(new string[] { account.Name, TypeName(account.Type), account.Description });
                    item.Tag = account;
                    listViewAccounts.Items.Add(item);
                }
            }
            listViewAccounts.EndUpdate();
            buttonOK.Enabled = false;
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            FillList();
        }

        private void listViewAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonOK.Enabled = listViewAccounts.SelectedItems.Count > 0;
        }

        private void listViewAccounts_DoubleClick(object sender, EventArgs e)
        {
            if (listViewAccounts.SelectedItems.Count > 0)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}

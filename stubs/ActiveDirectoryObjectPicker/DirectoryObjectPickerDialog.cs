// Stands in for Tulpep.ActiveDirectoryObjectPicker's DirectoryObjectPickerDialog (a Windows-only
// COM dialog): a plain dialog (PickerForm) listing this machine's users and groups.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Tulpep.ActiveDirectoryObjectPicker
{
    public class DirectoryObjectPickerDialog : CommonDialog
    {
        private DirectoryObject[] m_Selected = new DirectoryObject[0];

        public DirectoryObjectPickerDialog()
        {
            Reset();
        }

        public ObjectTypes AllowedObjectTypes { get; set; }

        public ObjectTypes DefaultObjectTypes { get; set; }

        public Locations AllowedLocations { get; set; }

        public Locations DefaultLocations { get; set; }

        public bool MultiSelect { get; set; }

        public bool ShowAdvancedView { get; set; }

        public DirectoryObject SelectedObject
        {
            get { return m_Selected.Length > 0 ? m_Selected[0] : null; }
        }

        public DirectoryObject[] SelectedObjects
        {
            get { return (DirectoryObject[])m_Selected.Clone(); }
        }

        public override void Reset()
        {
            AllowedObjectTypes = ObjectTypes.All;
            DefaultObjectTypes = ObjectTypes.None;
            AllowedLocations = Locations.All;
            DefaultLocations = Locations.None;
            MultiSelect = false;
            ShowAdvancedView = false;
            m_Selected = new DirectoryObject[0];
        }

        protected override bool RunDialog(IntPtr hwndOwner)
        {
            ObjectTypes types = DefaultObjectTypes & AllowedObjectTypes;
            if (types == ObjectTypes.None)
            {
                types = AllowedObjectTypes;
            }
            bool local = (AllowedLocations & Locations.LocalComputer) != 0;
            // Only the local computer's accounts are listed here, and an empty list when
            // LocalComputer is not allowed; the real picker's Windows object-picker dialog can
            // also browse domains.
            List<LocalAccount> accounts = local ? LocalAccount.Read(types) : new List<LocalAccount>();

            // hwndOwner is ignored, so unlike the real dialog this form is shown without the
            // caller's owner window.
            using (PickerForm form = new PickerForm(Environment.MachineName, types, accounts, MultiSelect, ShowAdvancedView))
            {
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                List<DirectoryObject> selected = new List<DirectoryObject>();
                foreach (LocalAccount account in form.SelectedAccounts)
                {
                    string path = string.Format("WinNT://WORKGROUP/{0}/{1}", Environment.MachineName, account.Name);
                    selected.Add(new DirectoryObject(account.Name, path, account.Type == ObjectTypes.Users ? "User" : "Group", ""));
                }
                m_Selected = selected.ToArray();
                return m_Selected.Length > 0;
            }
        }
    }
}

/*
 * Reads the passphrase stored under the key's ID and fills the read-only user ID, key ID and
 * expiry fields. Revealing the passphrase is allowed only with permission or when nothing is
 * stored. When OK is pressed and the effective passphrase differs from what was loaded, it is
 * written, or its entry deleted, for the main key and each subkey under their own IDs.
 */
using System;
using System.Windows.Forms;
using SBPGPKeys;

namespace RoboLibrary
{
    /// <summary>
    /// Shows a private PGP key's user ID, key ID and expiry, and the passphrase kept for it under
    /// its key ID, which can be shown in clear only when permitted and can be changed or cleared
    /// for the key and all its subkeys.
    /// </summary>
    public partial class EditPGPKey : Form
    {
        private readonly IConfigManager m_Registry;
        private readonly string strProgramTitle;
        private readonly TElPGPPublicKey m_Key;
        private readonly bool bAllowShowPassword;
        private readonly string m_StoredPassphrase;

        public EditPGPKey(IConfigManager registry, string ProgramTitle, TElPGPPublicKey key)
        {
            InitializeComponent();
            m_Registry = registry;
            strProgramTitle = ProgramTitle;
            m_Key = key;

            string keyID = PGPKeyManagement.ConvertKeyID(key.KeyID());
            bool allowShow;
            m_StoredPassphrase = registry.ReadPassword("", keyID, out allowShow);
            // Revealing is allowed when ReadPassword grants it, or when nothing is stored, since
            // then there is nothing to disclose.
            bAllowShowPassword = allowShow || m_StoredPassphrase.Length == 0;
            textBoxUserID.Text = key.UserIDCount > 0 ? key.get_UserIDs(0).Name : "";
            textBoxKeyID.Text = keyID;
            // Expires counts days from the key's Timestamp, so 365 shows the date one year after
            // creation; zero or a negative value shows "Never".
            textBoxExpires.Text = key.Expires > 0 ? key.Timestamp.AddDays(key.Expires).ToShortDateString() : "Never";
            textBoxPassphrase.Text = m_StoredPassphrase;
            checkBoxSavePassphrase.Checked = m_StoredPassphrase.Length > 0;
        }

        private void checkBoxShowPassphrase_CheckedChanged(object sender, EventArgs e)
        {
            // On denial the method returns before PasswordChar changes, so the text stays masked
            // even though the box remains checked.
            if (checkBoxShowPassphrase.Checked && !bAllowShowPassword)
            {
                MessageBox.Show("You do not have permission to view password", "Permission Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            textBoxPassphrase.ClearUndo();
            textBoxPassphrase.PasswordChar = checkBoxShowPassphrase.Checked ? '\0' : '*';
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Unchecking Save turns the value into an empty string, which SavePassphrase treats as
            // a deletion.
            string passphrase = checkBoxSavePassphrase.Checked ? textBoxPassphrase.Text : "";
            // Writes are skipped when nothing changed: with "abc" stored, the text untouched and
            // Save checked, nothing is written.
            if (passphrase != m_StoredPassphrase)
            {
                try
                {
                    SavePassphrase(PGPKeyManagement.ConvertKeyID(m_Key.KeyID()), passphrase);
                    // If a subkey write throws, the entries already written stay written and the
                    // dialog stays open.
                    for (int i = 0; i < m_Key.SubkeyCount; i++)
                    {
                        SavePassphrase(PGPKeyManagement.ConvertKeyID(m_Key.get_Subkeys(i).KeyID()), passphrase);
                    }
                }
                catch (Exception ex)
                {
                    MessageBoxEx.Show(this, "Could not save the passphrase\r\n" + ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void SavePassphrase(string keyID, string passphrase)
        {
            if (passphrase.Length > 0)
                m_Registry.WritePassword("", keyID, passphrase);
            else
                m_Registry.DeleteSetting(keyID);
        }
    }
}

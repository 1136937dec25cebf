/*
 * Lists the PGP keys of two keyrings, the CU ring and the LM ring, in a Public Keys grid and a
 * Private Keys grid, and handles export, removal, passphrase editing, the default-key checkbox,
 * fingerprints and details. InitManagePGPKeys must run first: it sets the config section, the four
 * keyring paths and the two ring objects, and then calls ReloadKeys. ReloadKeys loads both rings
 * and merges them through LoadKeys into dictionaries keyed by key ID. It rebuilds both grids,
 * storing a KeyData in each row's Tag. The handlers read that Tag, look the key up by fingerprint
 * in the CU ring and then the LM ring, save whichever ring they change, and call ReloadKeys again.
 */
namespace RoboLibrary
{
    using Common.Logging;
    using SBPGPKeys;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.IO;
    using System.Windows.Forms;

    [Designer("System.Windows.Forms.Design.ParentControlDesigner,System.Design", typeof(IDesigner))]
    public partial class ManagePGPKeys : UserControl
    {
        /// <summary>
        /// Loaded from CUPublicKeyFile and CUSecretKeyFile. Lookups in the handlers try this ring
        /// before LMKeyRing.
        /// </summary>
        private TElPGPKeyring CUKeyRing;
        /// <summary>
        /// Loaded from the LM files. Removing keys from this ring is refused in user scope, where
        /// the message calls these keys system-wide.
        /// </summary>
        private TElPGPKeyring LMKeyRing;
        /// <summary>
        /// The "PGPKeys" section under the registry given to InitManagePGPKeys. Its empty-named
        /// value holds the ID of the default private key, and the section is also handed to the
        /// export, edit and warning dialogs.
        /// </summary>
        private IConfigManager m_Registry;
        /// <summary>
        /// Set by InitManagePGPKeys. The .pkr paths are passed as the public file and the .skr
        /// paths as the secret file in every Load and Save call.
        /// </summary>
        private string CUPublicKeyFile;
        private string CUSecretKeyFile;
        private string LMPublicKeyFile;
        private string LMSecretKeyFile;
        private string strProgramTitle;

        private ILog logger = LogManager.GetLogger<ManagePGPKeys>();

        /// <summary>
        /// Builds only the controls. Every other member dereferences m_Registry or the rings, so
        /// InitManagePGPKeys must be called before any key is shown or clicked.
        /// </summary>
        public ManagePGPKeys()
        {
            this.InitializeComponent();
        }

        public void InitManagePGPKeys(IConfigManager registry, string ProgramTitle)
        {
            // All later reads and writes of the default key ID, and the ClearSecretKeySettings
            // deletions, go to this section.
            m_Registry = registry.DescendPath("PGPKeys", true);
            strProgramTitle = ProgramTitle;
            // The file name is appended with no separator, so InstallDir is expected to end with
            // one.
            RoboHelp.HelpNamespace = m_Registry.InstallDir + "Robo-FTP.chm";

            string ldir, cudir;
            // Both folders get "PGP Keys\\" appended directly, so each must already end in a
            // backslash.
            ProcessUtils.GetConfigPaths(out ldir, out cudir);
            cudir += "PGP Keys\\";
            ldir += "PGP Keys\\";

            // A failure to create the CU folder is not caught and reaches the caller of
            // InitManagePGPKeys.
            if (!Directory.Exists(cudir))
            {
                Directory.CreateDirectory(cudir);
            }

            // Creating the LM folder may fail, for example without permission. That failure is
            // swallowed here and handled later by the LM load in ReloadKeys.
            if (!Directory.Exists(ldir))
            {
                try
                {
                    Directory.CreateDirectory(ldir);
                }
                catch { }
            }

            // Both folders use the same two file names, so the folder alone tells the rings apart.
            CUPublicKeyFile = cudir + "Robo-FTP.pkr";
            CUSecretKeyFile = cudir + "Robo-FTP.skr";

            LMPublicKeyFile = ldir + "Robo-FTP.pkr";
            LMSecretKeyFile = ldir + "Robo-FTP.skr";
            CUKeyRing = new TElPGPKeyring();
            LMKeyRing = new TElPGPKeyring();
            ReloadKeys();
        }

        internal void ReloadKeys()
        {
            // Both grids are emptied first, so an early return on a bad keyring leaves both grids
            // blank rather than showing stale rows.
            dataGridViewPrivateKeys.Rows.Clear();
            dataGridViewPublicKeys.Rows.Clear();

            //
            // Load the current users keyring
            //
            try
            {
                // A missing file is treated as an empty ring. Any other load error shows a message
                // and stops before the LM ring is read.
                CUKeyRing.Load(CUPublicKeyFile, CUSecretKeyFile, true);
            }
            catch (FileNotFoundException)
            {
            }
            catch (Exception exc)
            {
                MessageBoxEx.Show(this, "Keyring file is invalid.\r\nError: " + exc.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // One-time seeding of the LM files, which runs only in admin scope and only when
            // neither LM file exists. The install-dir Robo-FTP pair is preferred over the
            // pubring/secring pair, and both files of a pair must exist. Errors here are not
            // caught.
            if (m_Registry.Scope == ConfigScope.admin && !File.Exists(LMPublicKeyFile) && !File.Exists(LMSecretKeyFile))
            {
                if (File.Exists(m_Registry.InstallDir + "Robo-FTP.pkr") && File.Exists(m_Registry.InstallDir + "Robo-FTP.skr"))
                {
                    LMKeyRing.Load(m_Registry.InstallDir + "Robo-FTP.pkr", m_Registry.InstallDir + "Robo-FTP.skr", true);
                    LMKeyRing.Save(LMPublicKeyFile, LMSecretKeyFile, false);
                }
                else if (File.Exists(m_Registry.InstallDir + "pubring.gpg") && File.Exists(m_Registry.InstallDir + "secring.gpg"))
                {
                    LMKeyRing.Load(m_Registry.InstallDir + "pubring.gpg", m_Registry.InstallDir + "secring.gpg", true);
                    LMKeyRing.Save(LMPublicKeyFile, LMSecretKeyFile, false);
                }
            }

            //
            // Load the local keyring
            //
            try
            {
                // The LM path always ends in "Robo-FTP.pkr" once InitManagePGPKeys has run, so
                // this test holds after initialization.
                if (LMPublicKeyFile.Length > 0)
                    LMKeyRing.Load(LMPublicKeyFile, LMSecretKeyFile, true);
            }
            catch (FileNotFoundException)
            {
            }
            catch (Exception e1)
            {
                // An unreadable LM ring is reported only when its folder exists. If the folder
                // could not be created earlier, the error is ignored and the CU keys are still
                // listed.
                var key_dir = Directory.GetParent(LMPublicKeyFile).FullName;
                if (Directory.Exists(key_dir))
                {
                    MessageBoxEx.Show(this, "Keyring file is invalid.\r\nError: " + e1.Message,
                                    strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // Both dictionaries are keyed by the ConvertKeyID text, so a key present in both rings
            // appears once.
            var personalKeyList = new Dictionary<string, KeyData>();
            var privateKeyList = new Dictionary<string, KeyData>();

            //
            // Populate keyID dictionary        
            //
            LoadKeys(LMKeyRing, personalKeyList, privateKeyList);
            // The LM ring is merged first and LoadKeys keeps the first entry for an ID. A key in
            // both rings therefore shows the LM copy's KeyData in the grid.
            LoadKeys(CUKeyRing, personalKeyList, privateKeyList);

            //
            // Load the List from Keyring
            //
            int newrow;
            foreach (var kvp in personalKeyList)
            {
                // The Key ID column shows only the last 16 characters of the dictionary key, so
                // every ID must be at least 16 characters long or Substring throws.
                newrow = dataGridViewPublicKeys.Rows.Add(kvp.Value.date, kvp.Value.name, kvp.Key.Substring(kvp.Key.Length - 16, 16));
                // Every handler recovers the key from this Tag rather than from the visible cells.
                dataGridViewPublicKeys.Rows[newrow].Tag = kvp.Value;
            }

            // Reads the stored default key ID, or "" when none is stored.
            String keyID = m_Registry.Read<String>("", "");

            foreach (var kvp in privateKeyList)
            {
                // The stored value is compared with the full dictionary key, not with the
                // 16-character text shown in the grid.
                bool def = (keyID == kvp.Key);
                // A lone private key becomes the default automatically and its 16-character ID is
                // saved. With two or more keys and no match, no row is checked.
                if (privateKeyList.Count == 1 && def == false)
                {
                    def = true;
                    m_Registry.Write("", kvp.Key.Substring(kvp.Key.Length - 16, 16));
                }
                newrow = dataGridViewPrivateKeys.Rows.Add(kvp.Value.date, kvp.Value.name, kvp.Key.Substring(kvp.Key.Length - 16, 16), def);
                dataGridViewPrivateKeys.Rows[newrow].Tag = kvp.Value;
            }

            /////////////
            // Component Initialization
            /////////////     
            if (dataGridViewPublicKeys.RowCount != 0)
            {
                // Setting CurrentCell and then clearing the selection leaves no row selected. The
                // action buttons stay disabled until the user clicks a row, since the CellClick
                // handlers enable them only for a clicked row.
                dataGridViewPublicKeys.CurrentCell = dataGridViewPublicKeys.Rows[0].Cells[0];
                dataGridViewPublicKeys.ClearSelection();
            }
            if (dataGridViewPrivateKeys.RowCount != 0)
            {
                dataGridViewPrivateKeys.CurrentCell = dataGridViewPrivateKeys.Rows[0].Cells[0];
                dataGridViewPrivateKeys.ClearSelection();
            }
        }

        /// <summary>
        /// One grid row's data. date is display text, a short date or "Never". name stays null when
        /// the first user ID is null. publicKey is the object from the ring that was merged first.
        /// </summary>
        public struct KeyData
        {
            public string date;
            public string name;
            public TElPGPPublicKey publicKey;
        }

        /// <summary>
        /// Merges one ring into the two dictionaries. An ID already present is skipped, so the
        /// earliest ring wins. Passing null for privateKeyList collects public keys only. A key
        /// enters the private list only when its public key has a SecretKey and the ring also finds
        /// a secret key with the same fingerprint.
        /// </summary>
        public static void LoadKeys(TElPGPKeyring KeyRing, Dictionary<string, KeyData> publicKeyList, Dictionary<string, KeyData> privateKeyList)
        {
            for (int i = 0; i < KeyRing.PublicCount; i++)
            {
                KeyData keydata;
                string keyID;
                keydata = new KeyData();
                keydata.publicKey = KeyRing.get_PublicKeys(i);

                // Only the first user ID supplies the display name.
                TElPGPUserID userid = keydata.publicKey.get_UserIDs(0);
                if (userid != null)
                    keydata.name = userid.Name;

                // A positive Expires is a day count added to the creation Timestamp. For example,
                // a key created on day D with Expires 365 shows D plus 365 days in the current
                // culture's short date format. Zero or a negative value shows "Never".
                if (keydata.publicKey.Expires > 0)
                {
                    var dt = keydata.publicKey.Timestamp;
                    keydata.date = dt.AddDays(keydata.publicKey.Expires).ToShortDateString();
                }
                else
                {
                    keydata.date = "Never";
                }

                keyID = PGPKeyManagement.ConvertKeyID(keydata.publicKey.KeyID());

                if (!publicKeyList.ContainsKey(keyID))
                {
                    publicKeyList.Add(keyID, keydata);
                }
                if (privateKeyList != null && KeyRing.get_PublicKeys(i).SecretKey != null)
                {
                    if (!privateKeyList.ContainsKey(keyID))
                    {
                        TElPGPCustomSecretKey secKey = KeyRing.FindSecretKeyByFP(keydata.publicKey.KeyFP());
                        if (secKey != null)
                        {
                            privateKeyList.Add(keyID, keydata);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first user ID's name, or the converted key ID when the key has none. The
        /// export handlers use it to build the default file name.
        /// </summary>
        private string GetKeyInfo(TElPGPPublicKey key)
        {
            if (key.UserIDCount > 0)
            {
                TElPGPUserID userid = key.get_UserIDs(0);
                return userid.Name;
            }
            return PGPKeyManagement.ConvertKeyID(key.KeyID());
        }

        /// <summary>
        /// Exports the selected public key to a single .asc or .pgp file chosen through the
        /// ExportPGPKey dialog.
        /// </summary>
        private void buttonPublicKeyExport_Click(object sender, EventArgs e)
        {
            string strKeyName, strSaveFileName, strSaveFilePath, strMsg;
            string strFolder;
            bool bNotArmored;
            var row = dataGridViewPublicKeys.CurrentRow;
            TElPGPPublicKey key = null;
            try
            {
                var kd1 = (KeyData)row.Tag;

                // A failed CU lookup throws NullReferenceException, and so does a missing row or
                // Tag. Either way control moves to the catch block, which tries the LM ring.
                key = CUKeyRing.FindPublicKeyByFP(kd1.publicKey.KeyFP()) as TElPGPPublicKey;
                if (key == null)
                    throw new NullReferenceException();
                if (key == null)
                    throw new NullReferenceException();
            }
            catch
            {
                try
                {
                    var kd2 = (KeyData)row.Tag;

                    key = LMKeyRing.FindPublicKeyByFP(kd2.publicKey.KeyFP()) as TElPGPPublicKey;
                }
                catch (Exception ex)
                {
                    // Reached only when the LM lookup itself throws, in which case nothing is
                    // exported.
                    MessageBoxEx.Show(this, "Could not locate key in keyrings." + "\r\n" + ex.Message,
                            strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            // The dialog starts with a file-safe prefix built from the key's user ID, and the user
            // may change it.
            strSaveFileName = getExportedKeyPrefix(GetKeyInfo(key));
            ExportPGPKey dlg = new ExportPGPKey(m_Registry, strProgramTitle);
            dlg.StartPosition = FormStartPosition.CenterParent;
            dlg.ExportFilenamePrefix = strSaveFileName;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                strFolder = dlg.ExportFolder;
                bNotArmored = dlg.DoNotArmor;
                strSaveFileName = dlg.ExportFilenamePrefix;

                // A backslash is inserted unless the folder already ends with one. For example,
                // folder "keys" and prefix "Key1" give "keys\Key1".
                if (strFolder.EndsWith("\\"))
                    strSaveFilePath = strFolder + strSaveFileName;
                else
                    strSaveFilePath = strFolder + "\\" + strSaveFileName;

                // Unarmored output gets .pgp and armored output gets .asc. The armor flag passed
                // to SaveToFile is the inverse of DoNotArmor.
                if (bNotArmored)
                    strSaveFilePath += ".pgp";
                else
                    strSaveFilePath += ".asc";
                try
                {
                    key.SaveToFile(strSaveFilePath, !bNotArmored);
                }
                catch (Exception exc)
                {
                    strMsg = "Unable to save public key to file.\r\nError: " + exc.Message;
                    MessageBoxEx.Show(this, strMsg, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                strMsg = "Key successfully exported to:\r\n" + strSaveFilePath;
                MessageBoxEx.Show(this, strMsg, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Removes a public-only key after a Yes answer. Keys with a secret part are refused here
        /// and must be deleted from the Private Keys tab.
        /// </summary>
        private void buttonPublicKeyRemove_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBoxEx.Show(this, "Are you sure you want to delete this key?",
                    strProgramTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.No)
            {
                return;
            }

            var row = dataGridViewPublicKeys.CurrentRow;
            TElPGPPublicKey key = null;
            var kd = (KeyData)row.Tag;

            var found = CUKeyRing.FindPublicKeyByFP(kd.publicKey.KeyFP());
            // After a CU removal the method goes on to check the LM ring with the same
            // fingerprint. A key held in both rings is therefore removed from both in admin scope,
            // while in user scope the system-wide message is shown after the CU copy is gone.
            if (found != null)
            {
                key = (TElPGPPublicKey)found;
                if (key.SecretKey != null)
                {
                    MessageBoxEx.Show(this, "You must delete this key from the private keys tab",
                        strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                else
                {
                    CUKeyRing.RemovePublicKey(key, false);
                    CUKeyRing.Save(CUPublicKeyFile, CUSecretKeyFile, false);
                    ReloadKeys();
                }
            }
            found = LMKeyRing.FindPublicKeyByFP(kd.publicKey.KeyFP());
            if (found != null)
            {
                // In user scope LM keys cannot be removed from this control, so the method stops
                // before changing anything.
                if (m_Registry.Scope == ConfigScope.user)
                {
                    MessageBoxEx.Show(this, "Key stored in system-wide settings. Run Configurator as administrator to delete.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                key = (TElPGPPublicKey)found;
                if (key.SecretKey != null)
                {
                    MessageBoxEx.Show(this, "You must delete this key from the private keys tab", strProgramTitle,
                                  MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // The LM ring is saved to its files at once and the grids are rebuilt from disk.
                LMKeyRing.RemovePublicKey(key, false);
                LMKeyRing.Save(LMPublicKeyFile, LMSecretKeyFile, false);
                ReloadKeys();
            }
        }

        /// <summary>
        /// Buttons and the context menu follow whether a row, not the header, was clicked. Details exists
        /// only on the Public Keys tab.
        /// </summary>
        private void dataGridViewPublicKeys_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // RowIndex is -1 when the column header is clicked. That click disables everything
            // again, so the actions only ever apply to a real row.
            bool b = false;
            b = e.RowIndex >= 0;

            if (b)
            {
                buttonPublicKeyExport.Enabled = true;
                buttonPublicKeyRemove.Enabled = true;
                buttonDetails.Enabled = true;
                contextMenuStrip1.Enabled = true;
                showKeyFingerprintToolStripMenuItem.Enabled = true;
            }
            else
            {
                buttonPublicKeyExport.Enabled = false;
                buttonPublicKeyRemove.Enabled = false;
                contextMenuStrip1.Enabled = false;
                buttonDetails.Enabled = false;
                showKeyFingerprintToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Same enabling rule as the public grid, applied to the Private Keys tab's buttons and
        /// menu.
        /// </summary>
        private void dataGridViewPrivateKeys_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            bool b = false;
            b = e.RowIndex >= 0;

            if (b)
            {
                buttonPrivateKeyEdit.Enabled = true;
                buttonPrivateKeyExport.Enabled = true;
                buttonPrivateKeyRemove.Enabled = true;
                contextMenuStrip2.Enabled = true;
                showKeyFingerprintToolStripMenuItem1.Enabled = true;
            }
            else
            {
                buttonPrivateKeyEdit.Enabled = false;
                buttonPrivateKeyExport.Enabled = false;
                buttonPrivateKeyRemove.Enabled = false;
                contextMenuStrip2.Enabled = false;
                showKeyFingerprintToolStripMenuItem1.Enabled = false;
            }

            if (dataGridViewPrivateKeys.CurrentRow != null)
            {
                int index = dataGridViewPrivateKeys.CurrentRow.Index;
                Application.DoEvents();
                string def = dataGridViewPrivateKeys.Rows[index].Cells[3].Value.ToString();
            }
        }

        /// <summary>
        /// Deletes the config entries named by each subkey ID and by the primary key ID. Returns
        /// true when the primary entry was deleted, when reading it afterwards throws (taken as
        /// absent), or when SecKey is null. Returns false only when the entry still reads back, and
        /// the callers then warn that it lives in system-wide settings.
        /// </summary>
        public static bool ClearSecretKeySettings(IConfigManager registry, string strProgramTitle, TElPGPSecretKey SecKey)
        {
            int index;
            string keyID;
            if (SecKey != null)
            {
                for (index = 0; index < SecKey.SubkeyCount; index++)
                {
                    keyID = PGPKeyManagement.ConvertKeyID(SecKey.get_Subkeys(index).KeyID());
                    registry.DeleteSetting(keyID);
                }
                keyID = PGPKeyManagement.ConvertKeyID(SecKey.KeyID());
                if (!registry.DeleteSetting(keyID))
                {
                    try
                    {
                        registry.Read<string>(keyID);
                        return false;
                    }
                    catch
                    {
                        return true;
                    }
                }
                else
                    return true;
            }
            else
                return true;
        }

        /// <summary>
        /// Opens EditPGPKey for the selected secret key, looked up first in the CU ring and then in
        /// the LM ring. The grids are reloaded whatever the dialog returns, so any change to the
        /// default or passphrase settings shows up.
        /// </summary>
        private void buttonPrivateKeyEdit_Click(object sender, EventArgs e)
        {
            var row = dataGridViewPrivateKeys.CurrentRow;
            TElPGPSecretKey key = null;
            var kd = (KeyData)row.Tag;

            key = CUKeyRing.FindSecretKeyByFP(kd.publicKey.KeyFP()) as TElPGPSecretKey;
            if (key == null)
            {
                key = LMKeyRing.FindSecretKeyByFP(kd.publicKey.KeyFP()) as TElPGPSecretKey;
            }
            if (key == null)
            {
                MessageBoxEx.Show(this, "Could not locate key in keyrings.",
                        strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var dlg = new EditPGPKey(m_Registry, strProgramTitle, key.PublicKey) { StartPosition = FormStartPosition.CenterParent };
            dlg.ShowDialog();
            ReloadKeys();
        }

        /// <summary>
        /// Turns a user ID into a file-name prefix. Text from one character before the first '&lt;'
        /// onward is dropped. For example, "Build Key &lt;build&gt;" has '&lt;' at index 10, and
        /// Remove(9) leaves "Build Key". A '&lt;' at index 0 is not cut but is filtered out below.
        /// </summary>
        private string getExportedKeyPrefix(string keyName)
        {
            int index = keyName.IndexOf('<');
            if (index > 0)
                keyName = keyName.Remove(index - 1);

            string invalid_chars = "<>:\"\\/|?*";
            string result = "";
            char c;
            foreach (char c2 in keyName)
            {
                c = c2;
                // Drops characters Windows forbids in file names and control characters with codes
                // 0 to 31.
                if ((invalid_chars.IndexOf(c) == -1) && (c > 31))
                    result += c;
            }
            keyName = result;

            // An ID made only of removed characters still yields a usable name.
            if (keyName.Length == 0)
                keyName = "exported_key";

            return keyName;
        }

        /// <summary>
        /// Exports the selected secret key to one file named by the user, then shows
        /// PGPExportWarningDialog.
        /// </summary>
        private void buttonPrivateKeyExport_Click(object sender, EventArgs e)
        {
            string filename, strSaveFileName_SecKey, strSaveFileName_PubKey, strMsg;
            string strFolder;
            bool bNotArmored;
            var row = dataGridViewPrivateKeys.CurrentRow;
            TElPGPSecretKey key = null;
            var kd = (KeyData)row.Tag;

            key = CUKeyRing.FindSecretKeyByFP(kd.publicKey.KeyFP()) as TElPGPSecretKey;
            if (key == null)
            {
                key = LMKeyRing.FindSecretKeyByFP(kd.publicKey.KeyFP()) as TElPGPSecretKey;
            }
            if (key == null)
            {
                MessageBoxEx.Show(this, "Could not locate key in keyrings.",
                        strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            filename = getExportedKeyPrefix(GetKeyInfo(key.PublicKey));

            ExportPGPKey dlg = new ExportPGPKey(m_Registry, strProgramTitle);
            dlg.StartPosition = FormStartPosition.CenterParent;
            dlg.ExportFilenamePrefix = filename;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                strFolder = dlg.ExportFolder;
                filename = dlg.ExportFilenamePrefix;
                bNotArmored = dlg.DoNotArmor;

                // ExportFolder must be non-empty, since its last character is read.
                if (strFolder[strFolder.Length - 1] != '\\')
                    strSaveFileName_SecKey = strFolder + "\\" + filename;
                else
                    strSaveFileName_SecKey = strFolder + filename;

                if (bNotArmored)
                {
                    // The public file name is the secret name with a "_pub" suffix. For example,
                    // prefix "Key1", unarmored, gives Key1_pub.pgp and Key1.pgp.
                    strSaveFileName_PubKey = strSaveFileName_SecKey + "_pub.pgp";
                    strSaveFileName_SecKey += ".pgp";
                }
                else
                {
                    strSaveFileName_PubKey = strSaveFileName_SecKey + "_pub.asc";
                    strSaveFileName_SecKey += ".asc";
                }

                try
                {
                    // A fresh ring holding only this key keeps the export from including any other
                    // key. Save writes both files, and the public one is deleted afterwards so
                    // only the secret-key file is left.
                    TElPGPKeyring keyRing = new TElPGPKeyring();
                    keyRing.AddSecretKey(key);
                    keyRing.SaveSecretKeySignatures = true;
                    keyRing.Save(strSaveFileName_PubKey, strSaveFileName_SecKey, !bNotArmored);
                    File.Delete(strSaveFileName_PubKey);
                }
                catch (Exception exc)
                {
                    strMsg = "Unable to save key to file.\r\nError: " + exc.Message;
                    MessageBoxEx.Show(this, strMsg, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                string successMsg = "Key successfully exported to:\r\n" + strSaveFileName_SecKey;
                MessageBoxEx.Show(this, successMsg, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);

                // The warning dialog appears only after a successful save.
                new PGPExportWarningDialog(m_Registry, kd.publicKey) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
            }
        }

        /// <summary>
        /// Removes a key pair after a Yes answer. The CU ring is tried first, and the LM ring only
        /// in admin scope. A key found in neither ring that is allowed falls through to the
        /// not-found message, as happens for an LM key in user scope.
        /// </summary>
        private void buttonPrivateKeyRemove_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBoxEx.Show(this, "Are you sure you want to delete this key?",
                    strProgramTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.No)
            {
                return;
            }

            var row = dataGridViewPrivateKeys.CurrentRow;
            TElPGPSecretKey key = null;
            var kd = (KeyData)row.Tag;

            //Check if the user has a private key
            key = CUKeyRing.FindSecretKeyByFP(kd.publicKey.KeyFP()) as TElPGPSecretKey;
            if (key != null)
            {
                // The key's stored settings are cleared before the key itself is removed. If
                // clearing fails, the user is told but the key is still deleted.
                if (!ClearSecretKeySettings(m_Registry, strProgramTitle, key))
                {
                    string msg = "Key Passphrase stored in system-wide settings.  Run Configurator as administrator to delete.\r\n";
                    MessageBoxEx.Show(this, msg, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                // The ring is saved immediately and the grids are rebuilt, which also re-derives
                // the default checkbox.
                CUKeyRing.RemovePublicKey(key.PublicKey, true);
                CUKeyRing.Save(CUPublicKeyFile, CUSecretKeyFile, false);
                ReloadKeys();
                return;
            }
            else if (m_Registry.Scope == ConfigScope.admin)
            {
                key = LMKeyRing.FindSecretKeyByFP(kd.publicKey.KeyFP()) as TElPGPSecretKey;
                if (key != null)
                {
                    if (!ClearSecretKeySettings(m_Registry, strProgramTitle, key))
                    {
                        string msg = "Key Passphrase stored in system-wide settings.  Run Configurator as administrator to delete.\r\n";
                        MessageBoxEx.Show(this, msg, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    LMKeyRing.RemovePublicKey(key.PublicKey, true);
                    LMKeyRing.Save(LMPublicKeyFile, LMSecretKeyFile, false);
                    ReloadKeys();
                    return;
                }
            }
            string strMsg = "Key not found on keyring!?!";
            MessageBoxEx.Show(this, strMsg, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Handles clicks on the Default Key checkbox, column 3. The cell Value is read before the
        /// edit is committed, so "False" means the box is being checked. In that case every other
        /// checked row is cleared.
        /// </summary>
        private void dataGridViewPrivateKeys_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if(dataGridViewPrivateKeys.CurrentCell == null)
            {
                return;
            }
            const int colIndexDefaultKey = 3;
            int colIndex = dataGridViewPrivateKeys.CurrentCell.ColumnIndex;
            if (colIndex == colIndexDefaultKey)
            {
                int rowIndex = dataGridViewPrivateKeys.CurrentRow.Index;
                string def = dataGridViewPrivateKeys.Rows[rowIndex].Cells[colIndexDefaultKey].Value.ToString();
                // Column 2 holds the 16-character ID text, and that text is what gets stored as
                // the default.
                string keyID = dataGridViewPrivateKeys.Rows[rowIndex].Cells[2].Value.ToString();
                if (def == "False")
                {
                    for (int index = 0; index < dataGridViewPrivateKeys.RowCount; index++)
                    {
                        if (dataGridViewPrivateKeys.Rows[index].Cells[colIndexDefaultKey].Value.ToString() == "True")
                        {
                            dataGridViewPrivateKeys.Rows[index].Cells[colIndexDefaultKey].Value = "False";
                        }
                    }
                }
                // The ID is written whether the box was checked or unchecked, so unchecking the
                // default still leaves it stored as default.
                m_Registry.Write<string>("", keyID);
            }
        }

        /// <summary>
        /// Both context menus share this handler. The selected tab picks the grid: index 0 is the
        /// public grid, anything else the private grid.
        /// </summary>
        private void showKeyFingerprintToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow row;
            if (tabControl1.SelectedIndex == 0)
            {
                row = dataGridViewPublicKeys.CurrentRow;
            }
            else
            {
                row = dataGridViewPrivateKeys.CurrentRow;
            }
            var kd = (KeyData)row.Tag;
            // The primary fingerprint comes first, followed by one "Sub key:" line per subkey.
            var fingerprint = PGPKeyManagement.ConvertKeyID(kd.publicKey.KeyFP());

            for (int i = 0; i < kd.publicKey.SubkeyCount; i++)
            {
                fingerprint += Environment.NewLine +
                    "Sub key:" + PGPKeyManagement.ConvertKeyID(kd.publicKey.get_Subkeys(i).KeyFP());
            }

            new KeyFingerprint(fingerprint) { StartPosition = FormStartPosition.CenterParent }.ShowDialog();
        }

        /// <summary>
        /// Shows the primary key's details followed by one entry per subkey, numbered from 1, with
        /// the key's name as the caption.
        /// </summary>
        private void buttonDetails_Click(object sender, EventArgs e)
        {
            DataGridViewRow row;
            if (tabControl1.SelectedIndex == 0)
            {
                row = dataGridViewPublicKeys.CurrentRow;
            }
            else
            {
                row = dataGridViewPrivateKeys.CurrentRow;
            }
            var kd = (KeyData)row.Tag;
            var keyDetails = KeyDetails(kd.publicKey);
            for (int i = 0; i < kd.publicKey.SubkeyCount; i++)
            {
                keyDetails += string.Format("{0}Sub key {1}: {2}", Environment.NewLine, i + 1, KeyDetails(kd.publicKey.get_Subkeys(i)));
            }
            MessageBox.Show(this, keyDetails, kd.name);
        }

        /// <summary>
        /// Builds the fingerprint, algorithm name, key size, hash name and creation timestamp for
        /// one key or subkey.
        /// </summary>
        private string KeyDetails(TElPGPCustomPublicKey key)
        {
            return string.Format("fingerprint {0}\r\n  {1} {2} bits {3}, created {4}",
                PGPKeyManagement.ConvertKeyID(key.KeyFP()),
                KeyAlgo(key.PublicKeyAlgorithm),
                key.BitsInKey,
                HashAlgo(key.KeyHashAlgorithm),
                key.Timestamp);
        }

        /// <summary>
        /// Maps the numeric hash IDs to names. -1 gives an empty string, and any unlisted number is
        /// returned as its decimal text, so 4 gives "4".
        /// </summary>
        private string HashAlgo(int p)
        {
            switch (p)
            {
                case -1:
                    return "";
                case 1:
                    return "MD5";
                case 2:
                    return "SHA1";
                case 3:
                    return "RIPEMD160";
                case 8:
                    return "SHA256";
                case 9:
                    return "SHA384";
                case 10:
                    return "SHA512";
                case 11:
                    return "SHA224";
                default:
                    return p.ToString();
            }
        }

        /// <summary>
        /// Maps the numeric public-key algorithm IDs to names. Unlisted numbers come back as
        /// decimal text, so 18 gives "18".
        /// </summary>
        private string KeyAlgo(int p)
        {
            switch (p)
            {
                case 1:
                    return "RSA";
                case 2:
                    return "RSA_ENCRYPT";
                case 3:
                    return "RSA_SIGN";
                case 16:
                    return "ELGAMAL_ENCRYPT";
                case 17:
                    return "DSA";
                case 20:
                    return "ELGAMAL";
                default:
                    return p.ToString();
            }
        }

    }
}

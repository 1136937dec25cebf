/*
 * Dialog that collects where an exported PGP key goes: a folder, a bare file name and a
 * binary-or-armored choice, which the caller reads back through the three properties after
 * ShowDialog. The folder starts at the user's Personal folder and can be picked with a folder
 * browser. The Export button closes the dialog with OK only once the name and folder pass
 * validation; otherwise an error box is shown and the dialog stays open.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace RoboLibrary
{
    /// <summary>
    /// Asks where a PGP key is exported to: the folder, the file name without its extension, and
    /// whether the file is binary instead of ASCII-armored.
    /// </summary>
    public partial class ExportPGPKey : Form
    {
        private readonly string strProgramTitle;

        public ExportPGPKey(IConfigManager registry, string ProgramTitle)
        {
            InitializeComponent();
            // Used only as the caption of the validation error boxes.
            strProgramTitle = ProgramTitle;
            textBoxFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public string ExportFilenamePrefix
        {
            // Trimmed on read, so "  key " comes back as "key" and an all-blank entry counts as
            // empty.
            get { return textBoxFileName.Text.Trim(); }
            set { textBoxFileName.Text = value; }
        }

        public string ExportFolder
        {
            get { return textBoxFolder.Text.Trim(); }
            set { textBoxFolder.Text = value; }
        }

        public bool DoNotArmor
        {
            get { return checkBoxBinary.Checked; }
            set { checkBoxBinary.Checked = value; }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = "Export the key to this folder";
                dialog.SelectedPath = ExportFolder;
                // The folder changes only when the browser is confirmed; cancelling keeps the
                // typed path.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    ExportFolder = dialog.SelectedPath;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Rejects an empty name or one holding any path or wildcard character, so "keys\my"
            // fails while "my key" passes.
            if (ExportFilenamePrefix.Length == 0 || ExportFilenamePrefix.IndexOfAny("<>:\"\\/|?*".ToCharArray()) >= 0)
            {
                MessageBoxEx.Show(this, "Enter a file name without a folder or any of <>:\"\\/|?*", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (ExportFolder.Length == 0 || !Directory.Exists(ExportFolder))
            {
                MessageBoxEx.Show(this, "The export folder does not exist.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

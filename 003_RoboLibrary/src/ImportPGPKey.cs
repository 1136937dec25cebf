using System;
using System.IO;
using System.Windows.Forms;

namespace RoboLibrary
{
	public partial class ImportPGPKey : Form
	{
		private System.ComponentModel.IContainer components;
		private IConfigManager m_Registry;
		private string strProgramTitle;

        public ImportPGPKey(IConfigManager registry, string ProgramTitle)
		{
			InitializeComponent();

			// save the registry so we can do lookups
			m_Registry = registry;

			// save this for error message
			strProgramTitle = ProgramTitle;
		}
        /// <summary>
        /// Returns the text exactly as typed, without trimming; read it after ShowDialog has
        /// returned OK.
        /// </summary>
        public string ImportFileName
        {
            get
            {
                return ImportFileName_textBox.Text;
            }
        }
		private void Cancel_button_Click(object sender, System.EventArgs e)
		{
			this.Close();	
		}

		private void SSHKeyFile_button_Click(object sender, System.EventArgs e)
		{
			// start in the key store when no file name has been entered yet
			if (this.ImportFileName_textBox.Text.Trim().Length == 0)
			{
                openFileDialog1.InitialDirectory = m_Registry.GetStoreFilePath("PGP Keys", "");
			}
			else
			{
				this.openFileDialog1.InitialDirectory = this.ImportFileName_textBox.Text;
			}

			// show a file open dialog
			DialogResult result = this.openFileDialog1.ShowDialog(this);
			// Any result other than Cancel replaces whatever was typed with the chosen file name.
			if (result != DialogResult.Cancel)
			{
				// user hasn't canceled, show the file name
				this.ImportFileName_textBox.Text = this.openFileDialog1.FileName;
			}
		}

		/// <summary>
		/// The OK button has no DialogResult of its own, so the form stays open after a failed
		/// check. OK is returned only once the typed file exists at the time of the click.
		/// </summary>
		private void OK_button_Click(object sender, System.EventArgs e)
		{
			// user thinks she is done, validate
			if (this.ImportFileName_textBox.Text == "")
			{
                MessageBoxEx.Show(this, "You must enter a file name.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				this.ImportFileName_textBox.Text = m_Registry.DescendPath("FTP", true).Read<string>("WorkingDir", m_Registry.InstallDir);
			}
			else
			{
				if (!File.Exists(this.ImportFileName_textBox.Text))
				{
                    MessageBoxEx.Show(this, "Key file does not exist or cannot be opened.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					// it is valid
					this.DialogResult = DialogResult.OK;
					this.Close();	// close this form
				}
			}
		}
	}
}

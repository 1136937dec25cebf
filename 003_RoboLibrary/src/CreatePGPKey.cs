/*
 * Shows a modal dialog that collects the user name, optional comment and e-mail, key algorithm,
 * key size, expiry and passphrase. It then generates a new PGP secret key with one subkey and adds
 * it to the program's public and secret keyring files. The Load handler creates the empty key and
 * keyring objects. The OK handler validates the input and hands DoSomeWork to a progress dialog.
 * DoSomeWork reads the controls, generates and signs the key, then loads, extends and saves the
 * keyring, reporting failure only through the ErrorMessage field. Afterwards the OK handler checks
 * that field and can store the passphrase under every key ID.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

using SBPGPKeys;
using Common.Logging;

namespace RoboLibrary
{
	/// <summary>
	/// Summary description for CreatePGPKey.
	/// </summary>
	public class CreatePGPKey : System.Windows.Forms.Form
	{
        /// <summary>
        /// Used only by the OK handler, to record an exception thrown while the progress dialog is
        /// created or shown.
        /// </summary>
        private static ILog logger = LogManager.GetLogger(typeof(CreatePGPKey));
        /// <summary>
        /// The only channel from DoSomeWork back to the OK handler. OK empties it before the work
        /// starts, DoSomeWork sets it and returns at its first failure, and OK treats any non-empty
        /// value as failure.
        /// </summary>
        private string ErrorMessage;
        /// <summary>
        /// Created in the Load handler and filled by Generate in DoSomeWork. The OK handler then
        /// reads its key ID and its subkey IDs to save the passphrase.
        /// </summary>
        private TElPGPSecretKey SecKey;
        /// <summary>
        /// Created empty in the Load handler. DoSomeWork loads it from the two files, adds SecKey
        /// to it and saves it back to the same files.
        /// </summary>
        private TElPGPKeyring KeyRing;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox KeyUserName_textBox;
        private System.Windows.Forms.TextBox KeyComment_textBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox KeyEMailAddress_textBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton Bits2048_radioButton;
        private System.Windows.Forms.RadioButton Bits1024_radioButton;
        private System.Windows.Forms.RadioButton Bits4096_radioButton;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton Date_radioButton;
        private System.Windows.Forms.RadioButton Never_radioButton;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox KeyValidation_textBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox KeyPassphrase_textBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox ShowTyping_checkBox;
		private System.Windows.Forms.CheckBox SavePassphrase_checkBox;
        private System.Windows.Forms.Button OK_button;
        private System.Windows.Forms.Button Cancel_button;
		/// <summary>
		/// Required designer variable.
		/// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Both keyring paths are resolved in the constructor from the "PGP Keys" store folder and
        /// are used both to load and to save.
        /// </summary>
        private string PublicKeyFile;
        private string SecretKeyFile;
        private System.Windows.Forms.DateTimePicker KeyExpires_dateTimePicker;
        public System.Windows.Forms.HelpProvider RoboHelp;
        private string strProgramTitle;
        private Panel panel3;
        private RadioButton radioButtonRSA;
        private RadioButton radioButtonDSA;
        private Label label8;
        private CheckBox checkBoxCompat;
        private IConfigManager m_Registry;

        /// <summary>
        /// InitializeComponent must run first, because the lines after it set properties on
        /// RoboHelp, the text boxes and the date picker that it creates.
        /// </summary>
        public CreatePGPKey(IConfigManager registry, string ProgramTitle)
		{

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            m_Registry = registry;

            strProgramTitle = ProgramTitle;
            RoboHelp.HelpNamespace = m_Registry.InstallDir + "Robo-FTP.chm";
            PublicKeyFile = m_Registry.GetStoreFilePath("PGP Keys", "Robo-FTP.pkr");
            SecretKeyFile = m_Registry.GetStoreFilePath("PGP Keys", "Robo-FTP.skr");

            // Both passphrase boxes are still empty straight after InitializeComponent, so this
            // test always passes here. The two TextChanged handlers repeat the same test.
            if ((KeyPassphrase_textBox.Text == "") && (KeyValidation_textBox.Text == ""))
            {
                ShowTyping_checkBox.Enabled = true;
            }
            // Sets a default date one year ahead. The picker starts disabled and is only used once
            // Date_radioButton is selected.
            KeyExpires_dateTimePicker.Value = DateTime.Now.AddYears(1);
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components holds designer-created items, and it is released only on an explicit
			// dispose, not on finalization.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreatePGPKey));
            this.label1 = new System.Windows.Forms.Label();
            this.KeyUserName_textBox = new System.Windows.Forms.TextBox();
            this.KeyComment_textBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.KeyEMailAddress_textBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.Bits2048_radioButton = new System.Windows.Forms.RadioButton();
            this.Bits1024_radioButton = new System.Windows.Forms.RadioButton();
            this.Bits4096_radioButton = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.KeyExpires_dateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.Date_radioButton = new System.Windows.Forms.RadioButton();
            this.Never_radioButton = new System.Windows.Forms.RadioButton();
            this.label5 = new System.Windows.Forms.Label();
            this.KeyValidation_textBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.KeyPassphrase_textBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.ShowTyping_checkBox = new System.Windows.Forms.CheckBox();
            this.SavePassphrase_checkBox = new System.Windows.Forms.CheckBox();
            this.OK_button = new System.Windows.Forms.Button();
            this.Cancel_button = new System.Windows.Forms.Button();
            this.RoboHelp = new System.Windows.Forms.HelpProvider();
            this.panel3 = new System.Windows.Forms.Panel();
            this.radioButtonRSA = new System.Windows.Forms.RadioButton();
            this.radioButtonDSA = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.checkBoxCompat = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Key User Name:";
            // 
            // KeyUserName_textBox
            // 
            this.RoboHelp.SetHelpKeyword(this.KeyUserName_textBox, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.KeyUserName_textBox, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.KeyUserName_textBox, resources.GetString("KeyUserName_textBox.HelpString"));
            this.KeyUserName_textBox.Location = new System.Drawing.Point(12, 26);
            this.KeyUserName_textBox.Name = "KeyUserName_textBox";
            this.RoboHelp.SetShowHelp(this.KeyUserName_textBox, true);
            this.KeyUserName_textBox.Size = new System.Drawing.Size(236, 20);
            this.KeyUserName_textBox.TabIndex = 2;
            // 
            // KeyComment_textBox
            // 
            this.RoboHelp.SetHelpKeyword(this.KeyComment_textBox, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.KeyComment_textBox, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.KeyComment_textBox, resources.GetString("KeyComment_textBox.HelpString"));
            this.KeyComment_textBox.Location = new System.Drawing.Point(12, 65);
            this.KeyComment_textBox.Name = "KeyComment_textBox";
            this.RoboHelp.SetShowHelp(this.KeyComment_textBox, true);
            this.KeyComment_textBox.Size = new System.Drawing.Size(236, 20);
            this.KeyComment_textBox.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(9, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(75, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Key Comment:";
            // 
            // KeyEMailAddress_textBox
            // 
            this.RoboHelp.SetHelpKeyword(this.KeyEMailAddress_textBox, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.KeyEMailAddress_textBox, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.KeyEMailAddress_textBox, resources.GetString("KeyEMailAddress_textBox.HelpString"));
            this.KeyEMailAddress_textBox.Location = new System.Drawing.Point(12, 104);
            this.KeyEMailAddress_textBox.Name = "KeyEMailAddress_textBox";
            this.RoboHelp.SetShowHelp(this.KeyEMailAddress_textBox, true);
            this.KeyEMailAddress_textBox.Size = new System.Drawing.Size(236, 20);
            this.KeyEMailAddress_textBox.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 88);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Key E-Mail Address:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.RoboHelp.SetHelpKeyword(this.label4, "");
            this.label4.Location = new System.Drawing.Point(1, 2);
            this.label4.Name = "label4";
            this.RoboHelp.SetShowHelp(this.label4, true);
            this.label4.Size = new System.Drawing.Size(77, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Key Size (Bits):";
            // 
            // Bits2048_radioButton
            // 
            this.Bits2048_radioButton.AutoSize = true;
            this.Bits2048_radioButton.Checked = true;
            this.Bits2048_radioButton.Location = new System.Drawing.Point(132, 1);
            this.Bits2048_radioButton.Name = "Bits2048_radioButton";
            this.Bits2048_radioButton.Size = new System.Drawing.Size(49, 17);
            this.Bits2048_radioButton.TabIndex = 8;
            this.Bits2048_radioButton.TabStop = true;
            this.Bits2048_radioButton.Text = "2048";
            this.Bits2048_radioButton.UseVisualStyleBackColor = true;
            // 
            // Bits1024_radioButton
            // 
            this.Bits1024_radioButton.AutoSize = true;
            this.Bits1024_radioButton.Location = new System.Drawing.Point(184, 1);
            this.Bits1024_radioButton.Name = "Bits1024_radioButton";
            this.Bits1024_radioButton.Size = new System.Drawing.Size(49, 17);
            this.Bits1024_radioButton.TabIndex = 9;
            this.Bits1024_radioButton.Text = "1024";
            this.Bits1024_radioButton.UseVisualStyleBackColor = true;
            // 
            // Bits4096_radioButton
            // 
            this.Bits4096_radioButton.AutoSize = true;
            this.Bits4096_radioButton.Location = new System.Drawing.Point(81, 1);
            this.Bits4096_radioButton.Name = "Bits4096_radioButton";
            this.Bits4096_radioButton.Size = new System.Drawing.Size(49, 17);
            this.Bits4096_radioButton.TabIndex = 10;
            this.Bits4096_radioButton.Text = "4096";
            this.Bits4096_radioButton.UseVisualStyleBackColor = true;
            this.Bits4096_radioButton.CheckedChanged += new System.EventHandler(this.Bits4096_radioButton_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Bits4096_radioButton);
            this.panel1.Controls.Add(this.Bits1024_radioButton);
            this.panel1.Controls.Add(this.Bits2048_radioButton);
            this.panel1.Controls.Add(this.label4);
            this.RoboHelp.SetHelpKeyword(this.panel1, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.panel1, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.panel1, resources.GetString("panel1.HelpString"));
            this.panel1.Location = new System.Drawing.Point(12, 148);
            this.panel1.Name = "panel1";
            this.RoboHelp.SetShowHelp(this.panel1, true);
            this.panel1.Size = new System.Drawing.Size(236, 21);
            this.panel1.TabIndex = 11;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.KeyExpires_dateTimePicker);
            this.panel2.Controls.Add(this.Date_radioButton);
            this.panel2.Controls.Add(this.Never_radioButton);
            this.panel2.Controls.Add(this.label5);
            this.RoboHelp.SetHelpKeyword(this.panel2, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.panel2, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.panel2, resources.GetString("panel2.HelpString"));
            this.panel2.Location = new System.Drawing.Point(11, 171);
            this.panel2.Name = "panel2";
            this.RoboHelp.SetShowHelp(this.panel2, true);
            this.panel2.Size = new System.Drawing.Size(237, 29);
            this.panel2.TabIndex = 12;
            // 
            // KeyExpires_dateTimePicker
            // 
            this.KeyExpires_dateTimePicker.CustomFormat = "M/d/yyyy";
            this.KeyExpires_dateTimePicker.Enabled = false;
            this.KeyExpires_dateTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.KeyExpires_dateTimePicker.Location = new System.Drawing.Point(148, 6);
            this.KeyExpires_dateTimePicker.Name = "KeyExpires_dateTimePicker";
            this.KeyExpires_dateTimePicker.Size = new System.Drawing.Size(85, 20);
            this.KeyExpires_dateTimePicker.TabIndex = 12;
            // 
            // Date_radioButton
            // 
            this.Date_radioButton.AutoSize = true;
            this.Date_radioButton.Location = new System.Drawing.Point(128, 9);
            this.Date_radioButton.Name = "Date_radioButton";
            this.Date_radioButton.Size = new System.Drawing.Size(14, 13);
            this.Date_radioButton.TabIndex = 12;
            this.Date_radioButton.UseVisualStyleBackColor = true;
            this.Date_radioButton.CheckedChanged += new System.EventHandler(this.Date_radioButton_CheckedChanged);
            // 
            // Never_radioButton
            // 
            this.Never_radioButton.AutoSize = true;
            this.Never_radioButton.Checked = true;
            this.Never_radioButton.Location = new System.Drawing.Point(71, 6);
            this.Never_radioButton.Name = "Never_radioButton";
            this.Never_radioButton.Size = new System.Drawing.Size(54, 17);
            this.Never_radioButton.TabIndex = 11;
            this.Never_radioButton.TabStop = true;
            this.Never_radioButton.Text = "Never";
            this.Never_radioButton.UseVisualStyleBackColor = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(1, 8);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Key Expires:";
            // 
            // KeyValidation_textBox
            // 
            this.RoboHelp.SetHelpKeyword(this.KeyValidation_textBox, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.KeyValidation_textBox, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.KeyValidation_textBox, "Create Key: Key Passphrase Verification - This control permits you to verify the pa" +
                    "ssphrase just entered in the previous control. They must be typed identically.")
            ;
            this.KeyValidation_textBox.Location = new System.Drawing.Point(12, 268);
            this.KeyValidation_textBox.Name = "KeyValidation_textBox";
            this.KeyValidation_textBox.PasswordChar = '*';
            this.RoboHelp.SetShowHelp(this.KeyValidation_textBox, true);
            this.KeyValidation_textBox.Size = new System.Drawing.Size(236, 20);
            this.KeyValidation_textBox.TabIndex = 16;
            this.KeyValidation_textBox.TextChanged += new System.EventHandler(this.KeyValidation_textBox_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(9, 252);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(141, 13);
            this.label6.TabIndex = 15;
            this.label6.Text = "Key Passphrase Verification:";
            // 
            // KeyPassphrase_textBox
            // 
            this.RoboHelp.SetHelpKeyword(this.KeyPassphrase_textBox, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.KeyPassphrase_textBox, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.KeyPassphrase_textBox, resources.GetString("KeyPassphrase_textBox.HelpString"));
            this.KeyPassphrase_textBox.Location = new System.Drawing.Point(12, 229);
            this.KeyPassphrase_textBox.Name = "KeyPassphrase_textBox";
            this.KeyPassphrase_textBox.PasswordChar = '*';
            this.RoboHelp.SetShowHelp(this.KeyPassphrase_textBox, true);
            this.KeyPassphrase_textBox.Size = new System.Drawing.Size(236, 20);
            this.KeyPassphrase_textBox.TabIndex = 14;
            this.KeyPassphrase_textBox.TextChanged += new System.EventHandler(this.KeyPassphrase_textBox_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 213);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(86, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Key Passphrase:";
            // 
            // ShowTyping_checkBox
            // 
            this.ShowTyping_checkBox.AutoSize = true;
            this.RoboHelp.SetHelpKeyword(this.ShowTyping_checkBox, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.ShowTyping_checkBox, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.ShowTyping_checkBox, "Create Key: Show Typing - This control permits you to specify if you wish to see " +
                    "the passphrase, and the verification of the passphrase, in clear text as you type" +
                    " them in. ");
            this.ShowTyping_checkBox.Location = new System.Drawing.Point(160, 206);
            this.ShowTyping_checkBox.Name = "ShowTyping_checkBox";
            this.RoboHelp.SetShowHelp(this.ShowTyping_checkBox, true);
            this.ShowTyping_checkBox.Size = new System.Drawing.Size(88, 17);
            this.ShowTyping_checkBox.TabIndex = 13;
            this.ShowTyping_checkBox.Text = "Show Typing";
            this.ShowTyping_checkBox.UseVisualStyleBackColor = true;
            this.ShowTyping_checkBox.CheckedChanged += new System.EventHandler(this.ShowTyping_checkBox_CheckedChanged);
            // 
            // SavePassphrase_checkBox
            // 
            this.SavePassphrase_checkBox.AutoSize = true;
            this.SavePassphrase_checkBox.Checked = true;
            this.SavePassphrase_checkBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.RoboHelp.SetHelpKeyword(this.SavePassphrase_checkBox, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.SavePassphrase_checkBox, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.SavePassphrase_checkBox, resources.GetString("SavePassphrase_checkBox.HelpString"));
            this.SavePassphrase_checkBox.Location = new System.Drawing.Point(12, 294);
            this.SavePassphrase_checkBox.Name = "SavePassphrase_checkBox";
            this.RoboHelp.SetShowHelp(this.SavePassphrase_checkBox, true);
            this.SavePassphrase_checkBox.Size = new System.Drawing.Size(109, 17);
            this.SavePassphrase_checkBox.TabIndex = 18;
            this.SavePassphrase_checkBox.Text = "Save Passphrase";
            this.SavePassphrase_checkBox.UseVisualStyleBackColor = true;
            // 
            // OK_button
            // 
            this.OK_button.Location = new System.Drawing.Point(12, 317);
            this.OK_button.Name = "OK_button";
            this.OK_button.Size = new System.Drawing.Size(100, 27);
            this.OK_button.TabIndex = 60;
            this.OK_button.Text = "OK";
            this.OK_button.Click += new System.EventHandler(this.OK_button_Click);
            // 
            // Cancel_button
            // 
            this.Cancel_button.Location = new System.Drawing.Point(148, 317);
            this.Cancel_button.Name = "Cancel_button";
            this.Cancel_button.Size = new System.Drawing.Size(100, 27);
            this.Cancel_button.TabIndex = 66;
            this.Cancel_button.Text = "Cancel";
            this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
            // 
            // RoboHelp
            // 
            this.RoboHelp.HelpNamespace = "";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.radioButtonRSA);
            this.panel3.Controls.Add(this.radioButtonDSA);
            this.panel3.Controls.Add(this.label8);
            this.RoboHelp.SetHelpKeyword(this.panel3, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.panel3, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.panel3, resources.GetString("panel3.HelpString"));
            this.panel3.Location = new System.Drawing.Point(13, 126);
            this.panel3.Name = "panel3";
            this.RoboHelp.SetShowHelp(this.panel3, true);
            this.panel3.Size = new System.Drawing.Size(233, 21);
            this.panel3.TabIndex = 67;
            // 
            // radioButtonRSA
            // 
            this.radioButtonRSA.AutoSize = true;
            this.radioButtonRSA.Checked = true;
            this.radioButtonRSA.Location = new System.Drawing.Point(80, 2);
            this.radioButtonRSA.Name = "radioButtonRSA";
            this.radioButtonRSA.Size = new System.Drawing.Size(47, 17);
            this.radioButtonRSA.TabIndex = 9;
            this.radioButtonRSA.TabStop = true;
            this.radioButtonRSA.Text = "RSA";
            this.radioButtonRSA.UseVisualStyleBackColor = true;
            // 
            // radioButtonDSA
            // 
            this.radioButtonDSA.AutoSize = true;
            this.radioButtonDSA.Location = new System.Drawing.Point(131, 2);
            this.radioButtonDSA.Name = "radioButtonDSA";
            this.radioButtonDSA.Size = new System.Drawing.Size(96, 17);
            this.radioButtonDSA.TabIndex = 8;
            this.radioButtonDSA.Text = "DSA(DH/DSS)";
            this.radioButtonDSA.UseVisualStyleBackColor = true;
            this.radioButtonDSA.CheckedChanged += new System.EventHandler(this.radioButtonDSA_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.RoboHelp.SetHelpKeyword(this.label8, "");
            this.label8.Location = new System.Drawing.Point(1, 2);
            this.label8.Name = "label8";
            this.RoboHelp.SetShowHelp(this.label8, true);
            this.label8.Size = new System.Drawing.Size(74, 13);
            this.label8.TabIndex = 7;
            this.label8.Text = "Key Algorithm:";
            // 
            // checkBoxCompat
            // 
            this.checkBoxCompat.AutoSize = true;
            this.RoboHelp.SetHelpKeyword(this.checkBoxCompat, "Cfg_Configure_PGP_Create_Key.htm");
            this.RoboHelp.SetHelpNavigator(this.checkBoxCompat, System.Windows.Forms.HelpNavigator.Topic);
            this.RoboHelp.SetHelpString(this.checkBoxCompat, "Create Key: Show Typing - This control permits you to specify if you wish to see " +
                    "the passphrase, and the verification of the passphrase, in clear text as you type" +
                    " them in. ");
            this.checkBoxCompat.Location = new System.Drawing.Point(115, 294);
            this.checkBoxCompat.Name = "checkBoxCompat";
            this.RoboHelp.SetShowHelp(this.checkBoxCompat, true);
            this.checkBoxCompat.Size = new System.Drawing.Size(146, 17);
            this.checkBoxCompat.TabIndex = 68;
            this.checkBoxCompat.Text = "Old PGP 2.6 Compatibility";
            this.checkBoxCompat.UseVisualStyleBackColor = true;
            // 
            // CreatePGPKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(263, 365);
            this.Controls.Add(this.checkBoxCompat);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.OK_button);
            this.Controls.Add(this.Cancel_button);
            this.Controls.Add(this.SavePassphrase_checkBox);
            this.Controls.Add(this.ShowTyping_checkBox);
            this.Controls.Add(this.KeyValidation_textBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.KeyPassphrase_textBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.KeyEMailAddress_textBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.KeyComment_textBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.KeyUserName_textBox);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CreatePGPKey";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Create Key";
            this.Load += new System.EventHandler(this.CreatePGPKey_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void Cancel_button_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clearing PasswordChar to '\0' shows both boxes in plain text, and '*' masks them again.
        /// The two boxes are always switched together, so they always look the same.
        /// </summary>
        private void ShowTyping_checkBox_CheckedChanged(object sender, System.EventArgs e)
        {
            if (ShowTyping_checkBox.Checked)
            {
                KeyPassphrase_textBox.PasswordChar = '\0';
                KeyValidation_textBox.PasswordChar = '\0';
            }
            else
            {
                KeyPassphrase_textBox.PasswordChar = '*';
                KeyValidation_textBox.PasswordChar = '*';
            }
        }

        private void KeyPassphrase_textBox_TextChanged(object sender, System.EventArgs e)
        {
            if ((KeyPassphrase_textBox.Text == "") && (KeyValidation_textBox.Text == ""))
            {
                ShowTyping_checkBox.Enabled = true;
            }
        }

        private void KeyValidation_textBox_TextChanged(object sender, System.EventArgs e)
        {
            if ((KeyPassphrase_textBox.Text == "") && (KeyValidation_textBox.Text == ""))
            {
                ShowTyping_checkBox.Enabled = true;
            }
        }

        /// <summary>
        /// Checks run in this order and stop at the first failure: user name of at least 5
        /// characters, passphrase of at least 8, then the verification matching. For example,
        /// "alice" with the passphrase "secret1" fails on the passphrase length, before any
        /// mismatch is reported.
        /// </summary>
        private void OK_button_Click(object sender, System.EventArgs e)
        {
            string hash;
            byte[] hashBytes;
            int i;

            if (KeyUserName_textBox.Text.Length < 5)
            {
                MessageBoxEx.Show(this, "A Key User Name of at least five characters is required to create a key. ", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (KeyPassphrase_textBox.Text.Length < 8)
            {
                MessageBoxEx.Show(this, "A Key Passphrase of at least eight characters is required to create a key. ", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (KeyPassphrase_textBox.Text != KeyValidation_textBox.Text)
            {
                MessageBoxEx.Show(this, "Key passphrase and verification don't match. ", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // Resetting the field here keeps a message left by an earlier failed attempt in this
            // same dialog from being reported again.
            ErrorMessage = "";
            try
            {
                Application.EnableVisualStyles();
                // DoSomeWork is passed as a WaitCallback for the progress form to run. The code
                // below relies on that work having finished when ShowDialog returns, because it
                // reads ErrorMessage and SecKey.
                ProgressBarForm progress = new ProgressBarForm("Creating New PGP Key...", new WaitCallback(DoSomeWork));
                progress.ShowDialog(this);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                logger.Error("Failed Creating New PGP Key...", Ex);
            }

            // report status to user
            if (ErrorMessage != "")
            {
                MessageBoxEx.Show(this, ErrorMessage, strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Each key ID is turned into hex without dashes, so bytes {0x1A, 0x2B} become "1A-2B"
            // and then "1A2B", stored as "PGPKeys\1A2B". The same passphrase is written for the
            // primary key and for every subkey, so a lookup by any of those IDs finds it.
            if (SavePassphrase_checkBox.Checked)
            {
                hashBytes = SecKey.KeyID();
                hash = BitConverter.ToString(hashBytes);
                hash = hash.Replace("-", "");
                m_Registry.WritePassword("", "PGPKeys\\" + hash, KeyPassphrase_textBox.Text);
                for (i = 0; i < SecKey.SubkeyCount; i++)
                {
                    hashBytes = SecKey.get_Subkeys(i).KeyID();
                    hash = BitConverter.ToString(hashBytes);
                    hash = hash.Replace("-", "");
                    m_Registry.WritePassword("", "PGPKeys\\" + hash, KeyPassphrase_textBox.Text);
                }
            }
            
            MessageBoxEx.Show(this, "New PGP keypair successfully created.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            Close();

        }

        /// <summary>
        /// Selecting Never also fires this handler, with Date unchecked, which disables the picker
        /// again.
        /// </summary>
        private void Date_radioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Date_radioButton.Checked)
            {
                this.KeyExpires_dateTimePicker.Enabled = true;
            }
            else
            {
                this.KeyExpires_dateTimePicker.Enabled = false;
            }
        }

        /// <summary>
        /// The steps run in order, and each try block returns on failure, so the keyring files are
        /// only touched after generation and signing have both succeeded. The status argument is
        /// not read.
        /// </summary>
        private void DoSomeWork(object status)
        {
            int HashID;
            int BitStrength;
            int KeyBitStrength;
            int ExpirationDays;
            int SecondaryAlgo;
            string UserID;

            try
            {
                UserID = KeyUserName_textBox.Text;
                if (KeyComment_textBox.Text != "")
                    UserID = UserID + " (" + KeyComment_textBox.Text + ")";
                if (KeyEMailAddress_textBox.Text != "")
                    UserID = UserID + " <" + KeyEMailAddress_textBox.Text + ">";

                if (radioButtonDSA.Checked)
                    HashID = 17;    // 17 == DSA; 1 == RSA
                else
                    HashID = 1; // 17 == DSA; 1 == RSA

                // With DSA at 4096, KeyBitStrength is capped at 2048 while BitStrength stays 4096,
                // matching the limit described in DSABitWarning. In the non-compatible Generate
                // call, KeyBitStrength is passed before the algorithm and BitStrength after it.
                // The compatible call passes only BitStrength.
                if (Bits2048_radioButton.Checked)
                {
                    BitStrength = 2048;
                    KeyBitStrength = 2048;
                }
                else
                    if (Bits4096_radioButton.Checked)
                    {
                        BitStrength = 4096;
                        if (radioButtonDSA.Checked)
                        {
                            KeyBitStrength = 2048;
                        }
                        else
                        {
                            KeyBitStrength = 4096;

                        }
                    }
                    else
                    {
                        BitStrength = 1024;
                        KeyBitStrength = 1024;
                    }

                // ExpirationDays of 0 stands for no expiry. The signature code below adds an
                // expiration subpacket only when the value is above 0.
                if (Never_radioButton.Checked)
                {
                    // Never = 0;
                    ExpirationDays = 0;
                }
                else
                {
                    // calculate SpanBetweenDates
                    DateTime start = DateTime.Now;
                    // Trace: now is 10 Jan 14:00 and the picker shows 15 Jan, so end is 15 Jan
                    // 00:00. The span is 4 days 10 hours, Days gives 4, and adding 1 makes 5.
                    // Picking today gives a span of -14 hours, Days is 0, and the result is 1.
                    DateTime end = KeyExpires_dateTimePicker.Value.Date;
                    TimeSpan KeySpan = end.Subtract(start);
                    ExpirationDays = KeySpan.Days + 1;
                }

                try
                {
                    // The compatibility path makes the built-in extended crypto provider the
                    // default and uses the older Generate overload. It skips all of the signature
                    // rebuilding below.
                    if (checkBoxCompat.Checked)
                    {
                        SBCryptoProvBuiltInEx.TElBuiltInExtendedCryptoProvider.SetAsDefault();
                        SecKey.Generate(KeyPassphrase_textBox.Text, BitStrength, HashID, UserID, false, ExpirationDays);
                    }
                    else
                    {
                        // SecondaryAlgo records which path ran, 1 on the RSA path and 16 on the
                        // DSA path. It is tested again below to choose how the subkey binding is
                        // signed.
                        if (HashID == 1)
                        {
                            SecondaryAlgo = 1;
                            HashID = 1; // 17 == DSA; 1 == RSA
                            SecKey.Generate(KeyPassphrase_textBox.Text, KeyBitStrength, HashID, BitStrength, SecondaryAlgo, UserID, ExpirationDays);
                        }
                        else
                        {
                            SecondaryAlgo = 16;
                            HashID = 17; // 17 == DSA; 1 == RSA
                            SecKey.Generate(KeyPassphrase_textBox.Text, KeyBitStrength, HashID, BitStrength, SecondaryAlgo, UserID, ExpirationDays);
                        }

                        // Replaces the user ID self-signature with one carrying key flags (certify
                        // and sign) and the features subpacket with modification detection.
                        // RemoveSignature(0) assumes that the generated user ID's own signature
                        // sits at index 0.
                        var PubKey = SecKey.PublicKey.get_UserIDs(0);
                        TElPGPSignature sig;
                        sig = new TElPGPSignature();
                        sig.AddExtension(SBPGPUtils.TSBPGPSignatureExtension.seKeyFlags, true, false);
                        sig.AddExtension(SBPGPUtils.TSBPGPSignatureExtension.seFeatures, true, false);
                        if (ExpirationDays > 0)
                        {
                            sig.AddExtension(SBPGPUtils.TSBPGPSignatureExtension.seKeyExpirationTime, true, false);
                            var extension = sig.GetExtensionByType(SBPGPUtils.TSBPGPSignatureExtension.seKeyExpirationTime, 0) as SBPGPEntities.TElPGPKeyExpirationTimeSignatureSubpacket;
                            // Expiry is stored in seconds, so 365 days becomes 31,536,000. The
                            // product is an int, which holds for up to 24,855 days.
                            extension.Expires = ExpirationDays * 24 * 60 * 60;
                        }

                        var ftr = sig.GetExtensionByType(SBPGPUtils.TSBPGPSignatureExtension.seFeatures, 0) as SBPGPEntities.TElPGPFeaturesSignatureSubpacket;
                        ftr.ModificationDetection = true;
                        var kfl = sig.GetExtensionByType(SBPGPUtils.TSBPGPSignatureExtension.seKeyFlags, 0) as SBPGPEntities.TElPGPKeyFlagsSignatureSubpacket;
                        kfl.CertifyOtherKeys = true;
                        kfl.SignData = true;

                        SecKey.Sign(SecKey.PublicKey, PubKey, sig, 0);
                        PubKey.RemoveSignature(0);
                        PubKey.AddSignature(sig);

                        // On the RSA path, the subkey first signs the primary public key into
                        // rvsig. The primary key then signs the subkey binding nsig, and rvsig is
                        // passed to that call. nsig, flagged for encrypting data and storage, then
                        // replaces the subkey's signature at index 0.
                        if (SecondaryAlgo == 1)
                        {
                            var ssk = SecKey.get_Subkeys(0);
                            TElPGPSignature rvsig, nsig;
                            rvsig = new TElPGPSignature();
                            nsig = new TElPGPSignature();
                            if (ExpirationDays > 0)
                            {
                                nsig.AddExtension(SBPGPUtils.TSBPGPSignatureExtension.seKeyExpirationTime, true, false);
                                var extension = nsig.GetExtensionByType(SBPGPUtils.TSBPGPSignatureExtension.seKeyExpirationTime, 0) as SBPGPEntities.TElPGPKeyExpirationTimeSignatureSubpacket;
                                extension.Expires = ExpirationDays * 24 * 60 * 60;
                            }
                            nsig.AddExtension(SBPGPUtils.TSBPGPSignatureExtension.seKeyFlags, true, false);
                            kfl = nsig.GetExtensionByType(SBPGPUtils.TSBPGPSignatureExtension.seKeyFlags, 0) as SBPGPEntities.TElPGPKeyFlagsSignatureSubpacket;
                            kfl.EncryptData = true;
                            kfl.EncryptStorage = true;

                            ssk.Sign(SecKey.PublicKey, rvsig, null);
                            SecKey.Sign(ssk.PublicKey, nsig, rvsig);
                            ssk.PublicKey.RemoveSignature(0);
                            ssk.PublicKey.AddSignature(nsig);
                        }
                        else
                        {
                            // On the DSA path, only the primary key signs the new encryption
                            // binding for subkey 0, and no signature from the subkey itself is
                            // made.
                            var spk = SecKey.get_Subkeys(0).PublicKey;
                            TElPGPSignature nsig;
                            nsig = new TElPGPSignature();
                            if (ExpirationDays > 0)
                            {
                                nsig.AddExtension(SBPGPUtils.TSBPGPSignatureExtension.seKeyExpirationTime, true, false);
                                var extension = nsig.GetExtensionByType(SBPGPUtils.TSBPGPSignatureExtension.seKeyExpirationTime, 0) as SBPGPEntities.TElPGPKeyExpirationTimeSignatureSubpacket;
                                extension.Expires = ExpirationDays * 24 * 60 * 60;
                            }
                            nsig.AddExtension(SBPGPUtils.TSBPGPSignatureExtension.seKeyFlags, true, false);
                            kfl = nsig.GetExtensionByType(SBPGPUtils.TSBPGPSignatureExtension.seKeyFlags, 0) as SBPGPEntities.TElPGPKeyFlagsSignatureSubpacket;
                            kfl.EncryptData = true;
                            kfl.EncryptStorage = true;


                            SecKey.Sign(spk, nsig, null);
                            spk.RemoveSignature(0);
                            spk.AddSignature(nsig);

                        }
                    }
                }
                catch (System.Exception E)
                {
                    // Any exception during generation or signing ends up here, including one from
                    // a null extension returned by an "as" cast. The method returns before the
                    // keyring files are read or written.
                    ErrorMessage = "Cannot generate key.\r\n" + E.Message;
                    return;
                }

                try
                {
                    // A missing keyring file is not an error, so the first key created starts an
                    // empty keyring. Any other load failure stops the work before anything is
                    // saved.
                    KeyRing.Load(PublicKeyFile, SecretKeyFile, true);
                }
                catch (System.IO.FileNotFoundException)
                {
                }
                catch (System.Exception E)
                {
                    ErrorMessage = "Keyring file is invalid.\n\n\rError: " + E.Message;
                    return;
                }

                try
                {
                    KeyRing.AddSecretKey(SecKey);
                }
                catch (System.Exception E)
                {
                    ErrorMessage = "Unable to add secret key.\n\n\rError: " + E.Message;
                    return;
                }


                try
                {
                    // Saving writes both files from the combined ring, so keys that were already
                    // in the files are kept next to the new one.
                    KeyRing.Save(PublicKeyFile, SecretKeyFile, false);
                }
                catch (System.Exception E)
                {
                    ErrorMessage = "Unable to save keyring.\n\n\rError: " + E.Message;
                    return;
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (ThreadInterruptedException)
            {
            }

        }

        private void CreatePGPKey_Load(object sender, System.EventArgs e)
        {
            // Fresh objects are made each time the form loads. Both the OK handler and DoSomeWork
            // rely on them existing.
            this.SecKey = new TElPGPSecretKey();
            this.KeyRing = new TElPGPKeyring();

        }

        /// <summary>
        /// Only the change to checked triggers the warning. Moving away from 4096 also fires this
        /// event, but it does nothing.
        /// </summary>
        private void Bits4096_radioButton_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Bits4096_radioButton.Checked)
            {
                DSABitWarning();
            }
        }

        /// <summary>
        /// This fires both when DSA becomes checked and when it becomes unchecked. DSABitWarning
        /// checks radioButtonDSA itself, so unchecking it shows nothing.
        /// </summary>
        private void radioButtonDSA_CheckedChanged(object sender, System.EventArgs e)
        {
            DSABitWarning();
        }

        /// <summary>
        /// Works out the size the same way DoSomeWork does and only shows an information message,
        /// for DSA with 4096 bits. The user's selection is left unchanged, so DoSomeWork still caps
        /// the signing key at 2048.
        /// </summary>
        private void DSABitWarning()
        {
            int BitStrength = 1024;

            if (Bits2048_radioButton.Checked)
            {
                BitStrength = 2048;
            }
            else
            if (Bits4096_radioButton.Checked)
            {
                BitStrength = 4096;
            }

            if (radioButtonDSA.Checked == true)
            {
                if (BitStrength > 2048)
                {
                    MessageBoxEx.Show(this, "PGP keys consist of an encrypting key and a signing key. DSA signing keys are limited to 2048 bits. If you require both the encryption key and signing key to be " + BitStrength.ToString() + " bits, then you should create an RSA key instead.", strProgramTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }

        }
    }
}

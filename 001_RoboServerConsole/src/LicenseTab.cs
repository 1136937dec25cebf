/*
 * Displays the state held by one RoboLicenseInternals instance and applies activation or removal
 * through it. ShowLicense copies every field from the license object and decides which controls
 * are usable, based on the config scope and the activation type. Both buttons go through Manage,
 * which lets a listener cancel, runs the change, and then always refreshes the page and raises
 * EndManageLicense before reporting the outcome.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using RoboLibrary;

namespace RoboServerConsole
{
    /// <summary>
    /// The license page: shows the license library's details for this version and lets an
    /// administrator enter a site key or remove the license. Each change is bracketed by
    /// BeginManageLicense, which may cancel it, and EndManageLicense.
    /// </summary>
    public partial class LicenseTab : UserControl
    {
        /// <summary>
        /// Consulted only for its Scope, which decides whether the key and removal controls are
        /// usable.
        /// </summary>
        private readonly IConfigManager m_Registry;
        private readonly RoboLicenseInternals m_License = new RoboLicenseInternals();

        public event CancelEventHandler BeginManageLicense;
        public event EventHandler EndManageLicense;

        public LicenseTab(IConfigManager registry, string product)
        {
            InitializeComponent();
            m_Registry = registry;
            labelProduct.Text = product;
            ShowLicense();
        }

        public RoboLicenseInternals.RoboActivationType ActivationType
        {
            get { return m_License.ActivationType; }
        }

        /// <summary>
        /// Reads the license again and enables managing it only for the machine-wide
        /// configuration, that is, when running as administrator.
        /// </summary>
        public void UpdateLicenseTabEnabled()
        {
            m_License.ResetLicenseData();
            ShowLicense();
        }

        private void ShowLicense()
        {
            RoboLicenseInternals.RoboActivationType type = m_License.ActivationType;
            bool admin = m_Registry.Scope == ConfigScope.admin;
            // Days left are shown only for the two evaluation types; any other type blanks the
            // label.
            bool eval = type == RoboLicenseInternals.RoboActivationType.Eval || type == RoboLicenseInternals.RoboActivationType.EvalExtension;

            // None reads as "Not licensed"; every other type shows its enum name.
            labelStatus.Text = type == RoboLicenseInternals.RoboActivationType.None ? "Not licensed" : type.ToString();
            textBoxSiteCode.Text = m_License.SiteCode;
            labelSerialNumber.Text = m_License.SerialNumber;
            labelDaysLeft.Text = eval ? m_License.DaysLeft.ToString() : "";
            textBoxRemovalCode.Text = m_License.RemovalCode;
            textBoxSiteKey.Enabled = buttonActivate.Enabled = admin;
            // Removal also needs some license to be present, so with type None the button stays
            // off even for an administrator.
            buttonDeactivate.Enabled = admin && type != RoboLicenseInternals.RoboActivationType.None;
        }

        private void Manage(Func<bool> change, string changed, string refused)
        {
            CancelEventArgs e = new CancelEventArgs();
            // With no subscriber the event is null and the change simply proceeds.
            if (BeginManageLicense != null)
                BeginManageLicense(this, e);
            if (e.Cancel)
                return;
            bool done;
            try
            {
                done = change();
            }
            finally
            {
                ShowLicense();
                if (EndManageLicense != null)
                    EndManageLicense(this, EventArgs.Empty);
            }
            MessageBoxEx.Show(this, done ? changed : refused, labelProduct.Text, MessageBoxButtons.OK,
                done ? MessageBoxIcon.Information : MessageBoxIcon.Error);
        }

        private void buttonActivate_Click(object sender, EventArgs e)
        {
            // Surrounding whitespace is trimmed from the key before it is passed on.
            Manage(() => m_License.SaveSiteKey(textBoxSiteKey.Text.Trim()), "The license is activated.", "The site key was not accepted.");
        }

        private void buttonDeactivate_Click(object sender, EventArgs e)
        {
            Manage(m_License.DeactivateLicense, "The license is removed. Send the removal code to support.", "The license could not be removed.");
        }
    }
}

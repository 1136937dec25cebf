using System;
using System.ComponentModel;
using System.Windows.Forms;
using RoboLibrary;

namespace RoboServerConsole
{
    public partial class LicenseTab : UserControl
    {
        // SCAFFOLD
        public LicenseTab(IConfigManager registry, string product) { }
        public event CancelEventHandler BeginManageLicense;
        public event EventHandler EndManageLicense;
        public void UpdateLicenseTabEnabled() { }
        public RoboLicenseInternals.RoboActivationType ActivationType { get { return RoboLicenseInternals.RoboActivationType.None; } }
    }
}

using System.Windows.Forms;

namespace RoboLibrary
{
    /// <summary>
    /// Shows a PGP key's fingerprint, one line for the key and one for each subkey, for copying.
    /// </summary>
    public partial class KeyFingerprint : Form
    {
        public KeyFingerprint(string fingerprint)
        {
            InitializeComponent();
            textBoxFingerprint.Text = fingerprint;
            textBoxFingerprint.Select(0, 0);
        }
    }
}

/*
 * Tests for the certificate grid control, each placed on a shown form and initialised against the
 * server's config before PEM files are imported through its own Import button. WritePem makes a
 * fresh self-signed RSA certificate and password-protected key for each import. Import queues an
 * answer in a Dialogs helper before pressing the button, so the modal chooser that the press opens
 * is filled and closed while the click is still running. Row then finds the imported certificate
 * in the grid by its name column, where the file, expiry date and check-box cells are asserted.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using RoboLibrary;
using Xunit;

namespace RoboServer.Tests
{
    public class CertificateTests
    {
        [Fact]
        public void PemCertificateAndKeyImportedThroughTheControlAreListedAndSelected()
        {
            string dir = TestInstall.NewFolder("pem");
            DateTime notAfter = WritePem(dir, "import.example", "pem-pass");
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4");
            // Only the folder is wanted here: a dummy file name is resolved and its directory
            // kept, so the test finds where the certificate store lives.
            string store = Path.GetDirectoryName(registry.GetStoreFilePath("SSL Certificates", "none.pfx"));
            // Any .pfx files already in the store are moved aside, so the grid lists only what
            // this test imports; the finally block renames them back even when an assertion fails.
            string[] others = Directory.Exists(store) ? Directory.GetFiles(store, "*.pfx") : new string[0];
            foreach (string pfx in others)
            {
                File.Move(pfx, pfx + ".aside");
            }

            try
            {
                using (Form form = new Form())
                {
                    SSLCertificates control = new SSLCertificates();
                    form.Controls.Add(control);
                    form.Show();
                    control.Initialize(registry, "Robo-FTP Server", "Selected");
                    Import(control, dir, "pem-pass");

                    DataGridViewRow row = Row(control, "import.example");
                    Assert.Equal("import.example.pfx", control.Default);
                    // The grid's name column plus ".pfx" must resolve to a file that exists, which
                    // shows that the import wrote the PEM pair into the store as a .pfx.
                    Assert.True(File.Exists(registry.GetLoadFilePath("SSL Certificates", row.Cells[0].Value + ".pfx")));
                    // The expiry is compared through local time and only by day, so the hours in
                    // the certificate and in the grid's value do not matter.
                    Assert.Equal(notAfter.ToLocalTime().Date, ((DateTime)row.Cells[1].Value).Date);
                    Assert.True((bool)row.Cells[2].Value);
                    // The import password must come back for the default entry, so it is kept with
                    // the certificate.
                    Assert.Equal("pem-pass", control.GetPassword(control.Default));
                }
            }
            finally
            {
                foreach (string pfx in others)
                {
                    File.Move(pfx + ".aside", pfx);
                }
            }
        }

        /// <summary>
        /// The click reaches the grid as the mouse messages of a real one, so Mono's own check-box
        /// handling runs after the control's; a box shows its editing value once it has been toggled.
        /// </summary>
        [Fact]
        public void AClickOnACertificatesBoxLeavesOnlyThatRowChecked()
        {
            IConfigManager registry = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4");
            using (Form form = new Form { Size = new System.Drawing.Size(800, 600) })
            {
                SSLCertificates control = new SSLCertificates { Dock = DockStyle.Fill };
                form.Controls.Add(control);
                form.Show();
                control.Initialize(registry, "Robo-FTP Server", "Selected");
                foreach (string name in new[] { "first.example", "second.example" })
                {
                    string dir = TestInstall.NewFolder(name);
                    WritePem(dir, name, "pem-pass");
                    Import(control, dir, "pem-pass");
                }

                DataGridView grid = control.CertList;
                // Column 2 holds the check boxes; the click aims at the centre of the box in the
                // second certificate's row.
                System.Drawing.Rectangle box = grid.GetCellDisplayRectangle(2, Row(control, "second.example").Index, false);
                // The point is packed with y in the high 16 bits and x in the low 16 bits; a box
                // at X=300, Y=40, 20 by 22 gives centre (310, 51) and 51 << 16 | 310 = 3342646.
                IntPtr point = (IntPtr)((box.Y + box.Height / 2) << 16 | (box.X + box.Width / 2));
                // WndProc is protected, so reflection is the way to hand the grid raw window
                // messages.
                MethodInfo wndProc = typeof(DataGridView).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (int message in new[] { 0x201, 0x202 })
                {
                    // The pair is sent as press then release; only the first message carries 1 in
                    // its wParam.
                    wndProc.Invoke(grid, new object[] { Message.Create(grid.Handle, message, (IntPtr)(message == 0x201 ? 1 : 0), point) });
                }
                // DoEvents lets work posted during the click finish before the grid is read.
                Application.DoEvents();

                Assert.Equal("second.example.pfx", control.Default);
                foreach (DataGridViewRow row in grid.Rows)
                {
                    DataGridViewCheckBoxCell check = (DataGridViewCheckBoxCell)row.Cells[2];
                    object shown = check.EditingCellValueChanged ? check.EditingCellFormattedValue : check.Value;
                    // Each row's shown state must equal whether it is the second certificate, so
                    // the first import's box must now be clear.
                    Assert.Equal((string)row.Cells[0].Value == "second.example", Equals(shown, true));
                }
            }
        }

        private static void Import(SSLCertificates control, string dir, string password)
        {
            // The answer is queued before the press, because PerformClick does not return until
            // the modal chooser has closed.
            using (Dialogs dialogs = new Dialogs().Then<ChooseSSLCert>(choose =>
            {
                Dialogs.Find<TextBox>(choose, "textBoxCertFile").Text = Path.Combine(dir, "server.crt");
                Dialogs.Find<TextBox>(choose, "textBoxKeyFile").Text = Path.Combine(dir, "server.key");
                Dialogs.Find<TextBox>(choose, "textBoxPassword").Text = password;
                Dialogs.Find<Button>(choose, "buttonOK").PerformClick();
            }))
            {
                Dialogs.Find<Button>(control, "buttonImport").PerformClick();
                // No answer may be left over, which shows that the chooser really opened and was
                // filled.
                Assert.Equal(0, dialogs.Left);
                Assert.Empty(dialogs.Unexpected);
            }
        }

        private static DataGridViewRow Row(SSLCertificates control, string name)
        {
            // Single throws when no row has the name or more than one row does, so a missing or
            // duplicated import fails the test here.
            return control.CertList.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name);
        }

        private static DateTime WritePem(string dir, string commonName, string password)
        {
            SecureRandom random = new SecureRandom();
            RsaKeyPairGenerator keys = new RsaKeyPairGenerator();
            // A 1024-bit key keeps generation quick; the key's strength does not matter to the
            // test.
            keys.Init(new KeyGenerationParameters(random, 1024));
            AsymmetricCipherKeyPair pair = keys.GenerateKeyPair();
            X509Name name = new X509Name("CN=" + commonName + ",O=Tests");
            DateTime notAfter = DateTime.UtcNow.Date.AddDays(90);
            X509V3CertificateGenerator generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(BigInteger.ValueOf(7));
            // Issuer and subject are the same name, so the certificate signs itself with its own
            // private key.
            generator.SetIssuerDN(name);
            generator.SetSubjectDN(name);
            generator.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            generator.SetNotAfter(notAfter);
            generator.SetPublicKey(pair.Public);
            X509Certificate cert = generator.Generate(new Asn1SignatureFactory("SHA256WITHRSA", pair.Private, random));

            using (StreamWriter writer = new StreamWriter(Path.Combine(dir, "server.crt")))
            {
                new PemWriter(writer).WriteObject(cert);
            }
            using (StreamWriter writer = new StreamWriter(Path.Combine(dir, "server.key")))
            {
                // The private key is written PEM-encrypted with triple DES under the given
                // password, which the import must then supply.
                new PemWriter(writer).WriteObject(pair.Private, "DES-EDE3-CBC", password.ToCharArray(), random);
            }
            return notAfter;
        }
    }
}

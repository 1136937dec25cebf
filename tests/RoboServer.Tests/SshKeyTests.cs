/*
 * Checks the key properties dialog for a stored RSA key whose saved passphrase is wrong. The
 * dialog first reports it cannot load the key, and a wrong passphrase leaves the stored one
 * unchanged. The right passphrase is then stored, and the dialog shows the algorithm, size and
 * fingerprint. The key is generated with BouncyCastle and written as an AES-128-CBC encrypted PEM
 * file.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using Common.Logging;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Utilities;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using RoboLibrary;
using Xunit;

namespace RoboServer.Tests
{
    public class SshKeyTests
    {
        [Fact]
        public void PropertiesTakeTheRightPassphraseForAStoredKeyAndThenShowItsDetails()
        {
            string file = Path.Combine(TestInstall.NewFolder("ssh"), "server_rsa.pem");
            RsaKeyPairGenerator keys = new RsaKeyPairGenerator();
            keys.Init(new KeyGenerationParameters(new SecureRandom(), 1024));
            AsymmetricCipherKeyPair pair = keys.GenerateKeyPair();
            using (StreamWriter writer = new StreamWriter(file))
            {
                new PemWriter(writer).WriteObject(pair.Private, "AES-128-CBC", "ssh-pass".ToCharArray(), new SecureRandom());
            }
            // The expected fingerprint is the MD5 of the OpenSSH-encoded public key as hex pairs;
            // BitConverter joins them with dashes, e.g. "AB-CD", which become colons, "AB:CD".
            string fingerprint = BitConverter.ToString(MD5.Create().ComputeHash(OpenSshPublicKeyUtilities.EncodePublicKey(pair.Public))).Replace("-", ":");
            IConfigManager ssh = new RoboConfigManager<RoboXMLConfig>("Robo-FTP_Server 3.4").DescendPath("SSH Keys", true);
            string name = SSHKeyManagement.ImportKey(file, "ssh-pass", ssh);
            // Overwriting the passphrase that ImportKey stored leaves the dialog unable to open
            // the key on its own.
            ssh.WritePassword("", name, "stale");
            ILog logger = LogManager.GetLogger<SshKeyTests>();
            string failed = null, kept = null, algorithm = null, bits = null, shown = null;

            using (Dialogs dialogs = new Dialogs()
                .Then<SSHKeysProperties>(prop =>
                {
                    failed = Dialogs.Find<Label>(prop, "KeySize_Text").Text;
                    Dialogs.Find<TextBox>(prop, "password_textbox").Text = "not-the-pass";
                    Dialogs.Find<Button>(prop, "buttonOK").PerformClick();
                })
                .Then<SSHKeysProperties>(prop =>
                {
                    kept = ssh.ReadPassword("", name);
                    Dialogs.Find<TextBox>(prop, "password_textbox").Text = "ssh-pass";
                    Dialogs.Find<Button>(prop, "buttonOK").PerformClick();
                })
                .Then<SSHKeysProperties>(prop =>
                {
                    algorithm = Dialogs.Find<Label>(prop, "KeyAlgorithm_Text").Text;
                    bits = Dialogs.Find<Label>(prop, "KeySize_Text").Text;
                    shown = Dialogs.Find<Label>(prop, "fingerPrints_text").Text;
                    Dialogs.Find<Button>(prop, "buttonCancel").PerformClick();
                }))
            {
                // The first Spawn must end with the right passphrase stored, and the second opens
                // the key with it. After both, Dialogs must report nothing left and nothing
                // unexpected.
                SSHKeysProperties.Spawn(name, null, logger, ssh);
                Assert.Equal("ssh-pass", ssh.ReadPassword("", name));
                SSHKeysProperties.Spawn(name, null, logger, ssh);
                Assert.Equal(0, dialogs.Left);
                Assert.Empty(dialogs.Unexpected);
            }
            Assert.StartsWith("Bits: Could not load key!", failed);
            Assert.Equal("stale", kept);
            Assert.Equal("Algorithm: RSA", algorithm);
            Assert.Equal("Bits: 1024 bits", bits);
            Assert.Equal("FingerPrint: " + fingerprint, shown);
        }
    }
}

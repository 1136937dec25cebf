/*
 * Loads one SSH2-format and one OpenSSH-format public key into the public keys dialog and checks
 * both are listed, with the SSH2 one in OpenSSH form. It then removes the second key and presses
 * OK, and checks that the collection holds just the first key, in OpenSSH form.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using RoboFTPServer;
using RoboServerConsole;
using Xunit;

namespace RoboServer.Tests
{
    public class SshPublicKeyTests
    {
        private const string AliceSsh2 = "---- BEGIN SSH2 PUBLIC KEY ----\r\n"
            + "Comment: \"1024-bit RSA, converted from OpenSSH\"\r\n"
            + "AAAAB3NzaC1yc2EAAAADAQABAAAAgQDZYSL9qDj4f8VKYjpoH0fLHBxhjUriS5jQaS2vsU\r\n"
            + "LYV33bRs3AQ10vx1gGJlFm2ayjTZKsLjn/H7E6njTYXbEROvU51jRg3HMjwV2JaOshxvvu\r\n"
            + "b9qty/JAxEaUn9iDUUr9CfT76QnwAu+4JAUlT4R/k96vK5d9WO/MAHHE2oM15Q==\r\n"
            + "---- END SSH2 PUBLIC KEY ----\r\n";

        /// <summary>
        /// The body lines of AliceSsh2 joined with no line breaks, so the converted key must read
        /// "ssh-rsa " followed by this text.
        /// </summary>
        private const string AliceBlob = "AAAAB3NzaC1yc2EAAAADAQABAAAAgQDZYSL9qDj4f8VKYjpoH0fLHBxhjUriS5jQaS2vsULYV33bRs3AQ10vx1gGJlFm2ayjTZKsLjn/H7E6njTYXbEROvU51jRg3HMjwV2JaOshxvvub9qty/JAxEaUn9iDUUr9CfT76QnwAu+4JAUlT4R/k96vK5d9WO/MAHHE2oM15Q==";

        private const string BobOpenSsh = "ssh-rsa AAAAB3NzaC1yc2EAAAADAQABAAAAgQDFHmi4nOI4MqLn16BBZIdNkpA1jp8qfbKq094XWHWn1XAGMwm4hWA2xAZhLF1cqC6MLmDBIfIUFzQk7ZF8eUV9jBbZlKimnYx6wifuG2pR4QrUHNFCvxhTYsb9D036URuEi5kA+ivPbX6ABpK4eERZu9cHvQWxWnh6z7Qg8Elxlw== bob@test";

        [Fact]
        public void StoredKeysOfEitherFormatAreListedAndSavedBackInOpenSshForm()
        {
            RSStringCollection keys = new RSStringCollection();
            keys.Add(AliceSsh2);
            keys.Add(BobOpenSsh);

            using (SSHPublicKeys dialog = new SSHPublicKeys(keys, false))
            {
                dialog.Show();
                ListView list = Dialogs.Find<ListView>(dialog, "listViewSSHPublicKey");
                Assert.Equal(2, list.Items.Count);
                // Each item's Tag holds the key text in OpenSSH form; StartsWith allows anything
                // after the key body.
                Assert.StartsWith("ssh-rsa " + AliceBlob, (string)list.Items[0].Tag);

                list.FocusedItem = list.Items[1];
                list.Items[1].Selected = true;
                Dialogs.Find<Button>(dialog, "buttonRemove").PerformClick();
                Dialogs.Find<Button>(dialog, "buttonOK").PerformClick();
            }

            List<string> saved = new List<string>();
            foreach (string key in keys)
                saved.Add(key);
            // The dialog's changes are read back from the same collection it was given, now one
            // key shorter.
            Assert.Single(saved);
            Assert.StartsWith("ssh-rsa " + AliceBlob, saved[0]);
        }
    }
}

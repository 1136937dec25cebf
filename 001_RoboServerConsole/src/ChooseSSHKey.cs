using SBSSHKeyStorage;

namespace RoboServerConsole
{
    public static class ChooseSSHKey
    {
        /// <summary>
        /// The size of the server's private key (saved without a passphrase), or 0 when the file
        /// cannot be read as one.
        /// </summary>
        public static int KeyBits(string privateKeyPath)
        {
            TElSSHKey key = new TElSSHKey();
            if (key.LoadPrivateKey(privateKeyPath, "") != 0)
            {
                return 0;
            }
            return key.Bits;
        }
    }
}

using System;
using System.IO;
using SBSSHKeyStorage;

namespace RoboLibrary
{
    public static class SSHKeyManagement
    {
        /// <summary>
        /// Copies a private key that opens with the passphrase into the SSH Keys store, keeps the
        /// passphrase under the key's file name, and returns that name.
        /// </summary>
        public static string ImportKey(string strKeyPath, string strPassphrase, IConfigManager sshRegistry)
        {
            TElSSHKey key = new TElSSHKey();
            int code = key.LoadPrivateKey(strKeyPath, strPassphrase);
            if (code != 0)
                throw new InvalidDataException(string.Format("Could not load SSH key {0} (error 0x{1:X})", strKeyPath, code));

            string name = Path.GetFileName(strKeyPath.Replace('\\', Path.DirectorySeparatorChar));
            string stored = sshRegistry.GetStoreFilePath("SSH Keys", name);
            if (!string.Equals(Path.GetFullPath(stored), Path.GetFullPath(strKeyPath), StringComparison.OrdinalIgnoreCase))
                File.Copy(strKeyPath, stored, true);
            sshRegistry.WritePassword("", name, strPassphrase);
            return name;
        }

        /// <summary>
        /// True when the key read from the file is of a known algorithm, opens again with the
        /// passphrase with the same fingerprint, and the file is one the SSH Keys store resolves.
        /// </summary>
        public static bool IsSSHKeyValid(TElSSHKey key, string strKeyPath, string strPassphrase, IConfigManager sshRegistry)
        {
            if (key == null || key.Bits == 0 || key.Algorithm < 0)
                return false;

            string name = Path.GetFileName(strKeyPath.Replace('\\', Path.DirectorySeparatorChar));
            if (sshRegistry.GetLoadFilePath("SSH Keys", name).Length == 0)
                return false;

            TElSSHKey reloaded = new TElSSHKey();
            if (reloaded.LoadPrivateKey(strKeyPath, strPassphrase) != 0)
                return false;
            return reloaded.FingerprintMD5.Equals(key.FingerprintMD5);
        }
    }
}

/*
 * Encrypt protects bytes with Windows data protection, choosing machine or user scope from
 * KeyType. Decrypt is given no scope, so it tries machine scope first.
 */
using System.Security.Cryptography;

namespace RoboLibrary
{
    public static class DPAPI
    {
        public enum KeyType
        {
            UserKey = 1,
            MachineKey
        }

        public static byte[] Encrypt(KeyType keyType, byte[] plainTextBytes, byte[] entropyBytes, string description)
        {
            DataProtectionScope scope = keyType == KeyType.MachineKey ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
            return ProtectedData.Protect(plainTextBytes, entropyBytes, scope);
        }

        public static byte[] Decrypt(byte[] cipherTextBytes, byte[] entropyBytes, out string description)
        {
            description = null;
            try
            {
                // If machine-scope decryption throws CryptographicException, the user scope is
                // tried; an exception from that second attempt reaches the caller.
                return ProtectedData.Unprotect(cipherTextBytes, entropyBytes, DataProtectionScope.LocalMachine);
            }
            catch (CryptographicException)
            {
                return ProtectedData.Unprotect(cipherTextBytes, entropyBytes, DataProtectionScope.CurrentUser);
            }
        }
    }
}

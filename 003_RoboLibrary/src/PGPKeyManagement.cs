using System;
using System.IO;
using SBPGPKeys;

namespace RoboLibrary
{
    public static class PGPKeyManagement
    {
        /// <summary>
        /// A key ID or fingerprint as upper-case hex without separators.
        /// </summary>
        public static string ConvertKeyID(byte[] keyID)
        {
            return BitConverter.ToString(keyID).Replace("-", "");
        }

        /// <summary>
        /// Adds the keys held in the stream (public or secret, armoured or not) to the keyring
        /// files, creating them when missing, and lists them in the results.
        /// </summary>
        public static string ImportKeyRing(Stream keys, string publicKeyring, string secretKeyring, ImportSettingsResults results)
        {
            TElPGPKeyring imported = new TElPGPKeyring();
            TElPGPKeyring keyring = new TElPGPKeyring();
            string temp = Path.GetTempFileName();
            try
            {
                using (FileStream file = File.Create(temp))
                {
                    keys.CopyTo(file);
                }
                imported.Load(temp, null, true);
                if (File.Exists(publicKeyring) || File.Exists(secretKeyring))
                    keyring.Load(publicKeyring, secretKeyring, true);
                keyring.Load(temp, null, false);
            }
            finally
            {
                File.Delete(temp);
            }
            keyring.Save(publicKeyring, secretKeyring, false);
            for (int i = 0; i < imported.PublicCount; i++)
            {
                results.pgpKeys.Add(new PGPKeyInfo(imported.get_PublicKeys(i)));
            }
            return string.Format("Imported {0} PGP keys into {1}", imported.PublicCount, publicKeyring);
        }
    }
}

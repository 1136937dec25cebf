using System;
using System.IO;
using SBX509;

namespace RoboLibrary
{
    public static class SSLCertManagement
    {
        /// <summary>
        /// Reads a certificate from a PKCS#12, PEM or DER file, and its private key from keyPath
        /// when one is named.
        /// </summary>
        public static TElX509Certificate LoadCertFromFile(string certPath, string keyPath, string password)
        {
            TElX509Certificate cert = new TElX509Certificate();
            byte[] data = File.ReadAllBytes(certPath);
            if (cert.LoadFromStreamPFX(new MemoryStream(data), password, 0) != 0
                && cert.LoadFromStreamPEM(new MemoryStream(data), password, 0) != 0)
            {
                cert.LoadFromStream(new MemoryStream(data));
            }
            if (!string.IsNullOrEmpty(keyPath) && File.Exists(keyPath))
            {
                using (FileStream key = File.OpenRead(keyPath))
                {
                    int code = cert.LoadKeyFromStreamPEM(key, password, 0);
                    if (code != 0)
                        throw new InvalidDataException(string.Format("Could not load the key {0} (error 0x{1:X})", keyPath, code));
                }
            }
            return cert;
        }

        /// <summary>
        /// Stores the certificate in the SSL Certificates folder, as a .pfx holding its key
        /// (protected by the password, which is kept under the file name) or else as a .cer, and
        /// returns the stored file name. A stored file of that name is kept unless replaceExisting
        /// is true.
        /// </summary>
        public static string ImportCertificate(string certPath, string keyPath, string password, IConfigManager sslRegistry, bool? replaceExisting)
        {
            TElX509Certificate cert = LoadCertFromFile(certPath, keyPath, password);
            string name = Path.GetFileNameWithoutExtension(certPath.Replace('\\', Path.DirectorySeparatorChar))
                + (cert.PrivateKeyExists ? ".pfx" : ".cer");
            string stored = sslRegistry.GetStoreFilePath("SSL Certificates", name);
            if (File.Exists(stored) && replaceExisting != true)
                return name;

            if (cert.PrivateKeyExists)
            {
                using (FileStream pfx = File.Create(stored))
                {
                    int code = cert.SaveToStreamPFX(pfx, password);
                    if (code != 0)
                        throw new InvalidDataException(string.Format("Could not store {0} (error 0x{1:X})", certPath, code));
                }
                if (password.Length > 0)
                    sslRegistry.WritePassword("", name, password);
            }
            else
            {
                File.Copy(certPath, stored, true);
            }
            return name;
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using Common.Logging;
using SBX509;

namespace RoboLibrary
{
    public static class SSLCertManagement
    {
        private static ILog logger = LogManager.GetLogger(typeof(SSLCertManagement));

        /// <summary>
        /// The certificates stored in the SSL Certificates folders of the store (this scope's
        /// folder first, then the system one unless storeOnly is true), keyed by stored file
        /// name: .pfx files opened with the password kept under their name, .cer files as they
        /// are. Files that do not load are left out.
        /// </summary>
        public static Dictionary<string, TElX509Certificate> GetCertificates(IConfigManager sslStore, bool storeOnly)
        {
            Dictionary<string, TElX509Certificate> certs = new Dictionary<string, TElX509Certificate>(StringComparer.OrdinalIgnoreCase);
            List<string> dirs = new List<string>();
            dirs.Add(sslStore.GetStoreFilePath("SSL Certificates", ""));
            if (!storeOnly)
                dirs.Add(sslStore.GetSystemFilePath("SSL Certificates", ""));
            foreach (string dir in dirs)
            {
                string folder = dir.Replace('\\', Path.DirectorySeparatorChar);
                if (folder.Length == 0 || !Directory.Exists(folder))
                    continue;
                List<string> files = new List<string>(Directory.GetFiles(folder, "*.pfx"));
                files.AddRange(Directory.GetFiles(folder, "*.cer"));
                files.Sort(StringComparer.OrdinalIgnoreCase);
                foreach (string file in files)
                {
                    string name = Path.GetFileName(file);
                    if (certs.ContainsKey(name))
                        continue;
                    try
                    {
                        TElX509Certificate cert = new TElX509Certificate();
                        using (FileStream stream = File.OpenRead(file))
                        {
                            if (name.EndsWith(".pfx", StringComparison.OrdinalIgnoreCase))
                            {
                                int code = cert.LoadFromStreamPFX(stream, sslStore.ReadPassword("", name), 0);
                                if (code != 0)
                                    throw new InvalidDataException(string.Format("error 0x{0:X}", code));
                            }
                            else
                            {
                                cert.LoadFromStream(stream);
                            }
                        }
                        certs.Add(name, cert);
                    }
                    catch (Exception e)
                    {
                        logger.WarnFormat("Could not load certificate {0}: {1}", file, e.Message);
                    }
                }
            }
            return certs;
        }

        /// <summary>
        /// The name a certificate is listed and stored under: its subject's common name, with
        /// characters that cannot stand in a file name replaced by '_'.
        /// </summary>
        public static string GetCertString(TElX509Certificate cert)
        {
            string name = cert.SubjectName.CommonName.Trim();
            if (name.Length == 0)
                name = "Certificate";
            char[] chars = name.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                if (chars[i] < ' ' || "<>:\"\\/|?*".IndexOf(chars[i]) >= 0)
                    chars[i] = '_';
            }
            return new string(chars);
        }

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
        /// Stores the certificate in the SSL Certificates folder under the name GetCertString
        /// gives, as a .pfx holding its key
        /// (protected by the password, which is kept under the file name) or else as a .cer, and
        /// returns the stored file name. A stored file of that name is kept unless replaceExisting
        /// is true.
        /// </summary>
        public static string ImportCertificate(string certPath, string keyPath, string password, IConfigManager sslRegistry, bool? replaceExisting)
        {
            TElX509Certificate cert = LoadCertFromFile(certPath, keyPath, password);
            string name = GetCertString(cert) + (cert.PrivateKeyExists ? ".pfx" : ".cer");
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
                else
                    sslRegistry.DeleteSetting(name);
            }
            else
            {
                File.Copy(certPath, stored, true);
            }
            return name;
        }
    }
}

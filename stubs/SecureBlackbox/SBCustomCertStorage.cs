// Stand-in for SecureBlackbox unit SBCustomCertStorage: the certificate storage base and a storage
// in memory with PKCS#12 load and save and chain building.
using System.Collections.Generic;
using System.IO;
using SBX509;

namespace SBCustomCertStorage
{
    public abstract class TElCustomCertStorage
    {
        /// <summary>
        /// The only member of the base here. SecureBlackbox's storage base also adds, removes and
        /// lists certificates.
        /// </summary>
        public abstract int Count { get; }
    }

    public class TElMemoryCertStorage : TElCustomCertStorage
    {
        private readonly List<TElX509Certificate> certificates = new List<TElX509Certificate>();

        public override int Count
        {
            get { return certificates.Count; }
        }

        public int LoadFromStreamPFX(Stream stream, string password, int count)
        {
            List<TElX509Certificate> loaded;
            int result = TElX509Certificate.ReadPfx(stream, password, count, out loaded);
            if (result == 0)
            {
                certificates.AddRange(loaded);
            }
            return result;
        }

        public int SaveToStreamPFX(Stream stream, string password)
        {
            return TElX509Certificate.WritePfx(stream, password, certificates);
        }

        public void Add(TElX509Certificate certificate, bool copyPrivateKey)
        {
            TElX509Certificate copy = new TElX509Certificate();
            certificate.Clone(copy, copyPrivateKey);
            certificates.Add(copy);
        }

        public TElX509CertificateChain BuildChain(int index)
        {
            return TElX509CertificateChain.Build(certificates[index], certificates);
        }
    }
}

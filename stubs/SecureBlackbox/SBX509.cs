// Stand-in for SecureBlackbox unit SBX509: X.509 certificates and names, their PEM, DER and
// PKCS#12 forms, and certificate chains, done by BouncyCastle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.X509;
using SBAlgorithmIdentifier;
using SecureBlackbox;

namespace SBX509
{
    public class TName
    {
        private static readonly DerObjectIdentifier[] Order =
        {
            X509Name.C, X509Name.ST, X509Name.L, X509Name.O, X509Name.OU, X509Name.CN, X509Name.EmailAddress
        };

        public TName()
        {
            CommonName = Country = EMailAddress = Locality = Organization = OrganizationUnit = StateOrProvince = "";
        }

        public string CommonName { get; set; }

        public string Country { get; set; }

        public string EMailAddress { get; set; }

        public string Locality { get; set; }

        public string Organization { get; set; }

        public string OrganizationUnit { get; set; }

        public string StateOrProvince { get; set; }

        internal string[] Values
        {
            get { return new[] { Country, StateOrProvince, Locality, Organization, OrganizationUnit, CommonName, EMailAddress }; }
        }

        internal X509Name ToX509Name()
        {
            List<DerObjectIdentifier> oids = new List<DerObjectIdentifier>();
            List<string> values = new List<string>();
            string[] given = Values;
            for (int i = 0; i < Order.Length; i++)
            {
                if (!string.IsNullOrEmpty(given[i]))
                {
                    oids.Add(Order[i]);
                    values.Add(given[i]);
                }
            }
            return new X509Name(oids, values);
        }

        internal static TName FromX509Name(X509Name name)
        {
            string[] values = new string[Order.Length];
            for (int i = 0; i < Order.Length; i++)
            {
                IList<string> found = name.GetValueList(Order[i]);
                values[i] = found.Count > 0 ? found[0] : "";
            }
            return new TName
            {
                Country = values[0], StateOrProvince = values[1], Locality = values[2], Organization = values[3],
                OrganizationUnit = values[4], CommonName = values[5], EMailAddress = values[6]
            };
        }
    }

    public class TElX509KeyMaterial
    {
        internal TElX509KeyMaterial(int bits)
        {
            Bits = bits;
        }

        public int Bits { get; private set; }
    }

    public class TElX509Certificate
    {
        internal const int SB_X509_ERROR_INVALID_DATA = 0x2001;
        internal const int SB_X509_ERROR_INVALID_PASSWORD = 0x2002;
        internal const int SB_X509_ERROR_NO_CERTIFICATE = 0x2003;
        internal const int SB_X509_ERROR_NO_PRIVATE_KEY = 0x2004;
        internal const int SB_X509_ERROR_KEY_MISMATCH = 0x2005;
        internal const int SB_X509_ERROR_WRITE = 0x2006;

        internal X509Certificate Certificate;
        internal AsymmetricKeyParameter PrivateKey;
        internal TName Subject = new TName();
        internal TName Issuer = new TName();

        public TElX509Certificate()
        {
            ValidFrom = DateTime.Now;
            ValidTo = ValidFrom.AddYears(1);
        }

        public DateTime ValidFrom { get; set; }

        public DateTime ValidTo { get; set; }

        public TName SubjectName
        {
            get { return Subject; }
        }

        public TName IssuerName
        {
            get { return Issuer; }
        }

        public bool PrivateKeyExists
        {
            get { return PrivateKey != null; }
        }

        public bool PrivateKeyExtractable
        {
            get { return PrivateKey != null; }
        }

        public TElAlgorithmIdentifier SignatureAlgorithmIdentifier
        {
            get { return Certificate != null ? TElAlgorithmIdentifier.CreateByOid(Certificate.SigAlgOid) : null; }
        }

        public TElX509KeyMaterial KeyMaterial
        {
            get { return new TElX509KeyMaterial(Certificate != null ? KeyGen.BitsOf(Certificate.GetPublicKey()) : 0); }
        }

        public void LoadFromStream(Stream stream, int count = 0)
        {
            X509Certificate certificate = new X509CertificateParser().ReadCertificate(KeyGen.ReadAll(stream, count));
            if (certificate == null)
            {
                throw new InvalidDataException("The stream holds no X.509 certificate");
            }
            SetCertificate(certificate, null);
        }

        public int LoadFromStreamPEM(Stream stream, string password, int count)
        {
            X509Certificate certificate = null;
            AsymmetricKeyParameter key = null;
            int result = ReadPem(stream, password, count, ref certificate, ref key);
            if (result != 0)
            {
                return result;
            }
            if (certificate == null)
            {
                return SB_X509_ERROR_NO_CERTIFICATE;
            }
            if (key != null && !Matches(certificate, key))
            {
                return SB_X509_ERROR_KEY_MISMATCH;
            }
            SetCertificate(certificate, key);
            return 0;
        }

        public int LoadKeyFromStreamPEM(Stream stream, string password, int count)
        {
            X509Certificate certificate = null;
            AsymmetricKeyParameter key = null;
            int result = ReadPem(stream, password, count, ref certificate, ref key);
            if (result != 0)
            {
                return result;
            }
            if (key == null)
            {
                return SB_X509_ERROR_NO_PRIVATE_KEY;
            }
            if (Certificate != null && !Matches(Certificate, key))
            {
                return SB_X509_ERROR_KEY_MISMATCH;
            }
            PrivateKey = key;
            return 0;
        }

        public int LoadFromStreamPFX(Stream stream, string password, int count)
        {
            List<TElX509Certificate> certificates;
            int result = ReadPfx(stream, password, count, out certificates);
            if (result == 0)
            {
                certificates[0].Clone(this, true);
            }
            return result;
        }

        public int SaveToStreamPFX(Stream stream, string password)
        {
            if (Certificate == null)
            {
                return SB_X509_ERROR_NO_CERTIFICATE;
            }
            return WritePfx(stream, password, new List<TElX509Certificate> { this });
        }

        public bool SaveKeyValueToBuffer(ref byte[] buffer, ref int size)
        {
            if (Certificate == null)
            {
                return false;
            }
            byte[] value = SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(Certificate.GetPublicKey()).GetEncoded();
            int capacity = size;
            size = value.Length;
            if (buffer == null || capacity < value.Length || buffer.Length < value.Length)
            {
                return false;
            }
            Array.Copy(value, buffer, value.Length);
            return true;
        }

        public void Clone(TElX509Certificate destination, bool copyPrivateKey)
        {
            destination.Certificate = Certificate;
            destination.PrivateKey = copyPrivateKey ? PrivateKey : null;
            destination.Subject = Subject;
            destination.Issuer = Issuer;
            destination.ValidFrom = ValidFrom;
            destination.ValidTo = ValidTo;
        }

        public bool ValidateWithCA(TElX509Certificate caCertificate)
        {
            if (Certificate == null || caCertificate == null || caCertificate.Certificate == null
                || !Certificate.IssuerDN.Equivalent(caCertificate.Certificate.SubjectDN))
            {
                return false;
            }
            try
            {
                Certificate.Verify(caCertificate.Certificate.GetPublicKey());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal void SetCertificate(X509Certificate certificate, AsymmetricKeyParameter key)
        {
            Certificate = certificate;
            PrivateKey = key;
            Subject = TName.FromX509Name(certificate.SubjectDN);
            Issuer = TName.FromX509Name(certificate.IssuerDN);
            ValidFrom = certificate.NotBefore.ToLocalTime();
            ValidTo = certificate.NotAfter.ToLocalTime();
        }

        internal static int ReadPfx(Stream stream, string password, int count, out List<TElX509Certificate> certificates)
        {
            certificates = new List<TElX509Certificate>();
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            try
            {
                store.Load(new MemoryStream(KeyGen.ReadAll(stream, count)), (password ?? "").ToCharArray());
            }
            catch (IOException)
            {
                return SB_X509_ERROR_INVALID_PASSWORD;
            }
            catch (Exception)
            {
                return SB_X509_ERROR_INVALID_DATA;
            }
            List<X509Certificate> seen = new List<X509Certificate>();
            foreach (string alias in store.Aliases)
            {
                if (store.IsKeyEntry(alias))
                {
                    X509CertificateEntry[] chain = store.GetCertificateChain(alias) ?? new[] { store.GetCertificate(alias) };
                    for (int i = 0; i < chain.Length; i++)
                    {
                        Collect(certificates, seen, chain[i].Certificate, i == 0 ? store.GetKey(alias).Key : null);
                    }
                }
            }
            foreach (string alias in store.Aliases)
            {
                if (store.IsCertificateEntry(alias))
                {
                    Collect(certificates, seen, store.GetCertificate(alias).Certificate, null);
                }
            }
            return certificates.Count > 0 ? 0 : SB_X509_ERROR_NO_CERTIFICATE;
        }

        internal static int WritePfx(Stream stream, string password, IList<TElX509Certificate> certificates)
        {
            Pkcs12Store store = new Pkcs12StoreBuilder()
                .SetCertAlgorithm(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc)
                .SetKeyAlgorithm(PkcsObjectIdentifiers.PbeWithShaAnd3KeyTripleDesCbc)
                .Build();
            List<X509Certificate> written = new List<X509Certificate>();
            for (int i = 0; i < certificates.Count; i++)
            {
                TElX509Certificate certificate = certificates[i];
                if (certificate.PrivateKey != null)
                {
                    TElX509CertificateChain chain = TElX509CertificateChain.Build(certificate, certificates);
                    X509CertificateEntry[] entries = new X509CertificateEntry[chain.Count];
                    for (int j = 0; j < chain.Count; j++)
                    {
                        entries[j] = new X509CertificateEntry(chain.get_Certificates(j).Certificate);
                        written.Add(entries[j].Certificate);
                    }
                    store.SetKeyEntry(Alias(certificate, i), new AsymmetricKeyEntry(certificate.PrivateKey), entries);
                }
            }
            for (int i = 0; i < certificates.Count; i++)
            {
                if (!written.Contains(certificates[i].Certificate))
                {
                    written.Add(certificates[i].Certificate);
                    store.SetCertificateEntry(Alias(certificates[i], i), new X509CertificateEntry(certificates[i].Certificate));
                }
            }
            try
            {
                MemoryStream data = new MemoryStream();
                store.Save(data, (password ?? "").ToCharArray(), KeyGen.Random);
                data.WriteTo(stream);
                stream.Flush();
            }
            catch (Exception)
            {
                return SB_X509_ERROR_WRITE;
            }
            return 0;
        }

        private static string Alias(TElX509Certificate certificate, int index)
        {
            string name = certificate.Subject.CommonName;
            return (name.Length > 0 ? name : "certificate") + (index > 0 ? " " + index : "");
        }

        private static void Collect(List<TElX509Certificate> certificates, List<X509Certificate> seen, X509Certificate certificate, AsymmetricKeyParameter key)
        {
            if (!seen.Contains(certificate))
            {
                seen.Add(certificate);
                TElX509Certificate added = new TElX509Certificate();
                added.SetCertificate(certificate, key);
                certificates.Add(added);
            }
        }

        private static int ReadPem(Stream stream, string password, int count, ref X509Certificate certificate, ref AsymmetricKeyParameter key)
        {
            string text = Encoding.ASCII.GetString(KeyGen.ReadAll(stream, count));
            PemReader reader = new PemReader(new StringReader(text), new Passphrase(password));
            try
            {
                object read;
                while ((read = reader.ReadObject()) != null)
                {
                    AsymmetricCipherKeyPair pair = read as AsymmetricCipherKeyPair;
                    AsymmetricKeyParameter parameter = pair != null ? pair.Private : read as AsymmetricKeyParameter;
                    if (read is X509Certificate && certificate == null)
                    {
                        certificate = (X509Certificate)read;
                    }
                    else if (parameter != null && parameter.IsPrivate && key == null)
                    {
                        key = parameter;
                    }
                }
            }
            catch (Exception)
            {
                bool encrypted = text.Contains("Proc-Type: 4,ENCRYPTED") || text.Contains("-----BEGIN ENCRYPTED PRIVATE KEY-----");
                return encrypted ? SB_X509_ERROR_INVALID_PASSWORD : SB_X509_ERROR_INVALID_DATA;
            }
            return 0;
        }

        private static bool Matches(X509Certificate certificate, AsymmetricKeyParameter key)
        {
            AsymmetricKeyParameter derived = KeyGen.PublicOf(key);
            return derived == null || derived.Equals(certificate.GetPublicKey());
        }
    }

    public class TElX509CertificateChain
    {
        private readonly List<TElX509Certificate> certificates = new List<TElX509Certificate>();

        public bool Complete { get; private set; }

        public int Count
        {
            get { return certificates.Count; }
        }

        public TElX509Certificate get_Certificates(int index)
        {
            return certificates[index];
        }

        internal static TElX509CertificateChain Build(TElX509Certificate start, IList<TElX509Certificate> pool)
        {
            TElX509CertificateChain chain = new TElX509CertificateChain();
            TElX509Certificate current = start;
            while (current != null)
            {
                chain.certificates.Add(current);
                if (current.ValidateWithCA(current))
                {
                    chain.Complete = true;
                    break;
                }
                TElX509Certificate next = null;
                foreach (TElX509Certificate candidate in pool)
                {
                    if (!chain.certificates.Contains(candidate) && current.ValidateWithCA(candidate))
                    {
                        next = candidate;
                        break;
                    }
                }
                current = next;
            }
            return chain;
        }
    }
}

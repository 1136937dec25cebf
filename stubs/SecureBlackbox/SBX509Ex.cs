// Stand-in for SecureBlackbox unit SBX509Ex: generation of X.509 certificates, done by
// BouncyCastle.
using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.X509;
using SBAlgorithmIdentifier;
using SBUtils;
using SBX509;
using SecureBlackbox;

namespace SBX509Ex
{
    public class TElX509CertificateEx : TElX509Certificate
    {
        public TElX509CertificateEx()
        {
        }

        public TElX509CertificateEx(TSBComponentBase owner)
        {
        }

        public void SetSubject(TName name)
        {
            Subject = name;
        }

        public void SetIssuer(TName name)
        {
            Issuer = name;
        }

        public void Generate(TElAlgorithmIdentifier keyAlgorithm, TElAlgorithmIdentifier signatureAlgorithm, int bits)
        {
            AsymmetricCipherKeyPair pair;
            switch (keyAlgorithm.Oid)
            {
                case "1.2.840.113549.1.1.1":
                    pair = KeyGen.Rsa(bits);
                    break;
                case "1.2.840.10040.4.1":
                    pair = KeyGen.Dsa(bits);
                    break;
                default:
                    throw new ArgumentException("Unsupported key algorithm " + keyAlgorithm.Oid);
            }
            X509V3CertificateGenerator generator = new X509V3CertificateGenerator();
            generator.SetSerialNumber(new BigInteger(63, KeyGen.Random).Add(BigInteger.One));
            generator.SetIssuerDN(Issuer.ToX509Name());
            generator.SetSubjectDN(Subject.ToX509Name());
            generator.SetNotBefore(ValidFrom.ToUniversalTime());
            generator.SetNotAfter(ValidTo.ToUniversalTime());
            generator.SetPublicKey(pair.Public);
            string signatureName = SBConstants.__Global.GetAlgorithmNameByOID(signatureAlgorithm.AlgorithmOID);
            SetCertificate(generator.Generate(new Asn1SignatureFactory(signatureName, pair.Private, KeyGen.Random)), pair.Private);
        }
    }
}

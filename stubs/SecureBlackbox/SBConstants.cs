// Stand-in for SecureBlackbox unit SBConstants: the algorithm numbers, their object identifiers
// and names.
using System;
using Org.BouncyCastle.Asn1;

namespace SBConstants
{
    public static class __Global
    {
        internal const int SB_CERT_ALGORITHM_ID_RSA_ENCRYPTION = 0;
        internal const int SB_CERT_ALGORITHM_MD5_RSA_ENCRYPTION = 1;
        internal const int SB_CERT_ALGORITHM_SHA1_RSA_ENCRYPTION = 2;
        internal const int SB_CERT_ALGORITHM_ID_DSA = 3;
        internal const int SB_CERT_ALGORITHM_ID_DSA_SHA1 = 4;
        internal const int SB_CERT_ALGORITHM_EC = 5;
        internal const int SB_CERT_ALGORITHM_SHA224_RSA_ENCRYPTION = 7;
        internal const int SB_CERT_ALGORITHM_SHA256_RSA_ENCRYPTION = 8;
        internal const int SB_CERT_ALGORITHM_SHA384_RSA_ENCRYPTION = 9;
        internal const int SB_CERT_ALGORITHM_SHA512_RSA_ENCRYPTION = 10;
        internal const int SB_CERT_ALGORITHM_ID_DSA_SHA256 = 11;
        internal const int SB_CERT_ALGORITHM_ECDSA_SHA256 = 12;
        internal const int SB_CERT_ALGORITHM_ECDSA_SHA384 = 13;
        internal const int SB_CERT_ALGORITHM_ECDSA_SHA512 = 14;

        /// <summary>
        /// Only these fourteen algorithm numbers exist in this stub. SecureBlackbox's SBConstants
        /// defines many more.
        /// </summary>
        internal static readonly Tuple<int, string, string>[] Algorithms =
        {
            Tuple.Create(SB_CERT_ALGORITHM_ID_RSA_ENCRYPTION, "1.2.840.113549.1.1.1", "RSA"),
            Tuple.Create(SB_CERT_ALGORITHM_MD5_RSA_ENCRYPTION, "1.2.840.113549.1.1.4", "MD5withRSA"),
            Tuple.Create(SB_CERT_ALGORITHM_SHA1_RSA_ENCRYPTION, "1.2.840.113549.1.1.5", "SHA1withRSA"),
            Tuple.Create(SB_CERT_ALGORITHM_ID_DSA, "1.2.840.10040.4.1", "DSA"),
            Tuple.Create(SB_CERT_ALGORITHM_ID_DSA_SHA1, "1.2.840.10040.4.3", "SHA1withDSA"),
            Tuple.Create(SB_CERT_ALGORITHM_EC, "1.2.840.10045.2.1", "EC"),
            Tuple.Create(SB_CERT_ALGORITHM_SHA224_RSA_ENCRYPTION, "1.2.840.113549.1.1.14", "SHA224withRSA"),
            Tuple.Create(SB_CERT_ALGORITHM_SHA256_RSA_ENCRYPTION, "1.2.840.113549.1.1.11", "SHA256withRSA"),
            Tuple.Create(SB_CERT_ALGORITHM_SHA384_RSA_ENCRYPTION, "1.2.840.113549.1.1.12", "SHA384withRSA"),
            Tuple.Create(SB_CERT_ALGORITHM_SHA512_RSA_ENCRYPTION, "1.2.840.113549.1.1.13", "SHA512withRSA"),
            Tuple.Create(SB_CERT_ALGORITHM_ID_DSA_SHA256, "2.16.840.1.101.3.4.3.2", "SHA256withDSA"),
            Tuple.Create(SB_CERT_ALGORITHM_ECDSA_SHA256, "1.2.840.10045.4.3.2", "SHA256withECDSA"),
            Tuple.Create(SB_CERT_ALGORITHM_ECDSA_SHA384, "1.2.840.10045.4.3.3", "SHA384withECDSA"),
            Tuple.Create(SB_CERT_ALGORITHM_ECDSA_SHA512, "1.2.840.10045.4.3.4", "SHA512withECDSA")
        };

        public static string GetAlgorithmNameByOID(byte[] oid)
        {
            string dotted = OidToString(oid);
            foreach (Tuple<int, string, string> algorithm in Algorithms)
            {
                if (algorithm.Item2 == dotted)
                {
                    return algorithm.Item3;
                }
            }
            return dotted;
        }

        internal static byte[] OidToBytes(string dotted)
        {
            byte[] der = new DerObjectIdentifier(dotted).GetEncoded();
            byte[] contents = new byte[der.Length - 2];
            Array.Copy(der, 2, contents, 0, contents.Length);
            return contents;
        }

        internal static string OidToString(byte[] contents)
        {
            byte[] der = new byte[contents.Length + 2];
            der[0] = 0x06;
            der[1] = (byte)contents.Length;
            Array.Copy(contents, 0, der, 2, contents.Length);
            return DerObjectIdentifier.GetInstance(der).Id;
        }
    }
}

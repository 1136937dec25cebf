// Stand-in for SecureBlackbox: the SecureBlackbox namespace itself and the key generation and
// stream helpers that the stand-in units share, all done by BouncyCastle.
using System;
using System.IO;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace SecureBlackbox
{
    internal static class KeyGen
    {
        public static readonly SecureRandom Random = new SecureRandom();

        public static AsymmetricCipherKeyPair Rsa(int bits)
        {
            RsaKeyPairGenerator gen = new RsaKeyPairGenerator();
            gen.Init(new RsaKeyGenerationParameters(BigInteger.ValueOf(65537), Random, bits, 100));
            return gen.GenerateKeyPair();
        }

        public static AsymmetricCipherKeyPair Dsa(int bits)
        {
            if (bits < 1024 || bits % 64 != 0)
            {
                throw new ArgumentException("DSA key size must be a multiple of 64 bits, 1024 or more");
            }
            BigInteger q = BigInteger.ProbablePrime(bits == 1024 ? 160 : 256, Random);
            BigInteger twoQ = q.ShiftLeft(1);
            BigInteger p;
            do
            {
                BigInteger x = new BigInteger(bits, Random).SetBit(bits - 1);
                p = x.Subtract(x.Mod(twoQ)).Add(BigInteger.One);
            }
            while (p.BitLength != bits || !p.IsProbablePrime(100));
            BigInteger e = p.Subtract(BigInteger.One).Divide(q);
            BigInteger h = BigInteger.Two;
            BigInteger g;
            while ((g = h.ModPow(e, p)).Equals(BigInteger.One))
            {
                h = h.Add(BigInteger.One);
            }
            DsaKeyPairGenerator gen = new DsaKeyPairGenerator();
            gen.Init(new DsaKeyGenerationParameters(Random, new DsaParameters(p, q, g)));
            return gen.GenerateKeyPair();
        }

        public static AsymmetricCipherKeyPair ElGamal(int bits)
        {
            DHParameters group;
            switch (bits)
            {
                case 1024: group = DHStandardGroups.rfc2409_1024; break;
                case 1536: group = DHStandardGroups.rfc3526_1536; break;
                case 2048: group = DHStandardGroups.rfc3526_2048; break;
                case 3072: group = DHStandardGroups.rfc3526_3072; break;
                case 4096: group = DHStandardGroups.rfc3526_4096; break;
                default: throw new ArgumentException("ElGamal key size must be 1024, 1536, 2048, 3072 or 4096 bits");
            }
            ElGamalKeyPairGenerator gen = new ElGamalKeyPairGenerator();
            gen.Init(new ElGamalKeyGenerationParameters(Random, new ElGamalParameters(group.P, group.G)));
            return gen.GenerateKeyPair();
        }

        public static AsymmetricKeyParameter PublicOf(AsymmetricKeyParameter key)
        {
            RsaPrivateCrtKeyParameters rsa = key as RsaPrivateCrtKeyParameters;
            DsaPrivateKeyParameters dsa = key as DsaPrivateKeyParameters;
            ECPrivateKeyParameters ec = key as ECPrivateKeyParameters;
            Ed25519PrivateKeyParameters ed = key as Ed25519PrivateKeyParameters;
            if (rsa != null)
            {
                return new RsaKeyParameters(false, rsa.Modulus, rsa.PublicExponent);
            }
            if (dsa != null)
            {
                return new DsaPublicKeyParameters(dsa.Parameters.G.ModPow(dsa.X, dsa.Parameters.P), dsa.Parameters);
            }
            if (ec != null)
            {
                return new ECPublicKeyParameters(ec.AlgorithmName, ec.Parameters.G.Multiply(ec.D).Normalize(), ec.Parameters);
            }
            return ed != null ? ed.GeneratePublicKey() : null;
        }

        public static int BitsOf(AsymmetricKeyParameter key)
        {
            RsaKeyParameters rsa = key as RsaKeyParameters;
            DsaKeyParameters dsa = key as DsaKeyParameters;
            ECKeyParameters ec = key as ECKeyParameters;
            if (rsa != null)
            {
                return rsa.Modulus.BitLength;
            }
            if (dsa != null)
            {
                return dsa.Parameters.P.BitLength;
            }
            if (ec != null)
            {
                return ec.Parameters.Curve.FieldSize;
            }
            return key is Ed25519PublicKeyParameters || key is Ed25519PrivateKeyParameters ? 256 : 0;
        }

        public static byte[] ReadAll(Stream stream, int count)
        {
            MemoryStream ms = new MemoryStream();
            byte[] buffer = new byte[8192];
            int left = count > 0 ? count : int.MaxValue;
            int n;
            while (left > 0 && (n = stream.Read(buffer, 0, Math.Min(buffer.Length, left))) > 0)
            {
                ms.Write(buffer, 0, n);
                left -= n;
            }
            return ms.ToArray();
        }
    }

    internal class Passphrase : Org.BouncyCastle.OpenSsl.IPasswordFinder
    {
        private readonly string value;

        public Passphrase(string value)
        {
            this.value = value ?? "";
        }

        public char[] GetPassword()
        {
            return value.ToCharArray();
        }
    }
}

// Stand-in for SecureBlackbox unit SBPGPKeys: OpenPGP keys, user IDs, signatures and keyrings,
// with key generation, done by BouncyCastle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Org.BouncyCastle.Bcpg;
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Bcpg.Sig;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Utilities;
using SBPGPEntities;
using SBPGPUtils;
using SecureBlackbox;

namespace SBPGPKeys
{
    public class TElPGPSignature
    {
        internal PgpSignature Signature;
        internal readonly List<TElPGPSignatureSubpacket> Extensions = new List<TElPGPSignatureSubpacket>();
        private readonly List<TSBPGPSignatureExtension> kinds = new List<TSBPGPSignatureExtension>();

        public TElPGPSignature()
        {
        }

        internal TElPGPSignature(PgpSignature signature)
        {
            Signature = signature;
        }

        public void AddExtension(TSBPGPSignatureExtension extension, bool hashed, bool critical)
        {
            TElPGPSignatureSubpacket subpacket;
            switch (extension)
            {
                case TSBPGPSignatureExtension.seKeyFlags:
                    subpacket = new TElPGPKeyFlagsSignatureSubpacket();
                    break;
                case TSBPGPSignatureExtension.seFeatures:
                    subpacket = new TElPGPFeaturesSignatureSubpacket();
                    break;
                default:
                    subpacket = new TElPGPKeyExpirationTimeSignatureSubpacket();
                    break;
            }
            subpacket.Hashed = hashed;
            subpacket.Critical = critical;
            Extensions.Add(subpacket);
            kinds.Add(extension);
        }

        public TElPGPSignatureSubpacket GetExtensionByType(TSBPGPSignatureExtension extension, int index)
        {
            for (int i = 0; i < Extensions.Count; i++)
            {
                if (kinds[i] == extension && index-- == 0)
                {
                    return Extensions[i];
                }
            }
            return null;
        }

        internal static void Write(BcpgOutputStream output, List<TElPGPSignature> signatures, bool withSignatures)
        {
            foreach (TElPGPSignature signature in signatures)
            {
                if (withSignatures && signature.Signature != null)
                {
                    signature.Signature.Encode(output);
                }
            }
        }
    }

    public class TElPGPUserID
    {
        internal readonly byte[] RawName;
        internal readonly List<TElPGPSignature> Signatures = new List<TElPGPSignature>();

        internal TElPGPUserID(byte[] rawName)
        {
            RawName = rawName;
        }

        public string Name
        {
            get { return Encoding.UTF8.GetString(RawName); }
        }

        public void AddSignature(TElPGPSignature signature)
        {
            Signatures.Add(signature);
        }

        public void RemoveSignature(int index)
        {
            Signatures.RemoveAt(index);
        }
    }

    public class TElPGPCustomPublicKey
    {
        internal readonly PgpPublicKey Key;
        internal readonly List<TElPGPSignature> Signatures = new List<TElPGPSignature>();

        internal TElPGPCustomPublicKey(PgpPublicKey key)
        {
            Key = key;
            foreach (PgpSignature signature in key.GetKeySignatures())
            {
                Signatures.Add(new TElPGPSignature(signature));
            }
        }

        public int PublicKeyAlgorithm
        {
            get { return (int)Key.Algorithm; }
        }

        public int BitsInKey
        {
            get { return Key.BitStrength; }
        }

        public int KeyHashAlgorithm
        {
            get { return (int)(Key.Version <= 3 ? HashAlgorithmTag.MD5 : HashAlgorithmTag.Sha1); }
        }

        public DateTime Timestamp
        {
            get { return Key.CreationTime.ToLocalTime(); }
        }

        public byte[] KeyID()
        {
            byte[] id = new byte[8];
            for (int i = 0; i < 8; i++)
            {
                id[i] = (byte)(Key.KeyId >> (56 - 8 * i));
            }
            return id;
        }

        public byte[] KeyFP()
        {
            return Key.GetFingerprint();
        }

        public void AddSignature(TElPGPSignature signature)
        {
            Signatures.Add(signature);
        }

        public void RemoveSignature(int index)
        {
            Signatures.RemoveAt(index);
        }

        internal bool HasFingerprint(byte[] fingerprint)
        {
            return Arrays.AreEqual(Key.GetFingerprint(), fingerprint);
        }
    }

    public class TElPGPPublicSubkey : TElPGPCustomPublicKey
    {
        internal readonly TElPGPPublicKey Owner;

        internal TElPGPPublicSubkey(PgpPublicKey key, TElPGPPublicKey owner) : base(key)
        {
            Owner = owner;
        }
    }

    public class TElPGPPublicKey : TElPGPCustomPublicKey
    {
        internal readonly List<TElPGPUserID> UserIDs = new List<TElPGPUserID>();
        internal readonly List<TElPGPPublicSubkey> Subkeys = new List<TElPGPPublicSubkey>();

        private TElPGPPublicKey(PgpPublicKey key) : base(key)
        {
            foreach (byte[] rawId in key.GetRawUserIds())
            {
                TElPGPUserID userId = new TElPGPUserID(rawId);
                foreach (PgpSignature signature in key.GetSignaturesForId(rawId))
                {
                    userId.Signatures.Add(new TElPGPSignature(signature));
                }
                UserIDs.Add(userId);
            }
        }

        public TElPGPSecretKey SecretKey { get; internal set; }

        public int UserIDCount
        {
            get { return UserIDs.Count; }
        }

        public int SubkeyCount
        {
            get { return Subkeys.Count; }
        }

        public int Expires
        {
            get
            {
                PgpSignature latest = null;
                foreach (TElPGPUserID userId in UserIDs)
                {
                    foreach (TElPGPSignature signature in userId.Signatures)
                    {
                        PgpSignature candidate = signature.Signature;
                        if (candidate != null && candidate.KeyId == Key.KeyId && candidate.SignatureType >= PgpSignature.DefaultCertification
                            && candidate.SignatureType <= PgpSignature.PositiveCertification && (latest == null || candidate.CreationTime > latest.CreationTime))
                        {
                            latest = candidate;
                        }
                    }
                }
                PgpSignatureSubpacketVector hashed = latest != null ? latest.GetHashedSubPackets() : null;
                return hashed != null ? (int)((hashed.GetKeyExpirationTime() + 43200) / 86400) : 0;
            }
        }

        public TElPGPUserID get_UserIDs(int index)
        {
            return index < UserIDs.Count ? UserIDs[index] : null;
        }

        public TElPGPPublicSubkey get_Subkeys(int index)
        {
            return Subkeys[index];
        }

        public void SaveToFile(string fileName, bool armor)
        {
            TElPGPKeyring.WriteFile(fileName, armor, output => Encode(output, true));
        }

        internal static TElPGPPublicKey Create(IEnumerable<PgpPublicKey> keys)
        {
            TElPGPPublicKey result = null;
            foreach (PgpPublicKey key in keys)
            {
                if (result == null)
                {
                    result = new TElPGPPublicKey(key);
                }
                else
                {
                    result.Subkeys.Add(new TElPGPPublicSubkey(key, result));
                }
            }
            return result;
        }

        internal void Encode(Stream stream, bool withSignatures)
        {
            BcpgOutputStream output = new BcpgOutputStream(stream);
            output.WritePacket(Key.PublicKeyPacket);
            TElPGPSignature.Write(output, Signatures, withSignatures);
            foreach (TElPGPUserID userId in UserIDs)
            {
                output.WritePacket(new UserIdPacket(userId.RawName));
                TElPGPSignature.Write(output, userId.Signatures, withSignatures);
            }
            foreach (TElPGPPublicSubkey subkey in Subkeys)
            {
                output.WritePacket(subkey.Key.PublicKeyPacket);
                TElPGPSignature.Write(output, subkey.Signatures, withSignatures);
            }
            output.Flush();
        }
    }

    public class TElPGPCustomSecretKey
    {
        internal PgpSecretKey Key;

        public TElPGPCustomSecretKey()
        {
            Passphrase = "";
        }

        public string Passphrase { get; set; }

        internal virtual TElPGPCustomPublicKey OwnPublicKey
        {
            get { return null; }
        }

        public byte[] KeyID()
        {
            return OwnPublicKey.KeyID();
        }

        public void Sign(TElPGPCustomPublicKey key, TElPGPSignature signature, TElPGPSignature embeddedSignature)
        {
            TElPGPPublicSubkey subkey = key as TElPGPPublicSubkey;
            TElPGPPublicSubkey ownSubkey = OwnPublicKey as TElPGPPublicSubkey;
            if (subkey != null)
            {
                signature.Signature = Certify(PgpSignature.SubkeyBinding, signature, embeddedSignature, false,
                    generator => generator.GenerateCertification(subkey.Owner.Key, subkey.Key));
            }
            else if (ownSubkey != null && key == ownSubkey.Owner)
            {
                signature.Signature = Certify(PgpSignature.PrimaryKeyBinding, signature, embeddedSignature, false,
                    generator => generator.GenerateCertification(key.Key, ownSubkey.Key));
            }
            else
            {
                signature.Signature = Certify(PgpSignature.DirectKey, signature, embeddedSignature, false,
                    generator => generator.GenerateCertification(key.Key));
            }
        }

        internal PgpSignature Certify(int type, TElPGPSignature signature, TElPGPSignature embeddedSignature, bool preferences,
            Func<PgpSignatureGenerator, PgpSignature> generate)
        {
            PgpSignatureSubpacketGenerator hashed = new PgpSignatureSubpacketGenerator();
            PgpSignatureSubpacketGenerator unhashed = new PgpSignatureSubpacketGenerator();
            foreach (TElPGPSignatureSubpacket subpacket in signature.Extensions)
            {
                subpacket.WriteTo(subpacket.Hashed ? hashed : unhashed);
            }
            if (embeddedSignature != null && embeddedSignature.Signature != null)
            {
                hashed.AddEmbeddedSignature(false, embeddedSignature.Signature);
            }
            if (preferences)
            {
                SetPreferences(hashed);
            }
            hashed.SetIssuerFingerprint(false, Key);
            PgpSignatureGenerator generator = new PgpSignatureGenerator(Key.PublicKey.Algorithm, HashAlgorithmTag.Sha256);
            generator.InitSign(type, Key.ExtractPrivateKey(Passphrase.ToCharArray()), KeyGen.Random);
            generator.SetHashedSubpackets(hashed.Generate());
            generator.SetUnhashedSubpackets(unhashed.Generate());
            return generate(generator);
        }

        internal static void SetPreferences(PgpSignatureSubpacketGenerator hashed)
        {
            hashed.SetPreferredSymmetricAlgorithms(false, new[]
            {
                (int)SymmetricKeyAlgorithmTag.Aes256, (int)SymmetricKeyAlgorithmTag.Aes192, (int)SymmetricKeyAlgorithmTag.Aes128,
                (int)SymmetricKeyAlgorithmTag.Cast5, (int)SymmetricKeyAlgorithmTag.TripleDes
            });
            hashed.SetPreferredHashAlgorithms(false, new[]
            {
                (int)HashAlgorithmTag.Sha256, (int)HashAlgorithmTag.Sha384, (int)HashAlgorithmTag.Sha512, (int)HashAlgorithmTag.Sha224,
                (int)HashAlgorithmTag.Sha1
            });
            hashed.SetPreferredCompressionAlgorithms(false, new[]
            {
                (int)CompressionAlgorithmTag.ZLib, (int)CompressionAlgorithmTag.BZip2, (int)CompressionAlgorithmTag.Zip
            });
        }
    }

    public class TElPGPSecretSubkey : TElPGPCustomSecretKey
    {
        internal TElPGPSecretSubkey(PgpSecretKey key, TElPGPPublicSubkey publicKey)
        {
            Key = key;
            PublicKey = publicKey;
        }

        public TElPGPPublicSubkey PublicKey { get; private set; }

        internal override TElPGPCustomPublicKey OwnPublicKey
        {
            get { return PublicKey; }
        }
    }

    public class TElPGPSecretKey : TElPGPCustomSecretKey
    {
        private readonly List<TElPGPSecretSubkey> subkeys = new List<TElPGPSecretSubkey>();
        private PgpSecretKeyRing ring;

        public TElPGPPublicKey PublicKey { get; private set; }

        public int SubkeyCount
        {
            get { return subkeys.Count; }
        }

        internal override TElPGPCustomPublicKey OwnPublicKey
        {
            get { return PublicKey; }
        }

        public TElPGPSecretSubkey get_Subkeys(int index)
        {
            return subkeys[index];
        }

        public void Generate(string passphrase, int bits, int algorithm, string userId, bool encryptionSubkey, int expirationDays)
        {
            Generate(passphrase, bits, algorithm, encryptionSubkey ? bits : 0, algorithm == (int)PublicKeyAlgorithmTag.Dsa
                ? (int)PublicKeyAlgorithmTag.ElGamalEncrypt : algorithm, userId, expirationDays);
        }

        public void Generate(string passphrase, int keyBits, int keyAlgorithm, int subkeyBits, int subkeyAlgorithm, string userId, int expirationDays)
        {
            DateTime now = DateTime.UtcNow;
            PgpKeyPair master = NewKeyPair(keyAlgorithm, keyBits, now, true);
            PgpSignatureSubpacketGenerator hashed = new PgpSignatureSubpacketGenerator();
            int flags = PgpKeyFlags.CanCertify | PgpKeyFlags.CanSign;
            hashed.SetKeyFlags(false, subkeyBits > 0 || !master.PublicKey.IsEncryptionKey
                ? flags : flags | PgpKeyFlags.CanEncryptCommunications | PgpKeyFlags.CanEncryptStorage);
            hashed.SetFeature(false, Features.FEATURE_MODIFICATION_DETECTION);
            SetPreferences(hashed);
            if (expirationDays > 0)
            {
                hashed.SetKeyExpirationTime(false, expirationDays * 86400L);
            }
            bool protect = !string.IsNullOrEmpty(passphrase);
            PgpKeyRingGenerator generator = new PgpKeyRingGenerator(PgpSignature.PositiveCertification, master, userId,
                protect ? SymmetricKeyAlgorithmTag.Aes256 : SymmetricKeyAlgorithmTag.Null, HashAlgorithmTag.Sha256,
                (passphrase ?? "").ToCharArray(), true, hashed.Generate(), null, KeyGen.Random);
            if (subkeyBits > 0)
            {
                PgpSignatureSubpacketGenerator subkeyHashed = new PgpSignatureSubpacketGenerator();
                subkeyHashed.SetKeyFlags(false, PgpKeyFlags.CanEncryptCommunications | PgpKeyFlags.CanEncryptStorage);
                if (expirationDays > 0)
                {
                    subkeyHashed.SetKeyExpirationTime(false, expirationDays * 86400L);
                }
                generator.AddSubKey(NewKeyPair(subkeyAlgorithm, subkeyBits, now, false), subkeyHashed.Generate(), null, HashAlgorithmTag.Sha256);
            }
            Attach(generator.GenerateSecretKeyRing(), TElPGPPublicKey.Create(generator.GeneratePublicKeyRing().GetPublicKeys()));
            Passphrase = passphrase ?? "";
            foreach (TElPGPSecretSubkey subkey in subkeys)
            {
                subkey.Passphrase = Passphrase;
            }
        }

        public void Sign(TElPGPPublicKey key, TElPGPUserID userId, TElPGPSignature signature, int certificationType)
        {
            if (certificationType < 0 || certificationType > 3)
            {
                throw new ArgumentOutOfRangeException("certificationType");
            }
            signature.Signature = Certify(PgpSignature.PositiveCertification - certificationType, signature, null, key.Key.KeyId == Key.KeyId,
                generator => generator.GenerateCertification(userId.Name, key.Key));
        }

        internal void Attach(PgpSecretKeyRing secretRing, TElPGPPublicKey publicKey)
        {
            ring = secretRing;
            Key = secretRing.GetSecretKey();
            PublicKey = publicKey;
            publicKey.SecretKey = this;
            subkeys.Clear();
            foreach (PgpSecretKey key in secretRing.GetSecretKeys())
            {
                if (key.KeyId != Key.KeyId)
                {
                    TElPGPPublicSubkey publicSubkey = publicKey.Subkeys.Find(candidate => candidate.Key.KeyId == key.KeyId);
                    if (publicSubkey == null)
                    {
                        publicSubkey = new TElPGPPublicSubkey(key.PublicKey, publicKey);
                        publicKey.Subkeys.Add(publicSubkey);
                    }
                    subkeys.Add(new TElPGPSecretSubkey(key, publicSubkey));
                }
            }
        }

        internal void Encode(Stream output, bool withSignatures)
        {
            MemoryStream publicPart = new MemoryStream();
            PublicKey.Encode(publicPart, withSignatures);
            PgpSecretKeyRing.ReplacePublicKeys(ring, new PgpPublicKeyRing(publicPart.ToArray())).Encode(output);
        }

        private static PgpKeyPair NewKeyPair(int algorithm, int bits, DateTime time, bool primary)
        {
            switch (algorithm)
            {
                case (int)PublicKeyAlgorithmTag.RsaGeneral:
                    return new PgpKeyPair(PublicKeyAlgorithmTag.RsaGeneral, KeyGen.Rsa(bits), time);
                case (int)PublicKeyAlgorithmTag.Dsa:
                    return new PgpKeyPair(PublicKeyAlgorithmTag.Dsa, KeyGen.Dsa(bits), time);
                case (int)PublicKeyAlgorithmTag.ElGamalEncrypt:
                    if (!primary)
                    {
                        return new PgpKeyPair(PublicKeyAlgorithmTag.ElGamalEncrypt, KeyGen.ElGamal(bits), time);
                    }
                    break;
            }
            throw new NotSupportedException("Unsupported " + (primary ? "key" : "subkey") + " algorithm " + algorithm);
        }
    }

    public class TElPGPKeyring
    {
        private readonly List<TElPGPPublicKey> publicKeys = new List<TElPGPPublicKey>();
        private readonly List<TElPGPSecretKey> secretKeys = new List<TElPGPSecretKey>();

        public int PublicCount
        {
            get { return publicKeys.Count; }
        }

        public int SecretCount
        {
            get { return secretKeys.Count; }
        }

        public IList<TElPGPPublicKey> PublicKeys
        {
            get { return publicKeys.AsReadOnly(); }
        }

        public IList<TElPGPSecretKey> SecretKeys
        {
            get { return secretKeys.AsReadOnly(); }
        }

        public bool SaveSecretKeySignatures { get; set; }

        public TElPGPPublicKey get_PublicKeys(int index)
        {
            return publicKeys[index];
        }

        public void Load(string publicKeysFile, string secretKeysFile, bool clear)
        {
            if (clear)
            {
                publicKeys.Clear();
                secretKeys.Clear();
            }
            bool found = false;
            foreach (string fileName in new[] { publicKeysFile, secretKeysFile })
            {
                if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
                {
                    found = true;
                    using (Stream input = File.OpenRead(fileName))
                    {
                        if (input.Length > 0)
                        {
                            Read(PgpUtilities.GetDecoderStream(input));
                        }
                    }
                }
            }
            if (!found)
            {
                throw new FileNotFoundException("Keyring file not found", publicKeysFile);
            }
        }

        public void Save(string publicKeysFile, string secretKeysFile, bool armor)
        {
            WriteFile(publicKeysFile, armor, output => publicKeys.ForEach(key => key.Encode(output, true)));
            WriteFile(secretKeysFile, armor, output => secretKeys.ForEach(key => key.Encode(output, SaveSecretKeySignatures)));
        }

        public void AddSecretKey(TElPGPSecretKey key)
        {
            secretKeys.RemoveAll(candidate => candidate.PublicKey.HasFingerprint(key.PublicKey.KeyFP()));
            publicKeys.RemoveAll(candidate => candidate.HasFingerprint(key.PublicKey.KeyFP()));
            secretKeys.Add(key);
            publicKeys.Add(key.PublicKey);
        }

        public void RemovePublicKey(TElPGPPublicKey key, bool removeSecretKey)
        {
            publicKeys.RemoveAll(candidate => candidate.HasFingerprint(key.KeyFP()));
            if (removeSecretKey)
            {
                secretKeys.RemoveAll(candidate => candidate.PublicKey.HasFingerprint(key.KeyFP()));
            }
        }

        public TElPGPCustomPublicKey FindPublicKeyByFP(byte[] fingerprint)
        {
            foreach (TElPGPPublicKey key in publicKeys)
            {
                if (key.HasFingerprint(fingerprint))
                {
                    return key;
                }
                TElPGPPublicSubkey subkey = key.Subkeys.Find(candidate => candidate.HasFingerprint(fingerprint));
                if (subkey != null)
                {
                    return subkey;
                }
            }
            return null;
        }

        public TElPGPCustomSecretKey FindSecretKeyByFP(byte[] fingerprint)
        {
            foreach (TElPGPSecretKey key in secretKeys)
            {
                if (key.PublicKey.HasFingerprint(fingerprint))
                {
                    return key;
                }
                for (int i = 0; i < key.SubkeyCount; i++)
                {
                    if (key.get_Subkeys(i).PublicKey.HasFingerprint(fingerprint))
                    {
                        return key.get_Subkeys(i);
                    }
                }
            }
            return null;
        }

        internal static void WriteFile(string fileName, bool armor, Action<Stream> write)
        {
            MemoryStream data = new MemoryStream();
            write(data);
            using (Stream file = File.Create(fileName))
            {
                if (!armor || data.Length == 0)
                {
                    data.WriteTo(file);
                    return;
                }
                using (ArmoredOutputStream armored = new ArmoredOutputStream(file))
                {
                    data.WriteTo(armored);
                }
            }
        }

        private void Read(Stream input)
        {
            PgpObjectFactory factory = new PgpObjectFactory(input);
            object item;
            while ((item = factory.NextPgpObject()) != null)
            {
                PgpPublicKeyRing publicRing = item as PgpPublicKeyRing;
                PgpSecretKeyRing secretRing = item as PgpSecretKeyRing;
                if (publicRing != null && FindPublicKeyByFP(publicRing.GetPublicKey().GetFingerprint()) == null)
                {
                    publicKeys.Add(TElPGPPublicKey.Create(publicRing.GetPublicKeys()));
                }
                else if (secretRing != null && FindSecretKeyByFP(secretRing.GetPublicKey().GetFingerprint()) == null)
                {
                    byte[] fingerprint = secretRing.GetPublicKey().GetFingerprint();
                    TElPGPPublicKey publicKey = publicKeys.Find(candidate => candidate.HasFingerprint(fingerprint));
                    if (publicKey == null)
                    {
                        publicKey = TElPGPPublicKey.Create(secretRing.GetPublicKeys());
                        publicKeys.Add(publicKey);
                    }
                    TElPGPSecretKey secretKey = new TElPGPSecretKey();
                    secretKey.Attach(secretRing, publicKey);
                    secretKeys.Add(secretKey);
                }
            }
        }
    }
}

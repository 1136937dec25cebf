// Stand-in for SecureBlackbox unit SBSSHKeyStorage: SSH key generation, PEM private key files and
// OpenSSH / SSH2 (RFC 4716) public keys, done by BouncyCastle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Utilities;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Security;
using SBTypes;
using SBUtils;
using SecureBlackbox;

namespace SBSSHKeyStorage
{
    public enum TSBSSHKeyFormat
    {
        kfOpenSSH,
        kfIETF
    }

    public class TElSSHKey
    {
        internal const int SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY = 0x0D01;
        internal const int SB_ERROR_SSHKEY_INVALID_PRIVATE_KEY = 0x0D02;
        internal const int SB_ERROR_SSHKEY_READ_FILE = 0x0D03;
        internal const int SB_ERROR_SSHKEY_WRITE_FILE = 0x0D04;
        internal const int SB_ERROR_SSHKEY_ALGORITHM_UNSUPPORTED = 0x0D05;
        internal const int SB_ERROR_SSHKEY_INTERNAL_ERROR = 0x0D06;
        internal const int SB_ERROR_SSHKEY_BUFFER_TOO_SMALL = 0x0D07;
        internal const int SB_ERROR_SSHKEY_NO_PRIVATE_KEY = 0x0D08;
        internal const int SB_ERROR_SSHKEY_INVALID_PASSPHRASE = 0x0D09;
        internal const int SB_ERROR_SSHKEY_PEM_ALGORITHM_UNSUPPORTED = 0x0D0A;

        private const int ALGORITHM_RSA = 0;
        private const int ALGORITHM_DSS = 1;
        private const int ALGORITHM_ECDSA = 2;
        private const int ALGORITHM_ED25519 = 3;

        private AsymmetricKeyParameter publicKey;
        private AsymmetricKeyParameter privateKey;
        private string comment = "";

        public TElSSHKey()
        {
            KeyFormat = TSBSSHKeyFormat.kfOpenSSH;
        }

        public TSBSSHKeyFormat KeyFormat { get; set; }


        public int Algorithm
        {
            get
            {
                if (publicKey is RsaKeyParameters)
                {
                    return ALGORITHM_RSA;
                }
                if (publicKey is DsaPublicKeyParameters)
                {
                    return ALGORITHM_DSS;
                }
                if (publicKey is ECPublicKeyParameters)
                {
                    return ALGORITHM_ECDSA;
                }
                return publicKey is Ed25519PublicKeyParameters ? ALGORITHM_ED25519 : -1;
            }
        }

        public int Bits
        {
            get { return publicKey != null ? KeyGen.BitsOf(publicKey) : 0; }
        }

        public TMessageDigest128 FingerprintMD5
        {
            get
            {
                TMessageDigest128 result = new TMessageDigest128();
                if (publicKey != null)
                {
                    byte[] md5 = DigestUtilities.CalculateDigest("MD5", OpenSshPublicKeyUtilities.EncodePublicKey(publicKey));
                    result.A = BitConverter.ToUInt32(md5, 0);
                    result.B = BitConverter.ToUInt32(md5, 4);
                    result.C = BitConverter.ToUInt32(md5, 8);
                    result.D = BitConverter.ToUInt32(md5, 12);
                }
                return result;
            }
        }

        public int Generate(int algorithm, int bits)
        {
            AsymmetricCipherKeyPair pair;
            try
            {
                switch (algorithm)
                {
                    case ALGORITHM_RSA:
                        pair = KeyGen.Rsa(bits);
                        break;
                    case ALGORITHM_DSS:
                        pair = KeyGen.Dsa(bits);
                        break;
                    default:
                        return SB_ERROR_SSHKEY_ALGORITHM_UNSUPPORTED;
                }
            }
            catch (ArgumentException)
            {
                return SB_ERROR_SSHKEY_ALGORITHM_UNSUPPORTED;
            }
            publicKey = pair.Public;
            privateKey = pair.Private;
            comment = "";
            return 0;
        }

        public int SavePrivateKey(string fileName, string passphrase)
        {
            if (privateKey == null)
            {
                return SB_ERROR_SSHKEY_NO_PRIVATE_KEY;
            }
            StringWriter text = new StringWriter();
            PemWriter pem = new PemWriter(text);
            if (string.IsNullOrEmpty(passphrase))
            {
                pem.WriteObject(privateKey);
            }
            else
            {
                pem.WriteObject(privateKey, "AES-128-CBC", passphrase.ToCharArray(), KeyGen.Random);
            }
            try
            {
                File.WriteAllText(fileName, text.ToString().Replace("\r\n", "\n"), Encoding.ASCII);
            }
            catch (Exception)
            {
                return SB_ERROR_SSHKEY_WRITE_FILE;
            }
            return 0;
        }

        public int LoadPrivateKey(string fileName, string passphrase)
        {
            string text;
            try
            {
                text = File.ReadAllText(fileName, Encoding.ASCII);
            }
            catch (Exception)
            {
                return SB_ERROR_SSHKEY_READ_FILE;
            }
            if (text.Contains("-----BEGIN OPENSSH PRIVATE KEY-----"))
            {
                return LoadOpenSshPrivateKey(text);
            }
            bool encrypted = text.Contains("Proc-Type: 4,ENCRYPTED") || text.Contains("-----BEGIN ENCRYPTED PRIVATE KEY-----");
            object read;
            try
            {
                read = new PemReader(new StringReader(text), new Passphrase(passphrase)).ReadObject();
            }
            catch (Exception)
            {
                return encrypted ? SB_ERROR_SSHKEY_INVALID_PASSPHRASE : SB_ERROR_SSHKEY_INVALID_PRIVATE_KEY;
            }
            AsymmetricCipherKeyPair pair = read as AsymmetricCipherKeyPair;
            AsymmetricKeyParameter key = pair != null ? pair.Private : read as AsymmetricKeyParameter;
            if (key == null || !key.IsPrivate)
            {
                return SB_ERROR_SSHKEY_INVALID_PRIVATE_KEY;
            }
            return SetPrivateKey(key, pair != null ? pair.Public : null);
        }

        public int LoadPublicKey(string fileName)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(fileName);
            }
            catch (Exception)
            {
                return SB_ERROR_SSHKEY_READ_FILE;
            }
            return LoadPublicKey(data, data.Length);
        }

        public int LoadPublicKey(byte[] buffer, int size)
        {
            if (buffer == null || size <= 0)
            {
                return SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY;
            }
            string text = Encoding.ASCII.GetString(buffer, 0, Math.Min(size, buffer.Length)).Trim();
            if (text.StartsWith("---- BEGIN SSH2 PUBLIC KEY ----"))
            {
                return LoadIetfPublicKey(text);
            }
            if (text.StartsWith("-----BEGIN "))
            {
                return LoadPemPublicKey(text);
            }
            string[] words = text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i + 1 < words.Length; i++)
            {
                if (words[i].StartsWith("ssh-") || words[i].StartsWith("ecdsa-"))
                {
                    return SetPublicBlob(words[i + 1], string.Join(" ", words, i + 2, words.Length - i - 2), words[i]);
                }
            }
            return SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY;
        }

        public int SavePublicKey(ref byte[] buffer, ref int size, TSBEOLMarker eol)
        {
            if (publicKey == null)
            {
                return SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY;
            }
            string newLine = eol == TSBEOLMarker.eolCRLF ? "\r\n" : eol == TSBEOLMarker.eolCR ? "\r" : eol == TSBEOLMarker.eolLF ? "\n" : "";
            byte[] blob = OpenSshPublicKeyUtilities.EncodePublicKey(publicKey);
            string body = Convert.ToBase64String(blob);
            string text;
            if (KeyFormat == TSBSSHKeyFormat.kfOpenSSH)
            {
                text = SshTypeName(blob) + " " + body + (comment.Length > 0 ? " " + comment : "") + newLine;
            }
            else
            {
                string lineBreak = newLine.Length > 0 ? newLine : "\n";
                StringBuilder sb = new StringBuilder("---- BEGIN SSH2 PUBLIC KEY ----" + lineBreak);
                if (comment.Length > 0)
                {
                    sb.Append("Comment: \"" + comment + "\"" + lineBreak);
                }
                for (int i = 0; i < body.Length; i += 70)
                {
                    sb.Append(body.Substring(i, Math.Min(70, body.Length - i)) + lineBreak);
                }
                text = sb.Append("---- END SSH2 PUBLIC KEY ----" + newLine).ToString();
            }
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            int capacity = size;
            size = bytes.Length;
            if (buffer == null || capacity < bytes.Length || buffer.Length < bytes.Length)
            {
                return SB_ERROR_SSHKEY_BUFFER_TOO_SMALL;
            }
            Array.Copy(bytes, buffer, bytes.Length);
            return 0;
        }

        private int LoadOpenSshPrivateKey(string text)
        {
            try
            {
                string body = Unarmor(text, "-----BEGIN OPENSSH PRIVATE KEY-----", "-----END OPENSSH PRIVATE KEY-----");
                AsymmetricKeyParameter key = OpenSshPrivateKeyUtilities.ParsePrivateKeyBlob(Convert.FromBase64String(body));
                return SetPrivateKey(key, null);
            }
            catch (InvalidOperationException)
            {
                return SB_ERROR_SSHKEY_PEM_ALGORITHM_UNSUPPORTED;
            }
            catch (Exception)
            {
                return SB_ERROR_SSHKEY_INVALID_PRIVATE_KEY;
            }
        }

        private int SetPrivateKey(AsymmetricKeyParameter key, AsymmetricKeyParameter pub)
        {
            pub = pub ?? KeyGen.PublicOf(key);
            if (pub == null)
            {
                return SB_ERROR_SSHKEY_ALGORITHM_UNSUPPORTED;
            }
            publicKey = pub;
            privateKey = key;
            comment = "";
            return 0;
        }

        private int LoadIetfPublicKey(string text)
        {
            string[] lines = text.Replace("\r", "").Split('\n');
            StringBuilder body = new StringBuilder();
            string headerComment = "";
            bool continued = false;
            for (int i = 1; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("---- END SSH2 PUBLIC KEY ----"))
                {
                    return SetPublicBlob(body.ToString(), headerComment, null);
                }
                bool header = continued || line.Contains(":");
                continued = header && line.EndsWith("\\");
                if (header)
                {
                    if (line.StartsWith("Comment:", StringComparison.OrdinalIgnoreCase))
                    {
                        headerComment = line.Substring(8).Trim().TrimEnd('\\').Trim('"');
                    }
                }
                else
                {
                    body.Append(line);
                }
            }
            return SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY;
        }

        private int LoadPemPublicKey(string text)
        {
            object read;
            try
            {
                read = new PemReader(new StringReader(text)).ReadObject();
            }
            catch (Exception)
            {
                return SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY;
            }
            AsymmetricCipherKeyPair pair = read as AsymmetricCipherKeyPair;
            AsymmetricKeyParameter key = pair != null ? pair.Public : read as AsymmetricKeyParameter;
            if (key == null || key.IsPrivate)
            {
                return SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY;
            }
            try
            {
                OpenSshPublicKeyUtilities.EncodePublicKey(key);
            }
            catch (Exception)
            {
                return SB_ERROR_SSHKEY_ALGORITHM_UNSUPPORTED;
            }
            publicKey = key;
            privateKey = null;
            comment = "";
            return 0;
        }

        private int SetPublicBlob(string base64, string keyComment, string typeName)
        {
            byte[] blob;
            try
            {
                blob = Convert.FromBase64String(base64);
            }
            catch (FormatException)
            {
                return SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY;
            }
            string blobType = SshTypeName(blob);
            if (blobType == null || (typeName != null && typeName != blobType))
            {
                return SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY;
            }
            if (!SupportedTypes.Contains(blobType))
            {
                return SB_ERROR_SSHKEY_ALGORITHM_UNSUPPORTED;
            }
            try
            {
                publicKey = OpenSshPublicKeyUtilities.ParsePublicKey(blob);
            }
            catch (Exception)
            {
                return SB_ERROR_SSHKEY_INVALID_PUBLIC_KEY;
            }
            privateKey = null;
            comment = keyComment;
            return 0;
        }

        private static readonly HashSet<string> SupportedTypes = new HashSet<string>
        {
            "ssh-rsa", "ssh-dss", "ssh-ed25519", "ecdsa-sha2-nistp256", "ecdsa-sha2-nistp384", "ecdsa-sha2-nistp521"
        };

        private static string SshTypeName(byte[] blob)
        {
            if (blob.Length < 4)
            {
                return null;
            }
            int length = (blob[0] << 24) | (blob[1] << 16) | (blob[2] << 8) | blob[3];
            if (length <= 0 || length > blob.Length - 4)
            {
                return null;
            }
            return Encoding.ASCII.GetString(blob, 4, length);
        }

        private static string Unarmor(string text, string begin, string end)
        {
            int start = text.IndexOf(begin) + begin.Length;
            int stop = text.IndexOf(end, start);
            return text.Substring(start, stop - start).Replace("\r", "").Replace("\n", "").Trim();
        }
    }
}

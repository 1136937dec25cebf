// Stand-in for the SecureBlackbox units that 002_SBAS2 reaches only after its licence check:
// SBMIME (headers, parts, multipart lists, message IDs, the charset converter), SBMIMEStream and
// SBMIMEEnc (memory and string streams, the transfer encodings), SBMD and SBSHA (digests),
// SBMIMEDateTime (RFC 822 dates), SBMessages (encryption and decryption) and SBSMIMESignatures
// (S/MIME signing and verifying). The check asks SBUtils for a licence that this stand-in never
// grants, so these members are never reached: each has its signature and throws
// NotSupportedException.
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using SBCustomCertStorage;
using SBMIMEStream;
using SBUtils;
using SecureBlackbox;

namespace SecureBlackbox
{
    internal static class Licence
    {
        public static NotSupportedException NotPassed()
        {
            return new NotSupportedException("Reached only after a SecureBlackbox licence check, which this stand-in never passes.");
        }
    }
}

namespace SBMIME
{
    public enum TElHeaderEncoding
    {
        heNone,
        heBase64,
        heQuotedPrintable,
        hePercent
    }

    public class TElMessageHeaderField
    {
        public string Value
        {
            get { throw Licence.NotPassed(); }
        }

        public void AddParam(string Name, string Value)
        {
            throw Licence.NotPassed();
        }

        public int GetParamIndexByName(string Name)
        {
            throw Licence.NotPassed();
        }

        public string GetParamValue(int Index)
        {
            throw Licence.NotPassed();
        }
    }

    public class TElMessageHeader
    {
        public TElMessageHeader()
        {
            throw Licence.NotPassed();
        }

        public long StreamPosBegin
        {
            get { throw Licence.NotPassed(); }
        }

        public long BodyLen
        {
            get { throw Licence.NotPassed(); }
        }

        public TElMessageHeaderField AddField(string Name, string Value, bool Parse)
        {
            throw Licence.NotPassed();
        }

        public TElMessageHeaderField GetField(string Name, int Index = 0)
        {
            throw Licence.NotPassed();
        }

        public int Parse(byte[] Buffer, ref int Position, ref byte[] Charset, bool ForceCharset)
        {
            throw Licence.NotPassed();
        }

        public int Assemble(ref byte[] Buffer, byte[] Charset, TElHeaderEncoding Encoding, object Options)
        {
            throw Licence.NotPassed();
        }
    }

    public class TElMessagePart
    {
        public TElMessagePart()
        {
            throw Licence.NotPassed();
        }

        public TElMessageHeader Header
        {
            get { throw Licence.NotPassed(); }
        }

        public long StreamPosBegin
        {
            get { throw Licence.NotPassed(); }
        }

        public long BodyLen
        {
            get { throw Licence.NotPassed(); }
        }

        public int PartsCount
        {
            get { throw Licence.NotPassed(); }
        }

        public TElMessagePart GetPart(int Index)
        {
            throw Licence.NotPassed();
        }

        public int Parse(TElMessageHeader Header, Stream Stream, byte[] Boundary, byte[] Charset, byte[] ParentBoundary, int Options, bool ForceCharset, bool HeaderOnly, bool KeepOriginal)
        {
            throw Licence.NotPassed();
        }
    }

    public class TElMultiPartList : TElMessagePart
    {
        public class MetaClass
        {
            public static MetaClass Instance
            {
                get { throw Licence.NotPassed(); }
            }

            public byte[] GenerateBoundary()
            {
                throw Licence.NotPassed();
            }
        }
    }

    public class TElMessage
    {
        public static string GenerateMessageID()
        {
            throw Licence.NotPassed();
        }
    }

    public class TElConverter
    {
        public TElConverter(string FromCharset, string ToCharset)
        {
            throw Licence.NotPassed();
        }

        public void ConvertToUnicode(byte[] Source, out string Dest, int Options)
        {
            throw Licence.NotPassed();
        }

        public void ConvertFromUnicode(string Source, out byte[] Dest, int Options)
        {
            throw Licence.NotPassed();
        }

        public void Convert(Stream Source, Stream Dest, int SourceOptions, int DestOptions)
        {
            throw Licence.NotPassed();
        }
    }
}

namespace SBMIMEStream
{
    public abstract class TElCustomStream : Stream
    {
        public override bool CanRead
        {
            get { throw Licence.NotPassed(); }
        }

        public override bool CanSeek
        {
            get { throw Licence.NotPassed(); }
        }

        public override bool CanWrite
        {
            get { throw Licence.NotPassed(); }
        }

        public override long Length
        {
            get { throw Licence.NotPassed(); }
        }

        public override long Position
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public override void Flush()
        {
            throw Licence.NotPassed();
        }

        public override int Read(byte[] Buffer, int Offset, int Count)
        {
            throw Licence.NotPassed();
        }

        public override long Seek(long Offset, SeekOrigin Origin)
        {
            throw Licence.NotPassed();
        }

        public override void SetLength(long Value)
        {
            throw Licence.NotPassed();
        }

        public override void Write(byte[] Buffer, int Offset, int Count)
        {
            throw Licence.NotPassed();
        }
    }

    public class TElMemoryStream : TElCustomStream
    {
        public TElMemoryStream()
        {
            throw Licence.NotPassed();
        }

        public long Size
        {
            get { throw Licence.NotPassed(); }
        }

        public byte[] Memory
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }
    }

    public class TAnsiStringStream : TElCustomStream
    {
        public TAnsiStringStream()
        {
            throw Licence.NotPassed();
        }

        public byte[] AnsiData
        {
            get { throw Licence.NotPassed(); }
        }
    }

    public class TWideStringStream : TElCustomStream
    {
        public TWideStringStream(string Data)
        {
            throw Licence.NotPassed();
        }
    }
}

namespace SBMIMEEnc
{
    public class TElMimeEncodingStream : TElCustomStream
    {
        public TElMimeEncodingStream(Stream Stream, long Size, int Options)
        {
            throw Licence.NotPassed();
        }
    }

    public class TEl7BitStream : TElMimeEncodingStream
    {
        public TEl7BitStream(Stream Stream, long Size, int Options) : base(Stream, Size, Options)
        {
        }
    }

    public class TEl8BitStream : TElMimeEncodingStream
    {
        public TEl8BitStream(Stream Stream, long Size, int Options) : base(Stream, Size, Options)
        {
        }
    }

    public class TElBinaryStream : TElMimeEncodingStream
    {
        public TElBinaryStream(Stream Stream, long Size, int Options) : base(Stream, Size, Options)
        {
        }
    }

    public class TElBase64Stream : TElMimeEncodingStream
    {
        public TElBase64Stream(Stream Stream, long Size, int Options) : base(Stream, Size, Options)
        {
        }
    }

    public class TElQuotedPrintableStream : TElMimeEncodingStream
    {
        public TElQuotedPrintableStream(Stream Stream, long Size, int Options) : base(Stream, Size, Options)
        {
        }
    }
}

namespace SBMD
{
    /// <summary>
    /// The context is an empty struct in this stub, unlike SecureBlackbox, where it carries the
    /// running MD5 state that InitializeMD5, HashMD5 and FinalizeMD5 pass along by reference.
    /// </summary>
    public struct TMD5Context
    {
    }

    public struct TMessageDigest128
    {
        public uint A;
        public uint B;
        public uint C;
        public uint D;
    }

    public static class __Global
    {
        public static void InitializeMD5(ref TMD5Context Context)
        {
            throw Licence.NotPassed();
        }

        public static void HashMD5(ref TMD5Context Context, byte[] Chunk, uint Size)
        {
            throw Licence.NotPassed();
        }

        public static TMessageDigest128 FinalizeMD5(ref TMD5Context Context)
        {
            throw Licence.NotPassed();
        }
    }
}

namespace SBSHA
{
    /// <summary>
    /// The context is an empty struct in this stub, unlike SecureBlackbox, where it carries the
    /// running SHA-1 state that InitializeSHA1, HashSHA1 and FinalizeSHA1 pass along by reference.
    /// </summary>
    public struct TSHA1Context
    {
    }

    public struct TMessageDigest160
    {
        public uint A;
        public uint B;
        public uint C;
        public uint D;
        public uint E;
    }

    public static class __Global
    {
        public static void InitializeSHA1(ref TSHA1Context Context)
        {
            throw Licence.NotPassed();
        }

        public static void HashSHA1(ref TSHA1Context Context, byte[] Chunk, uint Size)
        {
            throw Licence.NotPassed();
        }

        public static TMessageDigest160 FinalizeSHA1(ref TSHA1Context Context)
        {
            throw Licence.NotPassed();
        }
    }
}

namespace SBMIMEDateTime
{
    public static class __Global
    {
        public static byte[] LocalDateTimeToRFC822DateTimeString(DateTime Value)
        {
            throw Licence.NotPassed();
        }

        public static bool ParseRFC822TimeString(string Value, ref DateTime Result)
        {
            throw Licence.NotPassed();
        }
    }
}

namespace SBMessages
{
    public delegate void TSBCertIDsEvent(object Sender, ArrayList CertIDs);

    public class TElMessageProcessor
    {
        public TElMessageProcessor(Component Owner)
        {
            throw Licence.NotPassed();
        }

        public event TSBProgressEvent OnProgress;
    }

    public class TElMessageDecryptor : TElMessageProcessor
    {
        public TElMessageDecryptor(Component Owner) : base(Owner)
        {
        }

        public event TSBCertIDsEvent OnCertIDs;

        public TElCustomCertStorage CertStorage
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public int Decrypt(Stream Source, Stream Dest, long Size)
        {
            throw Licence.NotPassed();
        }
    }

    public class TElMessageEncryptor : TElMessageProcessor
    {
        public TElMessageEncryptor(Component Owner) : base(Owner)
        {
        }

        public TElCustomCertStorage CertStorage
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public int Algorithm
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public int BitsInKey
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public int Encrypt(Stream Source, Stream Dest, long Size)
        {
            throw Licence.NotPassed();
        }
    }
}

namespace SBSMIMESignatures
{
    public class TElSMIMEMessageSigner : SBMessages.TElMessageProcessor
    {
        public TElSMIMEMessageSigner(Component Owner) : base(Owner)
        {
        }

        public int HashAlgorithm
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public DateTime SigningTime
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public int SigningOptions
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public TElCustomCertStorage CertStorage
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public bool IncludeCertificates
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public bool UseUndefSize
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public byte[] DataHash
        {
            get { throw Licence.NotPassed(); }
        }

        public int Sign(Stream Data, Stream Signature, bool Detached, long Size)
        {
            throw Licence.NotPassed();
        }
    }

    public class TElSMIMEMessageVerifier : SBMessages.TElMessageProcessor
    {
        public TElSMIMEMessageVerifier(Component Owner) : base(Owner)
        {
        }

        public event SBMessages.TSBCertIDsEvent OnCertIDs;

        public TElCustomCertStorage CertStorage
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public int VerificationOptions
        {
            get { throw Licence.NotPassed(); }
            set { throw Licence.NotPassed(); }
        }

        public int HashAlgorithm
        {
            get { throw Licence.NotPassed(); }
        }

        public DateTime SigningTime
        {
            get { throw Licence.NotPassed(); }
        }

        public string ErrorInfo
        {
            get { throw Licence.NotPassed(); }
        }

        public int VerifyDetached(Stream Data, Stream Signature, long DataSize, long SignatureSize)
        {
            throw Licence.NotPassed();
        }
    }
}

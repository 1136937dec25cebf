/*
 * Reads and writes AS-style MIME messages whose body is plain, signed, encrypted, or signed and
 * then encrypted. Derived classes supply the format-specific signature, encryption and
 * receipt-request objects through factory methods. Save fills unset settings via ValidateSettings,
 * then writes headers built by AssembleHeader for a chosen set of header scopes plus the
 * transfer-encoded data, staging content in a temporary stream when it must be encrypted
 * afterwards. Load reverses this: DecodeHeader and DisassembleHeader read fields scope by scope,
 * an encrypted body is decrypted into a temporary stream, the signed part is located, digested and
 * verified, and the content is decoded into the caller's stream. Parsing problems go through
 * ProcessError, which records them, lets the OnError handler adjust them, and throws for critical
 * ones.
 */
using System;
using System.IO;
using System.Threading;
using System.ComponentModel;
using SBUtils;
using SBHTTPSClient;
using SBMIME;
using SBMIMEEnc;
using SBMIMEStream;
using SBMD;
using SBSHA;
using SBASUtils;
using Codes = SBASConstants.__Global;
using TSBUtils = SBUtils.__Global;
using TSBASUtils = SBASUtils.__Global;

namespace SBASCommon
{
    /// <summary>
    /// Abstract base holding the message-level settings shared by the save and load paths. It owns
    /// one encryption, one receipt-request and one signature object for its whole lifetime, and it
    /// forwards their events to its own.
    /// </summary>
    [ToolboxItem(false)]
    public abstract class TElASMessage : TSBControlBase
    {
        /// <summary>
        /// Charset used when assembling headers and parts. Empty until ValidateSettings substitutes
        /// DetectCharset's result; when loading, it is passed to the parsers unless CharsetMode is
        /// cmMessageDefined.
        /// </summary>
        protected internal string FCharset;
        /// <summary>
        /// cmMessageDefined makes DecodeHeader pass an empty charset, so the header's own
        /// declarations decide. cmUserDefined is additionally passed as a flag to every header and
        /// part parser call.
        /// </summary>
        protected internal TSBASCharsetMode FCharsetMode;
        /// <summary>
        /// Digest bytes from CalcContentDigest: 20 bytes for SHA-1, 16 for MD5. Clear empties it.
        /// </summary>
        protected internal byte[] FContentDigest;
        /// <summary>
        /// Algorithm that produced FContentDigest. CalcContentDigest sets it only after a digest
        /// completes.
        /// </summary>
        protected internal TSBASSignatureDigestAlgorithm FContentDigestAlgorithm;
        protected internal string FContentType;
        /// <summary>
        /// dteAuto means the encoding has not been chosen yet. ValidateSettings picks one on save,
        /// DecodeData falls back to binary on load, and DisassembleHeader resets to dteAuto before
        /// reading Content-Transfer-Encoding.
        /// </summary>
        protected internal TSBASDataTransferEncoding FDataEncoding;
        /// <summary>
        /// DateTime(0) is the unset value, because its ToOADate is 0. ValidateSettings replaces it
        /// with the current local time.
        /// </summary>
        protected internal DateTime FDate;
        protected internal TElASEncryption FEncryption;
        /// <summary>
        /// Every ProcessError call appends here, warnings included, so any recorded problem makes
        /// Load return false.
        /// </summary>
        protected internal TElASMessageErrorList FErrors;
        /// <summary>
        /// DateTime(0) means unset for both file times. An unset time suppresses the matching
        /// Content-Disposition parameter and the file time update in SetFileOptions.
        /// </summary>
        protected internal DateTime FFileCreated;
        protected internal DateTime FFileModified;
        protected internal string FFileName;
        protected internal TSBASHeaderTransferEncoding FHeaderEncoding;
        /// <summary>
        /// When true, DisassembleHeader skips the warnings for missing filename, creation-date and
        /// modification-date parameters. Dates that are present but fail to parse still warn.
        /// </summary>
        protected internal bool FIgnoreFileWarnings;
        /// <summary>
        /// ValidateSettings generates and quotes an ID when this is empty. On load it holds the
        /// Message-ID header value exactly as read.
        /// </summary>
        protected internal string FMessageID;
        protected internal TElASReceiptRequest FReceiptRequest;
        protected internal TElASSignature FSignature;
        protected internal string FSubject;
        /// <summary>
        /// Holds the result of the latest DoProgressCancel call. Save resets it at start, and the
        /// encode and decode paths test it after each long step to stop early.
        /// </summary>
        protected internal bool FCancelled;
        protected internal bool FDisposed;
        /// <summary>
        /// Handler fields behind the public events further down. Sub-object events reach them
        /// through the forwarding handler methods that the constructor wires up.
        /// </summary>
        protected internal TSBASMessageDecryptEvent FOnDecrypt;
        protected internal TSBASMessageDecryptEvent FOnDecryptIDs;
        protected internal TSBASMessageDecryptEvent FOnDecrypting;
        protected internal TSBASMessageErrorEvent FOnError;
        protected internal TSBASHeaderEvent FOnHeaderAssembled;
        protected internal TSBASHeaderEvent FOnHeaderParsed;
        protected internal SBUtils.TSBProgressEvent FOnProgress;
        protected internal TSBASStreamReleaseEvent FOnTempRelease;
        protected internal TSBASStreamRequestEvent FOnTempRequest;
        protected internal TSBASMessageSignEvent FOnSign;
        protected internal TSBASMessageSignEvent FOnSigning;
        protected internal TSBASProcessingStepStart FOnStepStart;
        protected internal TSBASMessageVerifyEvent FOnVerify;
        protected internal TSBASMessageVerifyEvent FOnVerifyIDs;
        protected internal TSBASMessageVerifyEvent FOnVerifying;

        /// <summary>
        /// Called once from the constructor. The returned object is owned by this message, receives
        /// the wired-up handlers, and is freed in Dispose.
        /// </summary>
        protected internal abstract TElASEncryption CreateEncryption();

        protected internal abstract TElASReceipt CreateReceipt();

        /// <summary>
        /// Called once from the constructor. The returned object gets its error handler wired to
        /// ReceiptRequestErrorHandler and is freed in Dispose.
        /// </summary>
        protected internal abstract TElASReceiptRequest CreateReceiptRequest();

        /// <summary>
        /// Called once from the constructor. Load casts the result to TElASSMIMESignature when
        /// reading a signed message, so an override must return that type for signed loads to work.
        /// </summary>
        protected internal abstract TElASSignature CreateSignature();

        /// <summary>
        /// Adds the header fields for each scope present in Scopes, so one call can cover several
        /// header levels. Fields the base class writes come first, then encryption and signature
        /// add theirs, and OnHeaderAssembled sees the finished header before EncodeHeader assembles
        /// it, so a handler can still edit fields.
        /// </summary>
        protected internal virtual void AssembleHeader(TElMessageHeader Header, TSBASHeaderScopes Scopes)
        {
            // Message scope covers the outermost header: date, ID, optional subject and receipt
            // request.
            if ((TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes)))
            {
                // The date is converted to UTC before HTTP-time formatting, so a local FDate is
                // written with the correct instant.
                Header.AddField("Date", SBHTTPSClient.__Global.DateTimeToHTTPTime(FDate.ToUniversalTime()), false);
                Header.AddField("Message-ID", FMessageID, false);
                if ((FSubject != null && FSubject.Length != 0))
                    Header.AddField("Subject", FSubject, false);
                // Receipt request fields are written only when the request is enabled.
                if (FReceiptRequest.Enabled) 
                    FReceiptRequest.Save(Header);
            }

            // Save calls ValidateSettings beforehand, so dteAuto has already been resolved to one
            // of the four encodings mapped below when this runs from Save.
            string Encoding = default;
            if ((TSBASHeaderScopes.op_In(TSBASHeaderScope.hsData, Scopes)))
            {
                if ((FContentType != null && FContentType.Length != 0))
                    Header.AddField("Content-Type", FContentType, false);
                // Disposition is always inline on output; DisassembleHeader accepts inline or
                // attachment when reading.
                TElMessageHeaderField Disposition = Header.AddField("Content-Disposition", "inline", false);
                if ((FFileName != null && FFileName.Length != 0))
                {
                    Disposition.AddParam("filename", FFileName);
                    // ToOADate is 0 only for the unset DateTime(0), so unset times are left out.
                    // Set times go out as UTC RFC 822 date strings.
                    if ((FFileCreated.ToOADate() != 0))
                        Disposition.AddParam("creation-date", TSBUtils.StringOfBytes(SBMIMEDateTime.__Global.LocalDateTimeToRFC822DateTimeString(FFileCreated.ToUniversalTime())));
                    if ((FFileModified.ToOADate() != 0))
                        Disposition.AddParam("modification-date", TSBUtils.StringOfBytes(SBMIMEDateTime.__Global.LocalDateTimeToRFC822DateTimeString(FFileModified.ToUniversalTime())));
                }
                
                // Maps the enum to the MIME token that DisassembleHeader maps back, for example
                // dteBase64 to base64.
                switch (FDataEncoding)
                {
                    case TSBASDataTransferEncoding.dte7Bit: Encoding = "7bit"; break;
                    case TSBASDataTransferEncoding.dte8Bit: Encoding = "8bit"; break;
                    case TSBASDataTransferEncoding.dteBinary: Encoding = "binary"; break;
                    case TSBASDataTransferEncoding.dteBase64: Encoding = "base64"; break;
                }
                
                Header.AddField("Content-Transfer-Encoding", Encoding, false);
            }

            // Sub-objects add their own fields for whichever scopes they handle, and only when
            // enabled.
            if (FEncryption.Enabled)
                FEncryption.AssembleHeader(Header, Scopes);
            if (FSignature.Enabled)
                FSignature.AssembleHeader(Header, Scopes);
            DoHeaderAssembled(Header, Scopes);
        }

        /// <summary>
        /// Hashes DataSize bytes from Data's current position in 8192-byte chunks with SHA-1 or
        /// MD5, stores the result in FContentDigest, and leaves the stream position where it was.
        /// Load calls it on the decrypted content and on the signed part.
        /// </summary>
        protected internal virtual void CalcContentDigest(TSBASSignatureDigestAlgorithm Algorithm, Stream Data, long DataSize)
        {
            // Saved so the finally block can rewind. Load reads the same range again after
            // digesting it, for example decoding the signed part.
            long Pos = Data.Position;
            byte[] DataBuffer = default;
            int reads = default;
            TMD5Context MD5Context = default;
            TSHA1Context SHA1Context = default;
            TMessageDigest128 MD128 = default;
            TMessageDigest160 MD160 = default;
            try
            {
                // A negative size means to the end of the stream: Length 10000 at Position 400
                // gives 9600 bytes.
                if (DataSize < 0)
                    DataSize = Data.Length - Pos;

                TSBUtils.SetLength(ref DataBuffer, 8192);
                // Any algorithm other than SHA-1 is hashed as MD5.
                if (Algorithm == TSBASSignatureDigestAlgorithm.sdaSHA1)
                    SBSHA.__Global.InitializeSHA1(ref SHA1Context);
                else
                    SBMD.__Global.InitializeMD5(ref MD5Context);
                // For 9600 bytes the loop reads 8192 and then 1408, subtracting the count actually
                // read each time.
                while ((DataSize > 0))
                {
                    reads = (int)TSBUtils.Min(8192, DataSize);
                    reads = Data.Read(DataBuffer, 0, reads);
                    if (Algorithm == TSBASSignatureDigestAlgorithm.sdaSHA1)
                        SBSHA.__Global.HashSHA1(ref SHA1Context, DataBuffer, (uint)reads);
                    else
                        SBMD.__Global.HashMD5(ref MD5Context, DataBuffer, (uint)reads);
                    DataSize -= reads;
                }
                if (Algorithm == TSBASSignatureDigestAlgorithm.sdaSHA1)
                {
                    MD160 = SBSHA.__Global.FinalizeSHA1(ref SHA1Context);
                    FContentDigest = TSBUtils.StructureToByteArray(MD160);
                }
                else
                {
                    MD128 = SBMD.__Global.FinalizeMD5(ref MD5Context);
                    FContentDigest = TSBUtils.StructureToByteArray(MD128);
                }
                // Recorded only after the digest finishes; an exception leaves the previous
                // algorithm and digest in place.
                FContentDigestAlgorithm = Algorithm;
            }
            finally
            {
                Data.Position = Pos;
            }
        }

        /// <summary>
        /// Decodes Size bytes of transfer-encoded body starting at Start in Source and writes the
        /// decoded bytes to Dest, reporting progress and honoring cancellation through the shared
        /// FCancelled flag.
        /// </summary>
        protected internal virtual void DecodeData(Stream Source, long Start, long Size, Stream Dest)
        {
            // A message read without a usable Content-Transfer-Encoding is treated as binary. This
            // also changes the stored DataEncoding setting.
            if ((FDataEncoding == TSBASDataTransferEncoding.dteAuto))
                FDataEncoding = TSBASDataTransferEncoding.dteBinary;

            // The decoder reads from Source at this position, limited to Size bytes, which is
            // narrowed to int.
            Source.Position = Start;
            TElMimeEncodingStream Decoder = default;
            switch (FDataEncoding)
            {
                case TSBASDataTransferEncoding.dte7Bit: Decoder = new TEl7BitStream(Source, (int)Size, 0); break;
                case TSBASDataTransferEncoding.dte8Bit: Decoder = new TEl8BitStream(Source, (int)Size, 0); break;
                case TSBASDataTransferEncoding.dteBinary: Decoder = new TElBinaryStream(Source, (int)Size, 0); break;
                case TSBASDataTransferEncoding.dteBase64: Decoder = new TElBase64Stream(Source, (int)Size, 0); break;
                default: Decoder = null; break;
            }

            try
            {
                // Progress is reported at 0 and at Size around the copy. A handler that cancels at
                // the start returns before any data is written.
                if ((DoProgressCancel(Size, 0)))
                    return;

                TSBASUtils.CopyStream(Decoder, Dest, 0, Size, false, InternalProgressHandler);
                // The final report is skipped after a cancel so that FCancelled stays true.
                // DoProgressCancel overwrites FCancelled on every call, so a final call returning
                // false would clear it.
                if (!FCancelled && DoProgressCancel(Size, Size))
                    return;
            }
            finally
            {
                // The decoder is freed even when the copy throws or is cancelled.
                object DecoderObj = Decoder;
                TSBUtils.FreeAndNil(ref DecoderObj);
                Decoder = DecoderObj as TElMimeEncodingStream;
            }
        }

        /// <summary>
        /// Reads and parses the header block at Stream's current position into a new header object,
        /// which the caller then owns. Charset problems are warnings; other parse failures throw
        /// through ProcessError.
        /// </summary>
        protected internal virtual TElMessageHeader DecodeHeader(Stream Stream)
        {
            byte[] RawHeader = SBMIME.__Global.GetHeaderFromStream(Stream);

            byte[] HeaderCharset;
            int Position, ParseResult;
            TElMessageHeader Result = new TElMessageHeader();
            try
            {
                // The parser's position argument starts at 1.
                Position = 1;
                // An empty charset leaves the decision to charset declarations inside the header;
                // otherwise FCharset is supplied to the parser.
                if ((FCharsetMode == TSBASCharsetMode.cmMessageDefined))
                    HeaderCharset = TSBUtils.EmptyBuffer;
                else
                    HeaderCharset = TSBUtils.BytesOfString(FCharset);

                ParseResult = Result.Parse(RawHeader, ref Position, ref HeaderCharset, FCharsetMode == TSBASCharsetMode.cmUserDefined);
                // Result 1 is recorded as a non-critical charset warning. Any other nonzero result
                // is critical, and ProcessError then always throws.
                if ((ParseResult != 0))
                    if ((ParseResult == 1))
                        ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_INVALID_MESSAGE_HEADER_CHARSET, "Invalid charset in message header", false);
                    else
                        ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_INVALID_MESSAGE_HEADER, "Invalid message header", true);
            }
            catch
            {
                // On any exception the partly built header is freed before rethrowing, so the
                // caller owns a header only when this method returns normally.
                object ResultObj = Result;
                TSBUtils.FreeAndNil(ref ResultObj);
                Result = ResultObj as TElMessageHeader;
                throw;
            }
            return Result;
        }

        /// <summary>
        /// Default charset for ValidateSettings when Charset is empty. Derived classes may override
        /// it.
        /// </summary>
        protected internal virtual string DetectCharset()
        {
            return "utf-8";
        }

        /// <summary>
        /// Maps the file name extension, compared case-insensitively, to a content type. For
        /// example invoice.EDI gives application/edifact; no file name, or any other extension,
        /// gives application/octet-stream.
        /// </summary>
        protected internal virtual string DetectContentType()
        {
            if ((FFileName == null || FFileName.Length == 0))
                return "application/octet-stream";
            else
            {
                string Ext = Path.GetExtension(FFileName);
                if (TSBASUtils.SameText(Ext, ".edi"))
                    return "application/edifact";
                else if (TSBASUtils.SameText(Ext, ".x12"))
                    return "application/edi-x12";
                else if (TSBASUtils.SameText(Ext, ".xml"))
                    return "application/xml";
                else
                    return "application/octet-stream";
            }
        }

        /// <summary>
        /// Used by ValidateSettings only while DataEncoding is dteAuto: binary when encryption is
        /// enabled, base64 otherwise.
        /// </summary>
        protected internal virtual TSBASDataTransferEncoding DetectDataEncoding(Stream Data)
        {
            if (FEncryption.Enabled)
                return TSBASDataTransferEncoding.dteBinary;
            else
                return TSBASDataTransferEncoding.dteBase64;
        }

        /// <summary>
        /// Used by ValidateSettings while HeaderEncoding is hteAuto; it always picks
        /// quoted-printable.
        /// </summary>
        protected internal virtual TSBASHeaderTransferEncoding DetectHeaderEncoding()
        {
            return TSBASHeaderTransferEncoding.hteQuotedPrintable;
        }

        /// <summary>
        /// Copies fields from Header into this message for the scopes in Scopes, widening Scopes as
        /// it learns the structure. The outer header is checked first for encryption, then for
        /// signing. When neither applies, hsData is added so the content fields are read from the
        /// same header. Signed and signature-data part headers are delegated to the signature
        /// object.
        /// </summary>
        protected internal virtual void DisassembleHeader(TElMessageHeader Header, ref TSBASHeaderScopes Scopes)
        {
            TElMessageHeaderField Field;
            string Value;
            int ParamIdx;
            if ((TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes)))
            {
                // The date resets to the unset value first, so a missing or unparsable Date leaves
                // DateTime(0).
                FDate = new System.DateTime(0);
                Field = Header.GetField("Date", 0);
                if (Field != null)
                {
                    try
                    {
                        FDate = SBHTTPSClient.__Global.HTTPTimeToDateTime(Field.Value);
                    }
                    catch
                    {
                        // A date that fails to parse is only a non-critical warning, and the date
                        // stays unset.
                        ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_INVALID_MESSAGE_DATE, "Invalid message date", false);
                    }
                }

                // A missing Message-ID is logged as an error but is not critical. Parsing
                // continues unless an OnError handler clears Ignore, and the recorded error still
                // makes Load return false.
                FMessageID = "";
                Field = Header.GetField("Message-ID", 0);
                if (Field != null)
                    FMessageID = Field.Value;
                else
                    ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_NO_MESSAGE_ID, "No message ID specified", false);

                FSubject = "";
                Field = Header.GetField("Subject", 0);
                if (Field != null)
                    FSubject = Field.Value;

                // The receipt request is loaded from the outer header whether or not it was
                // enabled before.
                FReceiptRequest.Load(Header);

                // Encryption inspects the header first and may change Scopes. Only an unencrypted
                // outer header is checked for signing, and only one that is neither encrypted nor
                // signed gains hsData.
                FEncryption.DisassembleHeader(Header, ref Scopes);
                if (!FEncryption.Enabled)
                {
                    FSignature.DisassembleHeader(Header, ref Scopes);
                    if (!FSignature.Enabled)
                        Scopes = Scopes + TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsData });
                }
            }

            // This is an exact match, which happens when Load passes the decrypted inner header
            // with Scopes set to {hsEncrypted}. That header gets the same signature-then-data
            // check as an unencrypted outer header.
            if ((Scopes == TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsEncrypted })))
            {
                FSignature.DisassembleHeader(Header, ref Scopes);
                if (!FSignature.Enabled)
                    Scopes = Scopes + TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsData });
            }
            
            // Data scope reads the content type, the disposition and its parameters, and the
            // transfer encoding. Each field is reset first, so values from an earlier message
            // don't carry over.
            if ((TSBASHeaderScopes.op_In(TSBASHeaderScope.hsData, Scopes)))
            {
                FContentType = "";
                Field = Header.GetField("Content-Type", 0);
                if (Field != null)
                    FContentType = Field.Value;
                else
                    ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_NO_CONTENT_TYPE, "No content type specified", false);
                
                Field = Header.GetField("Content-Disposition", 0);
                if (Field == null)
                    ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_NO_CONTENT_DISPOSITION, "No content disposition specified", false);
                else
                {
                    Value = Field.Value;
                    // Any disposition other than inline or attachment, compared
                    // case-insensitively, is critical. ProcessError then throws and no later field
                    // is read.
                    if ((!TSBASUtils.SameText(Value, "inline")) && (!TSBASUtils.SameText(Value, "attachment")))
                        ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_INVALID_CONTENT_DISPOSITION, string.Format("'{0}' is invalid or not supported disposition", new object[] { Value }), true);
                    
                    // The file name resets to empty, so a missing filename parameter leaves it
                    // empty rather than stale.
                    FFileName = "";
                    ParamIdx = Field.GetParamIndexByName("filename");
                    if (ParamIdx >= 0)
                        FFileName = Field.GetParamValue(ParamIdx);
                    else
                    {
                        if ((!FIgnoreFileWarnings))
                            ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_NO_FILE_NAME, "No file name specified", false);
                    }
                    
                    // ParseRFC822TimeString writes into FFileCreated by reference. An invalid
                    // value warns even when IgnoreFileWarnings is set.
                    FFileCreated = new System.DateTime(0);
                    ParamIdx = Field.GetParamIndexByName("creation-date");
                    if (ParamIdx >= 0)
                    {
                        Value = Field.GetParamValue(ParamIdx);
                        if (!SBMIMEDateTime.__Global.ParseRFC822TimeString(Value, ref FFileCreated))
                            ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_INVALID_FILE_CREATION_DATE, string.Format("'{0}' is not valid file creation date", new object[] { Value }), false);
                    }
                    else
                    {
                        if ((!FIgnoreFileWarnings))
                            ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_NO_FILE_CREATION_DATE, "No file creation time specified", false);
                    }
                    
                    // Same handling as the creation date, applied to the modification-date
                    // parameter.
                    FFileModified = new System.DateTime(0);
                    ParamIdx = Field.GetParamIndexByName("modification-date");
                    if (ParamIdx >= 0)
                    {
                        Value = Field.GetParamValue(ParamIdx);
                        if (!SBMIMEDateTime.__Global.ParseRFC822TimeString(Value, ref FFileModified))
                            ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_INVALID_FILE_MODIFICATION_DATE, string.Format("'{0}' is not valid file modification date", new object[] { Value }), false);
                    }
                    else
                    {
                        if ((!FIgnoreFileWarnings))
                            ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_NO_FILE_MODIFICATION_DATE, "No file modification time specified", false);
                    }

                }
                
                // dteAuto stays if the field is missing, and DecodeData then treats the body as
                // binary. An unknown value such as quoted-printable is a critical error.
                FDataEncoding = TSBASDataTransferEncoding.dteAuto;
                Field = Header.GetField("Content-Transfer-Encoding", 0);
                if (Field == null)
                    ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_NO_CONTENT_TRANSFER_ENCODING, "No content transfer encoding specified", false);
                else
                {
                    Value = Field.Value;
                    if (TSBASUtils.SameText(Value, "7bit"))
                        FDataEncoding = TSBASDataTransferEncoding.dte7Bit;
                    else if (TSBASUtils.SameText(Value, "8bit"))
                        FDataEncoding = TSBASDataTransferEncoding.dte8Bit;
                    else if (TSBASUtils.SameText(Value, "binary"))
                        FDataEncoding = TSBASDataTransferEncoding.dteBinary;
                    else if (TSBASUtils.SameText(Value, "base64"))
                        FDataEncoding = TSBASDataTransferEncoding.dteBase64;
                    else
                        ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_INVALID_CONTENT_TRANSFER_ENCODING, string.Format("'{0}' is invalid or not supported transfer encoding", new object[] { Value }), true);
                }
            }
            
            // Load passes these scopes for the two parts of a signed multipart, and the signature
            // object reads their headers.
            if ((TSBASHeaderScopes.op_In(TSBASHeaderScope.hsSigned, Scopes)))
                FSignature.DisassembleHeader(Header, ref Scopes);
                
            if ((TSBASHeaderScopes.op_In(TSBASHeaderScope.hsSignatureData, Scopes)))
                FSignature.DisassembleHeader(Header, ref Scopes);
        }

        /// <summary>
        /// Frees the three owned sub-objects and the error list on explicit disposal, then always
        /// runs the base disposal.
        /// </summary>
        protected internal override void Dispose(bool Disposing)
        {
            // FDisposed makes repeated calls do nothing.
            if (!FDisposed)
            {
                try
                {
                    // Sub-objects are freed only when Disposing is true. Each field is set from
                    // FreeAndNil's result and ends up null.
                    if ((Disposing))
                    {
                        object Obj = FSignature;
                        TSBUtils.FreeAndNil(ref Obj);
                        FSignature = Obj as TElASSignature;
                        Obj = FReceiptRequest;
                        TSBUtils.FreeAndNil(ref Obj);
                        FReceiptRequest = Obj as TElASReceiptRequest;
                        Obj = FEncryption;
                        TSBUtils.FreeAndNil(ref Obj);
                        FEncryption = Obj as TElASEncryption;
                        Obj = FErrors;
                        TSBUtils.FreeAndNil(ref Obj);
                        FErrors = Obj as TElASMessageErrorList;
                    }
                    FDisposed = true;
                }
                finally
                {
                    // base.Dispose runs even if freeing a sub-object throws.
                    base.Dispose(Disposing);
                }
            }
        }

        /// <summary>
        /// Raise helper: calls the handler only when one is attached. The other Do methods below
        /// follow the same pattern.
        /// </summary>
        protected internal virtual void DoDecrypt(TElASMessageDecryptor Decryptor)
        {
            if ((FOnDecrypt != null))
                FOnDecrypt(this, Decryptor);
        }

        protected internal virtual void DoDecryptIDs(TElASMessageDecryptor Decryptor)
        {
            if ((FOnDecryptIDs != null))
                FOnDecryptIDs(this, Decryptor);
        }

        protected internal virtual void DoDecrypting(TElASMessageDecryptor Decryptor)
        {
            if ((FOnDecrypting != null))
                FOnDecrypting(this, Decryptor);
        }

        /// <summary>
        /// Passes Modifier, ReportTag and Ignore by reference, so an OnError handler can change how
        /// the error is recorded and whether ProcessError throws.
        /// </summary>
        protected internal virtual void DoError(int Code, string Description, bool Critical, ref TSBASDispositionModifier Modifier, ref string ReportTag, ref bool Ignore)
        {
            if ((FOnError != null))
                FOnError(this, Code, Description, Critical, ref Modifier, ref ReportTag, ref Ignore);
        }

        protected internal virtual void DoHeaderAssembled(TElMessageHeader Header, TSBASHeaderScopes Scopes)
        {
            if ((FOnHeaderAssembled != null))
                FOnHeaderAssembled(this, Header, Scopes);
        }

        /// <summary>
        /// Load calls this after each DisassembleHeader, passing the scopes as that call left them.
        /// </summary>
        protected internal virtual void DoHeaderParsed(TElMessageHeader Header, TSBASHeaderScopes Scopes)
        {
            if ((FOnHeaderParsed != null))
                FOnHeaderParsed(this, Header, Scopes);
        }

        /// <summary>
        /// Hands a caller-supplied temp stream back to its handler. The save and load paths use
        /// this instead of freeing the stream when FreeStream came back false.
        /// </summary>
        protected internal virtual void DoReleaseTempStream(Stream Stream)
        {
            if ((FOnTempRelease != null))
                FOnTempRelease(this, Stream);
        }

        /// <summary>
        /// An OnTempRequest handler can supply a stream and say whether this class should free it.
        /// If no stream comes back, an in-memory stream is created here and marked as owned.
        /// </summary>
        protected internal virtual void DoRequestTempStream(out Stream Stream, out bool FreeStream)
        {
            Stream = null;
            FreeStream = false;
            if ((FOnTempRequest != null))
                FOnTempRequest(this, out Stream, out FreeStream);
            if ((Stream == null))
            {
                Stream = new TElMemoryStream();
                FreeStream = true;
            }
        }

        protected internal virtual void DoSign(TElASMessageSigner Signer)
        {
            if ((FOnSign != null))
                FOnSign(this, Signer);
        }

        protected internal virtual void DoSigning(TElASMessageSigner Signer)
        {
            if ((FOnSigning != null))
                FOnSigning(this, Signer);
        }

        protected internal virtual void DoStepStart(TSBASMessageProcessingStep Step, bool ProgressAvailable)
        {
            if ((FOnStepStart != null))
                FOnStepStart(this, Step, ProgressAvailable);
        }

        /// <summary>
        /// With no handler the result is false, so FCancelled is cleared. Every call overwrites
        /// FCancelled, not only calls that cancel.
        /// </summary>
        protected internal virtual bool DoProgressCancel(long Total, long Current)
        {
            bool Result = false;
            if ((FOnProgress != null))
                FOnProgress(this, Total, Current, ref Result);
            FCancelled = Result;
            return Result;
        }

        protected internal virtual void DoVerify(TElASMessageVerifier Verifier)
        {
            if ((FOnVerify != null))
                FOnVerify(this, Verifier);
        }

        protected internal virtual void DoVerifyIDs(TElASMessageVerifier Verifier)
        {
            if ((FOnVerifyIDs != null))
                FOnVerifyIDs(this, Verifier);
        }

        protected internal virtual void DoVerifying(TElASMessageVerifier Verifier)
        {
            if ((FOnVerifying != null))
                FOnVerifying(this, Verifier);
        }

        /// <summary>
        /// Transfer-encodes everything from Source's current position to its end into Dest with the
        /// encoder for FDataEncoding, reporting progress at start, during the copy and at end.
        /// </summary>
        protected internal virtual void EncodeData(Stream Source, Stream Dest)
        {
            long DataSize = default;
            TElMimeEncodingStream Encoder = default;
            // Each encoder wraps Dest, so encoded bytes land there as Source is copied into the
            // encoder.
            switch (FDataEncoding)
            {
                case TSBASDataTransferEncoding.dte7Bit: Encoder = new TEl7BitStream(Dest, -1, 0); break;
                case TSBASDataTransferEncoding.dte8Bit: Encoder = new TEl8BitStream(Dest, -1, 0); break;
                case TSBASDataTransferEncoding.dteBinary: Encoder = new TElBinaryStream(Dest, -1, 0); break;
                case TSBASDataTransferEncoding.dteBase64: Encoder = new TElBase64Stream(Dest, -1, 0); break;
                default: Encoder = null; break;
            }

            try
            {
                // Only the bytes from the current position onward are encoded: Length 5000 at
                // Position 1000 encodes 4000 bytes.
                DataSize = Source.Length - Source.Position;
                if ((DoProgressCancel(DataSize, 0)))
                    return;
                TSBASUtils.CopyStream(Source, Encoder, Source.Position, DataSize, false, InternalProgressHandler);
                // Flush runs before the encoder is freed, pushing any pending encoded bytes into
                // Dest.
                Encoder.Flush();
                // As in DecodeData, the final report is skipped after a cancel so FCancelled stays
                // true.
                if (!FCancelled && DoProgressCancel(DataSize, DataSize))
                    return;
            }
            finally
            {
                object EncoderObj = Encoder;
                TSBUtils.FreeAndNil(ref EncoderObj);
                Encoder = EncoderObj as TElMimeEncodingStream;
            }
        }

        /// <summary>
        /// Builds a header for Scopes through AssembleHeader, assembles it with the charset and
        /// header transfer encoding, and writes it followed by the empty line that ends a header
        /// block.
        /// </summary>
        protected internal virtual void EncodeHeader(TSBASHeaderScopes Scopes, Stream Dest)
        {
            TElMessageHeader Header = new TElMessageHeader();
            byte[] RawHeader = default;
            try
            {
                AssembleHeader(Header, Scopes);
                // FHeaderEncoding is used as an index into the encodings table, so it must already
                // be concrete; ValidateSettings replaces hteAuto before Save writes headers. A
                // nonzero result throws with the scopes named in the message.
                if (Header.Assemble(ref RawHeader, TSBUtils.BytesOfString(FCharset), __Global.Encodings[(int)FHeaderEncoding], null) != 0)
                    throw new EElASMessageError(string.Format("Failed to assemble a message header. Scopes: {0}", new object[] { Scopes.ToString() }), Codes.SB_AS_ERROR_HEADER_ASSEMBLING_FAILED, 0);
                Dest.Write(RawHeader, 0, RawHeader != null ? (RawHeader.Length) : (0));
                // The empty line ends the header block, and whatever is written next becomes the
                // body.
                TSBASUtils.WriteLine(Dest, "");
            }
            finally
            {
                object HeaderObj = Header;
                TSBUtils.FreeAndNil(ref HeaderObj);
                Header = HeaderObj as TElMessageHeader;
            }
        }

        /// <summary>
        /// Forwarders wired by the constructor to the encryption object's events, so subscribers
        /// receive this message as the sender.
        /// </summary>
        protected internal void EncryptionDecryptHandler(object Sender, TElASMessageDecryptor Decryptor)
        {
            DoDecrypt(Decryptor);
        }

        protected internal void EncryptionDecryptIDsHandler(object Sender, TElASMessageDecryptor Decryptor)
        {
            DoDecryptIDs(Decryptor);
        }

        protected internal void EncryptionDecryptingHandler(object Sender, TElASMessageDecryptor Decryptor)
        {
            DoDecrypting(Decryptor);
        }

        /// <summary>
        /// Errors from encryption take the same recording and throwing path as the message's own
        /// errors.
        /// </summary>
        protected internal void EncryptionErrorHandler(object Sender, int Code, string Description, bool Critical, TSBASDispositionModifier Modifier)
        {
            ProcessError(Modifier, Code, Description, Critical);
        }

        /// <summary>
        /// Maps an error code to the report tag stored with the error and offered to OnError. The
        /// numeric cases share tags with the named constants next to them; every other code gets
        /// unexpected-processing-error.
        /// </summary>
        protected internal virtual string GetErrorReportTag(int Code, TSBASDispositionModifier Modifier, bool Critical)
        {
            switch (Code)
            {
                case Codes.SB_AS_ERROR_NO_SMIME_TYPE:
                case Codes.SB_AS_ERROR_INVALID_SMIME_TYPE:
                case Codes.SB_AS_ERROR_INVALID_ENCRYPTION_TRANSFER_ENCODING:
                case Codes.SB_AS_ERROR_INVALID_ENCRYPTION_DISPOSITION:
                case Codes.SB_AS_ERROR_DECRYPTION_FAILED:
                    return "decryption-failed";
                case 8203:
                case 8204:
                case 8205:
                case 8211:
                case 8212:
                case 8214:
                case 8215:
                    return "integrity-check-failed";
                case Codes.SB_AS_ERROR_NO_RECEIPT_SIGNATURE_PROTOCOL:
                case Codes.SB_AS_ERROR_INVALID_RECEIPT_SIGNATURE_PROTOCOL:
                case Codes.SB_AS_ERROR_NO_RECEIPT_SIGNATURE_PROTOCOL_REQUIREMENT:
                case Codes.SB_AS_ERROR_INVALID_RECEIPT_SIGNATURE_PROTOCOL_REQUIREMENT:
                    return "unsupported format";
                case Codes.SB_AS_ERROR_NO_RECEIPT_DIGEST_ALGORITHM:
                case Codes.SB_AS_ERROR_INVALID_RECEIPT_DIGEST_ALGORITHM:
                case Codes.SB_AS_ERROR_INVALID_RECEIPT_DIGEST_ALGORITHM_REQUIREMENT:
                    return "unsupported mic-algorithms";
                case 8194:
                case 8199:
                    return "authentication-failed";
                default:
                    return "unexpected-processing-error";
            }
        }

        /// <summary>
        /// Progress callback handed to CopyStream and to the sub-objects. Its Cancel value comes
        /// from DoProgressCancel, so the same FCancelled flag is updated whichever component
        /// reports.
        /// </summary>
        protected internal void InternalProgressHandler(object Sender, long Total, long Current, ref bool Cancel)
        {
            Cancel = DoProgressCancel(Total, Current);
        }

        /// <summary>
        /// Central error path: picks a report tag, lets OnError adjust it, records the error, and
        /// throws EElASMessageError when required.
        /// </summary>
        protected internal virtual void ProcessError(TSBASDispositionModifier Modifier, int Code, string Description, bool Critical)
        {
            string ReportTag;
            bool Ignore;
            // Non-critical errors start out ignored, and critical ones start out not ignored.
            Ignore = !Critical;
            ReportTag = GetErrorReportTag(Code, Modifier, Critical);
            DoError(Code, Description, Critical, ref Modifier, ref ReportTag, ref Ignore);
            // The error is recorded before any throw, so Errors holds the entry even when the
            // exception escapes.
            FErrors.Add(Code, ReportTag, Description, Modifier, true);
            // A critical error always throws, whatever the handler set. A non-critical one throws
            // only if the handler cleared Ignore; for example, a missing Message-ID with no
            // handler attached is only recorded.
            if ((Critical || ! (Ignore)))
                throw new EElASMessageError(Description, Code, 0);
        }

        /// <summary>
        /// Errors from the receipt request take the same path as the message's own errors.
        /// </summary>
        protected internal virtual void ReceiptRequestErrorHandler(object Sender, int Code, string Description, bool Critical, TSBASDispositionModifier Modifier)
        {
            ProcessError(Modifier, Code, Description, Critical);
        }

        /// <summary>
        /// The comparison is case-insensitive, so a value that differs only in letter case keeps
        /// the old spelling.
        /// </summary>
        protected internal virtual void SetCharset(string Value)
        {
            if (!TSBASUtils.SameText(Value, FCharset))
                FCharset = Value;
        }

        protected internal virtual void SetCharsetMode(TSBASCharsetMode Value)
        {
            if ((FCharsetMode != Value))
                FCharsetMode = Value;
        }

        protected internal virtual void SetDataEncoding(TSBASDataTransferEncoding Value)
        {
            FDataEncoding = Value;
        }

        protected internal virtual void SetHeaderEncoding(TSBASHeaderTransferEncoding Value)
        {
            if ((FHeaderEncoding != Value))
                FHeaderEncoding = Value;
        }

        /// <summary>
        /// Forwarders wired by the constructor to the signature object's error, sign and verify
        /// events, so subscribers receive this message as the sender.
        /// </summary>
        protected internal void SignatureErrorHandler(object Sender, int Code, string Description, bool Critical, TSBASDispositionModifier Modifier)
        {
            ProcessError(Modifier, Code, Description, Critical);
        }

        protected internal void SignatureSignHandler(object Sender, TElASMessageSigner Signer)
        {
            DoSign(Signer);
        }

        protected internal void SignatureSigningHandler(object Sender, TElASMessageSigner Signer)
        {
            DoSigning(Signer);
        }

        protected internal void SignatureVerifyHandler(object Sender, TElASMessageVerifier Verifier)
        {
            DoVerify(Verifier);
        }

        protected internal void SignatureVerifyIDsHandler(object Sender, TElASMessageVerifier Verifier)
        {
            DoVerifyIDs(Verifier);
        }

        protected internal void SignatureVerifyingHandler(object Sender, TElASMessageVerifier Verifier)
        {
            DoVerifying(Verifier);
        }

        /// <summary>
        /// Fills every empty or auto setting with its default before Save writes anything. Values
        /// already set are kept, and the enabled sub-objects then validate their own settings
        /// against Data.
        /// </summary>
        protected internal virtual void ValidateSettings(Stream Data)
        {
            if ((FCharset == null || FCharset.Length == 0))
                FCharset = DetectCharset();

            if ((FContentType == null || FContentType.Length == 0))
                FContentType = DetectContentType();

            // The choice depends on FEncryption.Enabled, so encryption must be configured before
            // Save is called.
            if ((FDataEncoding == TSBASDataTransferEncoding.dteAuto))
                FDataEncoding = DetectDataEncoding(Data);

            // The current local time is stored here; AssembleHeader converts it to UTC when
            // writing.
            if ((FDate.ToOADate() == 0))
                FDate = System.DateTime.Now;

            if ((FHeaderEncoding == TSBASHeaderTransferEncoding.hteAuto))
                FHeaderEncoding = DetectHeaderEncoding();

            // A generated ID is quoted before it is stored, while a caller-supplied ID is used as
            // given.
            if ((FMessageID == null || FMessageID.Length == 0))
                FMessageID = TSBASUtils.QuoteMessageID(TElMessage.GenerateMessageID());

            // Sub-objects validate after the message's own fields are settled, in receipt request,
            // signature, encryption order.
            if (FReceiptRequest.Enabled)
                FReceiptRequest.ValidateSettings(Data);

            if (FSignature.Enabled)
                FSignature.ValidateSettings(Data);

            if (FEncryption.Enabled)
                FEncryption.ValidateSettings(Data);
        }

        /// <summary>
        /// Creates the sub-objects through the factory methods and subscribes to their events. The
        /// factory overrides run before any derived constructor body, so they must not rely on
        /// derived fields set there.
        /// </summary>
        public TElASMessage()
        {
            FEncryption = CreateEncryption();
            FEncryption.FOnDecrypt = EncryptionDecryptHandler;
            FEncryption.FOnDecryptIDs = EncryptionDecryptIDsHandler;
            FEncryption.FOnDecrypting = EncryptionDecryptingHandler;
            FEncryption.FOnError = EncryptionErrorHandler;
            FEncryption.FOnProgress = InternalProgressHandler;
            FReceiptRequest = CreateReceiptRequest();
            FReceiptRequest.FOnError = ReceiptRequestErrorHandler;
            FSignature = CreateSignature();
            FSignature.FOnError = SignatureErrorHandler;
            FSignature.FOnProgress = InternalProgressHandler;
            FSignature.FOnSign = SignatureSignHandler;
            FSignature.FOnSigning = SignatureSigningHandler;
            FSignature.FOnVerify = SignatureVerifyHandler;
            FSignature.FOnVerifyIDs = SignatureVerifyIDsHandler;
            FSignature.FOnVerifying = SignatureVerifyingHandler;
            // Every text setting starts empty and every date at DateTime(0), so ValidateSettings
            // will supply defaults on the first save.
            FCharset = "";
            FCharsetMode = TSBASCharsetMode.cmMessageDefined;
            // The digest starts empty, with SHA-1 recorded as its algorithm.
            TSBUtils.SetLength(ref FContentDigest, 0);
            FContentDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
            FContentType = "";
            FDataEncoding = TSBASDataTransferEncoding.dteAuto;
            FDate = new System.DateTime(0);
            FDisposed = false;
            FErrors = new TElASMessageErrorList();
            FFileCreated = new System.DateTime(0);
            FFileModified = new System.DateTime(0);
            FFileName = "";
            FHeaderEncoding = TSBASHeaderTransferEncoding.hteAuto;
            FIgnoreFileWarnings = false;
            FMessageID = "";
            FSubject = "";
        }

        /// <summary>
        /// Copies the message settings and delegates to each sub-object's Assign. The digest array
        /// is cloned, so the two messages don't share it; the error list and event handlers are not
        /// copied.
        /// </summary>
        public virtual void Assign(TElASMessage Source)
        {
            FCharset = Source.FCharset;
            FCharsetMode = Source.FCharsetMode;
            FContentDigest = TSBUtils.CloneArray(Source.FContentDigest);
            FContentDigestAlgorithm = Source.FContentDigestAlgorithm;
            FContentType = Source.FContentType;
            FDataEncoding = Source.FDataEncoding;
            FDate = Source.FDate;
            FEncryption.Assign(Source.FEncryption);
            FFileCreated = Source.FFileCreated;
            FFileModified = Source.FFileModified;
            FFileName = Source.FFileName;
            FHeaderEncoding = Source.FHeaderEncoding;
            FMessageID = Source.FMessageID;
            FReceiptRequest.Assign(Source.FReceiptRequest);
            FSignature.Assign(Source.FSignature);
            FSubject = Source.FSubject;
        }

        /// <summary>
        /// Resets per-message results; Load calls it first. Digest, date, errors, file data, ID,
        /// encryption and signature state are cleared, while the charset, modes, encodings, subject
        /// and receipt request stay as set. Content type becomes application/octet-stream.
        /// </summary>
        public virtual void Clear()
        {
            TSBUtils.SetLength(ref FContentDigest, 0);
            FContentDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
            FContentType = "application/octet-stream";
            FDate = new System.DateTime(0);
            FErrors.Clear();
            FFileCreated = new System.DateTime(0);
            FFileModified = new System.DateTime(0);
            FFileName = "";
            FMessageID = "";
            FEncryption.Clear();
            FSignature.Clear();
        }

        /// <summary>
        /// Takes the file name and times from an existing file and derives the content type from
        /// the name. File returns local times, and AssembleHeader converts them to UTC when
        /// writing.
        /// </summary>
        public virtual void GetFileOptions(string FilePath)
        {
            if ((!File.Exists(FilePath)))
                throw new EElASMessageError(string.Format("The file '{0}' does not exist", new object[] { FilePath }), Codes.SB_AS_ERROR_FILE_NOT_EXISTS, 0);
            FFileName = Path.GetFileName(FilePath);
            FFileCreated = File.GetCreationTime(FilePath);
            FFileModified = File.GetLastWriteTime(FilePath);
            FContentType = DetectContentType();
        }

        /// <summary>
        /// Writes the stored times back to an existing file, skipping any still at DateTime(0).
        /// </summary>
        public virtual void SetFileOptions(string FilePath)
        {
            if ((!File.Exists(FilePath)))
                throw new EElASMessageError(string.Format("The file '{0}' does not exist", new object[] { FilePath }), Codes.SB_AS_ERROR_FILE_NOT_EXISTS, 0);
            if ((FFileCreated.ToOADate() != 0))
                File.SetCreationTime(FilePath, FFileCreated);
            if ((FFileModified.ToOADate() != 0))
                File.SetLastWriteTime(FilePath, FFileModified);
        }

        /// <summary>
        /// File wrapper for Load(Stream, Stream). It opens FileName read-only and creates DataFile
        /// for the decoded content, or passes null Data when DataFile is empty. After a load that
        /// doesn't throw, it applies the stored file times to DataFile.
        /// </summary>
        public bool Load(string FileName, string DataFile)
        {
            FileStream Source; FileStream Data;
            bool Result = false;
            try
            {
                // A failure of any kind to open the file is reported as EElASMessageError with the
                // cannot-open-input code.
                Source = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception)
            {
                throw new EElASMessageError(string.Format("Cannot open input file: {0}", new object[] { FileName }), Codes.SB_AS_ERROR_CANNOT_OPEN_INPUT, 0);
            }
            
            object Obj;
            try
            {
                // Null Data makes Load parse only the outer header and report whether errors were
                // recorded.
                if ((DataFile == null || DataFile.Length == 0))
                    Data = null;
                else
                    try
                    {
                        // FileMode.Create truncates an existing output file.
                        Data = new FileStream(DataFile, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    }
                    catch (Exception)
                    {
                        throw new EElASMessageError(string.Format("Cannot open output file: {0}", new object[] { DataFile }), Codes.SB_AS_ERROR_CANNOT_OPEN_OUTPUT, 0);
                    }

                try
                {
                    Result = Load(Source, Data);
                }
                finally
                {
                    // The output stream is closed before SetFileOptions, so the times are applied
                    // to the finished file.
                    Obj = Data;
                    TSBUtils.FreeAndNil(ref Obj);
                    Data = Obj as FileStream;
                }

                // File times are applied even if Load returned false; an exception from Load skips
                // this step.
                if (!(DataFile == null || DataFile.Length == 0))
                    SetFileOptions(DataFile);
            }
            finally
            {
                Obj = Source;
                TSBUtils.FreeAndNil(ref Obj);
                Source = Obj as FileStream;
            }
            return Result;
        }

        /// <summary>
        /// Parses Source into this message and writes the decoded content to Data. It returns true
        /// only when no error was recorded and the processing was not cancelled.
        /// </summary>
        public bool Load(Stream Source, Stream Data)
        {
            TSBUtils.CheckLicenseKey();
            if (!(TSBLicenseTypes.op_In(TSBLicenseType.ctAS, TSBUtils.GetLicense())))
                throw new ESecureBlackboxError("Your SecureBlackbox license key doesn't enable the requested functionality.");

            if (TSBUtils.GetVersion() != 0 || TSBUtils.GetUserName() != TSBUtils.GetCompanyName())
                Thread.Sleep(1500);

            bool Result = false;
            Stream Stream = null;
            bool FreeStream = false;
            // Clear drops results from any earlier message before the new header is read.
            Clear();
            TElMessageHeader Header = DecodeHeader(Source);
            TSBASHeaderScopes Scopes;
            object Obj;
            try
            {
                // The outer header is read with message scope, and DisassembleHeader widens Scopes
                // when the header is neither encrypted nor signed.
                Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsMessage });
                DisassembleHeader(Header, ref Scopes);
                DoHeaderParsed(Header, Scopes);
                // With no Data stream, only the outer header is checked.
                if (Data == null)
                {
                    Result = (FErrors.Count == 0);
                    return Result;
                }
                // Encrypted path: the body is decrypted into a temp stream, which then replaces
                // Source for everything that follows.
                if (FEncryption.Enabled)
                {
                    DoStepStart(TSBASMessageProcessingStep.mpsDecrypting, true);
                    DoRequestTempStream(out Stream, out FreeStream);
                    TElMessagePart Message = new TElMessagePart();
                    try
                    {
                        // Parses the outer part using the already-decoded header. If the part
                        // adopts that header object, Header is cleared so the object isn't freed
                        // twice.
                        int ParseResult = Message.Parse(Header, Source, TSBUtils.EmptyBuffer, TSBUtils.BytesOfString(FCharset), TSBUtils.EmptyBuffer, 17, FCharsetMode == TSBASCharsetMode.cmUserDefined, false, false);
                        if ((Message.Header == Header))
                            Header = null;
                        if ((ParseResult != 0))
                            if ((ParseResult == 1))
                                ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_INVALID_MESSAGE_CHARSET, "Invalid charset in message", false);
                            else
                                ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_INVALID_MESSAGE_FORMAT, "Invalid message format", true);
                        // Exactly BodyLen bytes from the body start are decrypted into the temp
                        // stream.
                        Source.Position = Message.StreamPosBegin;
                        FEncryption.Decrypt(Source, Message.BodyLen, Stream);
                    }
                    finally
                    {
                        Obj = Message;
                        TSBUtils.FreeAndNil(ref Obj);
                        Message = Obj as TElMessagePart;
                    }
                    
                    // From here on the decrypted temp stream, rewound to 0, is the source for all
                    // later steps.
                    Stream.Position = 0;
                    Source = Stream;
                    Obj = Header;
                    TSBUtils.FreeAndNil(ref Obj);
                    Header = Obj as TElMessageHeader;
                    // SHA-1 digest over the whole decrypted content. When the signed branch runs
                    // below, it replaces this with the digest of the signed part.
                    CalcContentDigest(TSBASSignatureDigestAlgorithm.sdaSHA1, Stream, -1);
                    // The decrypted content begins with its own header, which is read with scope
                    // {hsEncrypted}.
                    Header = DecodeHeader(Source);
                    Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsEncrypted });
                    DisassembleHeader(Header, ref Scopes);
                    DoHeaderParsed(Header, Scopes);
                }
                
                // Signed path: the content is a two-part multipart, with the signed content first
                // and the signature second.
                if (FSignature.Enabled)
                {
                    DoStepStart(TSBASMessageProcessingStep.mpsDecodingData, true);
                    TElMultiPartList Multip = new TElMultiPartList();
                    try
                    {
                        // Same header ownership handoff as above: a multipart that adopts Header
                        // takes over freeing it.
                        int ParseResult = Multip.Parse(Header, Source, TSBUtils.EmptyBuffer, TSBUtils.BytesOfString(FCharset), TSBUtils.EmptyBuffer, 17, FCharsetMode == TSBASCharsetMode.cmUserDefined, false, false);
                        if ((Multip.Header == Header))
                            Header = null;
                        if ((ParseResult != 0))
                            if ((ParseResult == 1))
                                ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_INVALID_MESSAGE_CHARSET, "Invalid charset in message", false);
                            else
                                ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_INVALID_MESSAGE_FORMAT, "Invalid message format", true);
                        // Any part count other than two is critical, so ProcessError throws.
                        if ((Multip.PartsCount != 2))
                            ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_INVALID_MESSAGE_FORMAT, "Invalid message format", true);
                        TElMessagePart Message = Multip.GetPart(0);
                        // The signed range spans the first part's header and body. For example, a
                        // header starting at 300 with length 80 and a 4000-byte body gives 4080
                        // bytes from offset 300.
                        FSignature.FSignedDataStart = Message.Header.StreamPosBegin;
                        FSignature.FSignedDataSize = Message.Header.BodyLen + Message.BodyLen;
                        Source.Position = FSignature.FSignedDataStart;
                        // The digest uses the signature's algorithm. The cast requires FSignature
                        // to be a TElASSMIMESignature.
                        CalcContentDigest(((TElASSMIMESignature)(FSignature)).DigestAlgorithm, Source, FSignature.FSignedDataSize);
                        // The first part's header carries both signing and content fields, plus
                        // the encrypted marker when the message was decrypted.
                        Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsSigned, TSBASHeaderScope.hsData });
                        if ((FEncryption.Enabled))
                            Scopes = Scopes + TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsEncrypted });
                        DisassembleHeader(Message.Header, ref Scopes);
                        DoHeaderParsed(Message.Header, Scopes);
                        // Decoded content goes to the caller's Data. A cancel during the copy
                        // returns with Result still false.
                        DecodeData(Source, Message.StreamPosBegin, Message.BodyLen, Data);
                        if (FCancelled)
                            return Result;
                        DoStepStart(TSBASMessageProcessingStep.mpsDecodingSignature, true);
                        Message = Multip.GetPart(1);
                        // The signature part's header is read with signature-data scope, plus the
                        // encrypted marker when the message was decrypted.
                        Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsSignatureData });
                        if ((FEncryption.Enabled))
                            Scopes = Scopes + TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsEncrypted });
                        DisassembleHeader(Message.Header, ref Scopes);
                        DoHeaderParsed(Message.Header, Scopes);
                        // The signature body is decoded and then verified against Source. Result
                        // reflects every error recorded so far, including verification errors.
                        FSignature.Decode(Source, Message.StreamPosBegin, Message.BodyLen);
                        if (FCancelled)
                            return Result;
                        DoStepStart(TSBASMessageProcessingStep.mpsVerifying, true);
                        FSignature.Verify(Source);
                        Result = (FErrors.Count == 0);
                    }
                    finally
                    {
                        Obj = Multip;
                        TSBUtils.FreeAndNil(ref Obj);
                        Multip = Obj as TElMultiPartList;
                    }
                }
                else
                {
                    // Path for content that is not signed, whether plain or already decrypted.
                    DoStepStart(TSBASMessageProcessingStep.mpsDecodingData, true);
                    // Digests the remaining stream from its current position. This is skipped when
                    // encrypted, because the decrypted content was already digested.
                    if ((!FEncryption.Enabled))
                        CalcContentDigest(TSBASSignatureDigestAlgorithm.sdaSHA1, Source, -1);
                    TElMessagePart Message = new TElMessagePart();
                    try
                    {
                        int ParseResult = Message.Parse(Header, Source, TSBUtils.EmptyBuffer, TSBUtils.BytesOfString(FCharset), TSBUtils.EmptyBuffer, 17, FCharsetMode == TSBASCharsetMode.cmUserDefined, false, false);
                        if ((Message.Header == Header))
                            Header = null;
                        if ((ParseResult != 0))
                            if ((ParseResult == 1))
                                ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_INVALID_MESSAGE_CHARSET, "Invalid charset in message", false);
                            else
                                ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_INVALID_MESSAGE_FORMAT, "Invalid message format", true);
                        // The single part's body is decoded into Data, and Result is true only if
                        // no error was recorded.
                        DecodeData(Source, Message.StreamPosBegin, Message.BodyLen, Data);
                        Result = (FErrors.Count == 0);
                    }
                    finally
                    {
                        Obj = Message;
                        TSBUtils.FreeAndNil(ref Obj);
                        Message = Obj as TElMessagePart;
                    }
                }
            }
            finally
            {
                // Header is freed here whatever its state, including null when a part adopted it.
                // The temp stream is freed if owned, or handed back through OnTempRelease.
                Obj = Header;
                TSBUtils.FreeAndNil(ref Obj);
                Header = Obj as TElMessageHeader;
                if ((Stream != null))
                    if ((FreeStream))
                    {
                        Obj = Stream;
                        TSBUtils.FreeAndNil(ref Obj);
                        Stream = Obj as Stream;
                    }
                    else
                    {
                        DoReleaseTempStream(Stream);
                        Stream = null;
                    }
            }
            return Result;
        }

        /// <summary>
        /// File wrapper for Save(Stream, Stream): DataFile is the content to send, and FileName
        /// receives the built message.
        /// </summary>
        public virtual void Save(string DataFile, string FileName)
        {
            FileStream Source; FileStream Data;
            try
            {
                Source = new FileStream(DataFile, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch (Exception)
            {
                throw new EElASMessageError(string.Format("Cannot open input file: {0}", new object[] { DataFile }), Codes.SB_AS_ERROR_CANNOT_OPEN_INPUT, 0);
            }

            object Obj;
            try
            {
                // An empty FileName gives null output, and Save(Stream, Stream) then throws
                // because no output stream is specified.
                if ((FileName == null || FileName.Length == 0))
                    Data = null;
                else
                {
                    // When no file name is set, the name, times and content type are taken from
                    // the input file. Any failure there is swallowed.
                    if ((FFileName == null || FFileName.Length == 0))
                        try
                        {
                            GetFileOptions(DataFile);
                        }
                        catch
                        {
                        }
                    try
                    {
                        // FileMode.Create truncates an existing output file.
                        Data = new FileStream(FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    }
                    catch (Exception)
                    {
                        throw new EElASMessageError(string.Format("Cannot open output file: {0}", new object[] { FileName }), Codes.SB_AS_ERROR_CANNOT_OPEN_OUTPUT, 0);
                    }
                }

                try
                {
                    Save(Source, Data);
                }
                finally
                {
                    Obj = Data;
                    TSBUtils.FreeAndNil(ref Obj);
                    Data = Obj as FileStream;
                }
            }
            finally
            {
                Obj = Source;
                TSBUtils.FreeAndNil(ref Obj);
                Source = Obj as FileStream;
            }
        }

        /// <summary>
        /// Builds the message from the content in Data and writes it to Dest, choosing among four
        /// layouts: signed and encrypted, signed only, encrypted only, or plain. Each long step
        /// checks FCancelled and returns early if a progress handler cancelled.
        /// </summary>
        public virtual void Save(Stream Data, Stream Dest)
        {
            TSBUtils.CheckLicenseKey();
            if (!(TSBLicenseTypes.op_In(TSBLicenseType.ctAS, TSBUtils.GetLicense())))
                throw new ESecureBlackboxError("Your SecureBlackbox license key doesn't enable the requested functionality.");

            if (TSBUtils.GetVersion() != 0 || TSBUtils.GetUserName() != TSBUtils.GetCompanyName())
                Thread.Sleep(1500);

            // Reset so that a cancel from an earlier run doesn't stop this one.
            FCancelled = false;
            if ((Dest == null))
                throw new EElASMessageError("There is no output stream specified", Codes.SB_AS_ERROR_NO_OUTPUT_STREAM, 0);
            // Defaults are settled before any header is written, since AssembleHeader and
            // EncodeHeader rely on concrete encodings.
            ValidateSettings(Data);
            object Obj;
            if (FSignature.Enabled)
                if (FEncryption.Enabled)
                {
                    // Only the outer header goes straight to Dest. Everything that will be
                    // encrypted is first built in the temp stream.
                    DoStepStart(TSBASMessageProcessingStep.mpsEncoding, true);
                    TSBASHeaderScopes Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsMessage, TSBASHeaderScope.hsMIMEData });
                    EncodeHeader(Scopes, Dest);
                    Stream Stream = null;
                    bool FreeStream = false;
                    DoRequestTempStream(out Stream, out FreeStream);
                    try
                    {
                        Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsEncrypted, TSBASHeaderScope.hsSignedData });
                        EncodeHeader(Scopes, Stream);
                        FSignature.WriteBoundary(Stream, false);
                        // MDPos marks the start of the signed part, just after the first boundary.
                        long MDPos = Stream.Position;
                        Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsEncrypted, TSBASHeaderScope.hsSigned, TSBASHeaderScope.hsData });
                        EncodeHeader(Scopes, Stream);
                        EncodeData(Data, Stream);
                        if (FCancelled)
                            return;
                        DoStepStart(TSBASMessageProcessingStep.mpsSigning, true);
                        // The signed length covers the part header and the encoded data. For
                        // example, MDPos 150 and position 4150 after encoding give 4000 bytes;
                        // Sign reads that range after the rewind.
                        long MDLen = Stream.Position - MDPos;
                        Stream.Position = MDPos;
                        FSignature.Sign(Stream, MDLen);
                        if (FCancelled)
                            return;
                        // A boundary separates the signed part from the signature part, whose
                        // header and encoded signature follow.
                        FSignature.WriteBoundary(Stream, false);
                        Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsEncrypted, TSBASHeaderScope.hsSignatureData });
                        EncodeHeader(Scopes, Stream);
                        FSignature.Encode(Stream);
                        DoStepStart(TSBASMessageProcessingStep.mpsEncrypting, true);
                        // After the closing boundary, the whole temp stream from position 0 is
                        // encrypted into Dest.
                        FSignature.WriteBoundary(Stream, true);
                        Stream.Position = 0;
                        FEncryption.Encrypt(Stream, Dest);
                        if (FCancelled)
                            return;
                    }
                    finally
                    {
                        // An owned temp stream is freed; a handler-supplied one is returned
                        // through OnTempRelease.
                        if (FreeStream)
                        {
                            Obj = Stream;
                            TSBUtils.FreeAndNil(ref Obj);
                            Stream = Obj as Stream;
                        }
                        else
                        {
                            DoReleaseTempStream(Stream);
                            Stream = null;
                        }
                    }
                }
                else
                {
                    // Same multipart layout, written straight to Dest. Dest must support seeking
                    // for the rewind before Sign.
                    DoStepStart(TSBASMessageProcessingStep.mpsEncoding, true);
                    TSBASHeaderScopes Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsMessage, TSBASHeaderScope.hsSignedData });
                    EncodeHeader(Scopes, Dest);
                    FSignature.WriteBoundary(Dest, false);
                    long MDPos = Dest.Position;
                    Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsSigned, TSBASHeaderScope.hsData });
                    EncodeHeader(Scopes, Dest);
                    EncodeData(Data, Dest);
                    if (FCancelled)
                        return;
                    DoStepStart(TSBASMessageProcessingStep.mpsSigning, true);
                    long MDLen = Dest.Position - MDPos;
                    Dest.Position = MDPos;
                    FSignature.Sign(Dest, MDLen);
                    if (FCancelled)
                        return;
                    FSignature.WriteBoundary(Dest, false);
                    Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsSignatureData });
                    EncodeHeader(Scopes, Dest);
                    FSignature.Encode(Dest);
                    FSignature.WriteBoundary(Dest, true);
                }
            else if (FEncryption.Enabled)
            {
                // The outer header goes to Dest, while the inner header and data are built in a
                // temp stream and then encrypted into Dest.
                DoStepStart(TSBASMessageProcessingStep.mpsEncoding, true);
                TSBASHeaderScopes Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsMessage, TSBASHeaderScope.hsMIMEData });
                EncodeHeader(Scopes, Dest);
                Stream Stream = null;
                bool FreeStream = false;
                DoRequestTempStream(out Stream, out FreeStream);
                try
                {
                    Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsEncrypted, TSBASHeaderScope.hsData });
                    EncodeHeader(Scopes, Stream);
                    EncodeData(Data, Stream);
                    if (FCancelled)
                        return;
                    DoStepStart(TSBASMessageProcessingStep.mpsEncrypting, true);
                    Stream.Position = 0;
                    FEncryption.Encrypt(Stream, Dest);
                    if (FCancelled)
                        return;
                }
                finally
                {
                    if (FreeStream)
                    {
                        Obj = Stream;
                        TSBUtils.FreeAndNil(ref Obj);
                        Stream = Obj as Stream;
                    }
                    else
                    {
                        DoReleaseTempStream(Stream);
                        Stream = null;
                    }
                }
            }
            else
            {
                // A header with message and data scopes, followed directly by the encoded data.
                DoStepStart(TSBASMessageProcessingStep.mpsEncoding, true);
                TSBASHeaderScopes Scopes = TSBASHeaderScopes.FromElements(new[] { TSBASHeaderScope.hsMessage, TSBASHeaderScope.hsData });
                EncodeHeader(Scopes, Dest);
                EncodeData(Data, Dest);
                if (FCancelled)
                    return;
            }
        }

        /// <summary>
        /// True when the latest progress report asked to cancel.
        /// </summary>
        protected internal virtual bool Cancelled
        {
            get {
                return FCancelled;
            }
        }
        
        /// <summary>
        /// Assigned through SetCharset, which ignores changes that differ only in letter case.
        /// </summary>
        protected internal virtual string Charset
        {
            get {
                return FCharset;
            }
            set {
                SetCharset(value);
            }
        }
        
        [DefaultValue(TSBASCharsetMode.cmMessageDefined)]
        [Description("Specifies if the message charset should be ignored when loading a message.")]
        protected internal virtual TSBASCharsetMode CharsetMode
        {
            get {
                return FCharsetMode;
            }
            set {
                SetCharsetMode(value);
            }
        }
        
        protected internal virtual string ContentType
        {
            get {
                return FContentType;
            }
            set {
                FContentType = value;
            }
        }

        protected internal virtual TSBASDataTransferEncoding DataEncoding
        {
            get {
                return FDataEncoding;
            }
            set {
                SetDataEncoding(value);
            }
        }

        /// <summary>
        /// Leaving DateTime(0) makes Save use the current time.
        /// </summary>
        protected internal virtual DateTime Date
        {
            get {
                return FDate;
            }
            set {
                FDate = value;
            }
        }

        /// <summary>
        /// Errors recorded by ProcessError since the last Clear. Load clears this list at its
        /// start.
        /// </summary>
        protected internal virtual TElASMessageErrorList Errors
        {
            get {
                return FErrors;
            }
        }
        
        [Description("Specifies file creation date and time in UTC (optional).")]
        protected internal virtual DateTime FileCreated
        {
            get {
                return FFileCreated;
            }
            set {
                FFileCreated = value;
            }
        }
        
        [Description("Specifies file modification date and time in UTC (optional).")]
        protected internal virtual DateTime FileModified
        {
            get {
                return FFileModified;
            }
            set {
                FFileModified = value;
            }
        }
        
        [Description("Specifies a file name (optional).")]
        protected internal virtual string FileName
        {
            get {
                return FFileName;
            }
            set {
                FFileName = value;
            }
        }

        protected internal virtual TSBASHeaderTransferEncoding HeaderEncoding
        {
            get {
                return FHeaderEncoding;
            }
            set {
                SetHeaderEncoding(value);
            }
        }
        
        [DefaultValue(false)]
        [Description("Specifies if the absence of file name and file times should be ignored when loading a message.")]
        protected internal virtual bool IgnoreFileWarnings
        {
            get {
                return FIgnoreFileWarnings;
            }
            set {
                FIgnoreFileWarnings = value;
            }
        }

        /// <summary>
        /// An empty value makes Save generate a quoted ID.
        /// </summary>
        protected internal virtual string MessageID
        {
            get {
                return FMessageID;
            }
            set {
                FMessageID = value;
            }
        }

        protected internal virtual string Subject
        {
            get {
                return FSubject;
            }
            set {
                FSubject = value;
            }
        }

        /// <summary>
        /// Each event accessor adds to or removes from its handler field; the Do methods invoke
        /// those fields.
        /// </summary>
        protected internal virtual event TSBASMessageDecryptEvent OnDecrypt
        {
            add {
                FOnDecrypt += value;
            }
            remove {
                FOnDecrypt -= value;
            }
        }

        protected internal virtual event TSBASMessageDecryptEvent OnDecryptIDs
        {
            add {
                FOnDecryptIDs += value;
            }
            remove {
                FOnDecryptIDs -= value;
            }
        }

        protected internal virtual event TSBASMessageDecryptEvent OnDecrypting
        {
            add {
                FOnDecrypting += value;
            }
            remove {
                FOnDecrypting -= value;
            }
        }

        protected internal virtual event TSBASMessageErrorEvent OnError
        {
            add {
                FOnError += value;
            }
            remove {
                FOnError -= value;
            }
        }

        protected internal virtual event TSBASHeaderEvent OnHeaderAssembled
        {
            add {
                FOnHeaderAssembled += value;
            }
            remove {
                FOnHeaderAssembled -= value;
            }
        }

        protected internal virtual event TSBASHeaderEvent OnHeaderParsed
        {
            add {
                FOnHeaderParsed += value;
            }
            remove {
                FOnHeaderParsed -= value;
            }
        }

        protected internal virtual event SBUtils.TSBProgressEvent OnProgress
        {
            add {
                FOnProgress += value;
            }
            remove {
                FOnProgress -= value;
            }
        }

        protected internal virtual event TSBASMessageSignEvent OnSign
        {
            add {
                FOnSign += value;
            }
            remove {
                FOnSign -= value;
            }
        }

        protected internal virtual event TSBASMessageSignEvent OnSigning
        {
            add {
                FOnSigning += value;
            }
            remove {
                FOnSigning -= value;
            }
        }

        protected internal virtual event TSBASProcessingStepStart OnStepStart
        {
            add {
                FOnStepStart += value;
            }
            remove {
                FOnStepStart -= value;
            }
        }

        /// <summary>
        /// Receives, once an operation ends, any stream an OnTempRequest handler supplied with
        /// FreeStream set to false.
        /// </summary>
        protected internal virtual event TSBASStreamReleaseEvent OnTempRelease
        {
            add {
                FOnTempRelease += value;
            }
            remove {
                FOnTempRelease -= value;
            }
        }

        /// <summary>
        /// Lets a caller supply the temp stream used when encrypting or decrypting; without a
        /// handler an in-memory stream is used.
        /// </summary>
        protected internal virtual event TSBASStreamRequestEvent OnTempRequest
        {
            add {
                FOnTempRequest += value;
            }
            remove {
                FOnTempRequest -= value;
            }
        }

        protected internal virtual event TSBASMessageVerifyEvent OnVerify
        {
            add {
                FOnVerify += value;
            }
            remove {
                FOnVerify -= value;
            }
        }

        protected internal virtual event TSBASMessageVerifyEvent OnVerifyIDs
        {
            add {
                FOnVerifyIDs += value;
            }
            remove {
                FOnVerifyIDs -= value;
            }
        }

        protected internal virtual event TSBASMessageVerifyEvent OnVerifying
        {
            add {
                FOnVerifying += value;
            }
            remove {
                FOnVerifying -= value;
            }
        }

        public class MetaClass : MarshalByRefObject
        {
            protected internal MetaClass()
            {
            }
            
            internal static readonly TElASMessage.MetaClass instance = new TElASMessage.MetaClass();
            public static TElASMessage.MetaClass Instance
            {
                get {
                    return instance;
                }
            }

            public virtual Type ActualType
            {
                get {
                    return typeof(TElASMessage);
                }
            }

            public virtual object @new()
            {
                throw new Exception("Abstract Class");
            }
        }
        
        /// <summary>
        /// Returns the shared metaclass instance rather than a new object.
        /// </summary>
        public virtual TElASMessage.MetaClass GetMetaClass()
        {
            return TElASMessage.MetaClass.instance;
        }
    }
}

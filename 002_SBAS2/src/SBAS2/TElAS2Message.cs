/*
 * Models an AS2 message by adding the AS2 addressing and version headers to the generic AS message
 * base. On the way out, AssembleHeader writes AS2-From, AS2-To and AS2-Version before the base
 * adds its own fields, and ValidateSettings rejects empty or invalid names by throwing. On the way
 * in, DisassembleHeader lets the base parse first, then reads the three AS2 fields back and
 * reports problems through ProcessError. The factory overrides supply AS2-specific encryption,
 * signature, receipt and receipt request objects, and the typed properties cast the base's stored
 * objects back to those types. The events and most properties simply forward to base storage.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using SBUtils;
using SBSocket;
using SBCustomCertStorage;
using SBCryptoProv;
using SBCustomCryptoProv;
using SBProgressSource;
using SBHTTPSClient;
using SBHTTPSConstants;
using SBListenerCommon;
using SBHTTPSCommon;
using SBX509;
using SBConstants;
using SBSimpleSSL;
using SBSimpleSSLUtils;
using SBTransport;
using SBSimpleSSLServer;
using SBMIME;
using SBAS2;
using SBASCommon;
using Codes = SBASConstants.__Global;

namespace SBAS2
{
  [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
  [ToolboxItem(true)]
  public class TElAS2Message : TElASMessage
  {
    /// <summary>
    /// Originator name; it starts empty and is checked only by ValidateSettings and
    /// DisassembleHeader, never by the AS2From setter.
    /// </summary>
    protected internal String FFrom = "";
    protected internal String FTo = "";
    protected internal TSBAS2Version FVersion;

    /// <summary>
    /// Adds the AS2 fields only when the message scope is requested, then always calls the base so
    /// its fields follow. The version field is written as "1.1" only for as2Ver11 and as "1.0" for
    /// any other value.
    /// </summary>
    protected internal override void AssembleHeader(TElMessageHeader Header, TSBASHeaderScopes Scopes)
    {
      if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes))
      {
        Header.AddField("AS2-From", __Global.QuoteAS2Name(FFrom), false);
        Header.AddField("AS2-To", __Global.QuoteAS2Name(FTo), false);
        if (FVersion == TSBAS2Version.as2Ver11) Header.AddField("AS2-Version", "1.1", false); else Header.AddField("AS2-Version", "1.0", false);
      }

      base.AssembleHeader(Header, Scopes);
    }

    /// <summary>
    /// Encryption and signature objects are given this message when created, while receipt and
    /// receipt request objects are created without it.
    /// </summary>
    protected internal override TElASEncryption CreateEncryption() { return new TElAS2Encryption(this); }

    protected internal override TElASReceipt CreateReceipt() { return new TElAS2Receipt(); }

    protected internal override TElASReceiptRequest CreateReceiptRequest() { return new TElAS2ReceiptRequest(); }

    protected internal override TElASSignature CreateSignature() { return new TElAS2Signature(this); }
    
    /// <summary>
    /// Ignores the stream and always reports binary transfer encoding, so the data is never
    /// inspected here.
    /// </summary>
    protected internal override TSBASDataTransferEncoding DetectDataEncoding(Stream Data)
    {
      return TSBASDataTransferEncoding.dteBinary;
    }

    /// <summary>
    /// Runs the base parse first, then, for the message scope, reads only the first occurrence of
    /// each AS2 field. Invalid names are reported at warning level and an unknown version at error
    /// level, each with the final ProcessError argument false.
    /// </summary>
    protected internal override void DisassembleHeader(TElMessageHeader Header, ref TSBASHeaderScopes Scopes)
    {
      base.DisassembleHeader(Header, ref Scopes);
      if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes))
      {
        TElMessageHeaderField F = Header.GetField("AS2-From", 0);
        // Reset before the lookup, so a missing AS2-From header leaves an empty name, which then
        // goes through the same validity check as a present one.
        FFrom = "";
        if (F != null) FFrom = __Global.DequoteAS2Name(F.Value);
        if (!__Global.ValidAS2Name(FFrom)) ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_INVALID_ORIGINATOR, String.Format("AS2From: '{0}' is not a valid AS2 name", FFrom), false);
        F = Header.GetField("AS2-To", 0);
        FTo = "";
        if (F != null) FTo = __Global.DequoteAS2Name(F.Value);
        if (!__Global.ValidAS2Name(FTo)) ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_INVALID_RECIPIENT, String.Format("AS2To: '{0}' is not a valid AS2 name", FTo), false);
        F = Header.GetField("AS2-Version", 0);
        // Defaults to 1.0 before the lookup. A missing header gives a warning and leaves as2Ver10;
        // an unrecognised value such as "2.0" gives an error-level report and also leaves
        // as2Ver10.
        FVersion = TSBAS2Version.as2Ver10;
        if (F != null)
        {
          if (SBASUtils.__Global.SameText(F.Value, "1.1")) FVersion = TSBAS2Version.as2Ver11; else
            if (!SBASUtils.__Global.SameText(F.Value, "1.0")) ProcessError(TSBASDispositionModifier.dmError, Codes.SB_AS_ERROR_INVALID_VERSION, String.Format("AS2Version: '{0}' is not a valid AS2 protocol version", F.Value), false);
        } else ProcessError(TSBASDispositionModifier.dmWarning, Codes.SB_AS_ERROR_NO_VERSION, "No protocol version specified", false);
      }
    }

    /// <summary>
    /// The casts use as, so each getter returns null if the base field holds an object of another
    /// type.
    /// </summary>
    protected internal TElAS2Encryption GetEncryption()
    {
      return FEncryption as TElAS2Encryption;
    }

    protected internal TElAS2ReceiptRequest GetReceiptRequest()
    {
      return FReceiptRequest as TElAS2ReceiptRequest;
    }

    protected internal TElAS2Signature GetSignature()
    {
      return FSignature as TElAS2Signature;
    }

    /// <summary>
    /// The setters copy the given object's settings via Assign into the instance the message
    /// already owns, rather than replacing it, so the caller keeps its own object and the message
    /// keeps its reference.
    /// </summary>
    protected internal void SetEncryption(TElAS2Encryption Value) { FEncryption.Assign(Value); }

    protected internal void SetReceiptRequest(TElAS2ReceiptRequest Value) { FReceiptRequest.Assign(Value); }

    protected internal void SetSignature(TElAS2Signature Value) { FSignature.Assign(Value); }

    /// <summary>
    /// Checks outgoing settings after the base checks and throws on the first failure. AS2From is
    /// tested before AS2To, and for each name emptiness (null or zero length) comes before
    /// validity, so a message with both names empty reports the originator error.
    /// </summary>
    protected internal override void ValidateSettings(Stream Data)
    {
      base.ValidateSettings(Data);
      if (FFrom == null || FFrom.Length == 0) throw new EElAS2MessageError("AS2From field cannot be empty", Codes.SB_AS_ERROR_INVALID_ORIGINATOR, 0);
      if (!__Global.ValidAS2Name(FFrom)) throw new EElAS2MessageError(String.Format("AS2From: '{0}' is not a valid AS2 name", FFrom), Codes.SB_AS_ERROR_INVALID_ORIGINATOR, 0);
      if (FTo == null || FTo.Length == 0) throw new EElAS2MessageError("AS2To field cannot be empty", Codes.SB_AS_ERROR_INVALID_RECIPIENT, 0);
      if (!__Global.ValidAS2Name(FTo)) throw new EElAS2MessageError(String.Format("AS2To: '{0}' is not a valid AS2 name", FTo), Codes.SB_AS_ERROR_INVALID_RECIPIENT, 0);
    }

    /// <summary>
    /// Each event override forwards add and remove to the base event of the same name, so handlers
    /// attached here are the ones the base class holds; the overrides add nothing beyond their
    /// Description attributes.
    /// </summary>
    [Description("Occurs when the message is decrypted.")]
    protected internal override event TSBASMessageDecryptEvent OnDecrypt
    {
      add { base.OnDecrypt += value; }
      remove { base.OnDecrypt -= value; }
    }

    [Description("Occurs when encryptor info is available.")]
    protected internal override event TSBASMessageDecryptEvent OnDecryptIDs
    {
      add { base.OnDecryptIDs += value; }
      remove { base.OnDecryptIDs -= value; }
    }

    [Description("Occurs before decrypting the receipt.")]
    protected internal override event TSBASMessageDecryptEvent OnDecrypting
    {
      add { base.OnDecrypting += value; }
      remove { base.OnDecrypting -= value; }
    }

    [Description("Occurs when a message parsing error detected.")]
    protected internal override event TSBASMessageErrorEvent OnError
    {
      add { base.OnError += value; }
      remove { base.OnError -= value; }
    }
   
    [Description("Occurs when a header is assembled. Allows to add custom fields.")]
    protected internal override event TSBASHeaderEvent OnHeaderAssembled
    {
      add { base.OnHeaderAssembled += value; }
      remove { base.OnHeaderAssembled -= value; }
    }

    [Description("Occurs when a header is parsed. Allows to read custom fields.")]
    protected internal override event TSBASHeaderEvent OnHeaderParsed
    {
      add { base.OnHeaderParsed += value; }
      remove { base.OnHeaderParsed -= value; }
    }

    [Description("Occurs while the message is being processed.")]
    protected internal override event TSBProgressEvent OnProgress
    {
      add { base.OnProgress += value; }
      remove { base.OnProgress -= value; }
    }

    [Description("Occurs after signing the message.")]
    protected internal override event TSBASMessageSignEvent OnSign
    {
      add { base.OnSign += value; }
      remove { base.OnSign -= value; }
    }

    [Description("Occurs before signing the message.")]
    protected internal override event TSBASMessageSignEvent OnSigning
    {
      add { base.OnSigning += value; }
      remove { base.OnSigning -= value; }
    }

    [Description("Occurs when next step of message processing is started.")]
    protected internal override event TSBASProcessingStepStart OnStepStart
    {
      add { base.OnStepStart += value; }
      remove { base.OnStepStart -= value; }
    }

    [Description("Occurs when the temporary stream is not needed anymore.")]
    protected internal override event TSBASStreamReleaseEvent OnTempRelease
    {
      add { base.OnTempRelease += value; }
      remove { base.OnTempRelease -= value; }
    }

    [Description("Occurs when a temporary stream is needed.")]
    protected internal override event TSBASStreamRequestEvent OnTempRequest
    {
      add { base.OnTempRequest += value; }
      remove { base.OnTempRequest -= value; }
    }

    [Description("Occurs after signatures verification and reports verification results.")]
    protected internal override event TSBASMessageVerifyEvent OnVerify
    {
      add { base.OnVerify += value; }
      remove { base.OnVerify -= value; }
    }

    [Description("Occurs when signer info is available.")]
    protected internal override event TSBASMessageVerifyEvent OnVerifyIDs
    {
      add { base.OnVerifyIDs += value; }
      remove { base.OnVerifyIDs -= value; }
    }

    [Description("Occurs before signatures verification.")]
    protected internal override event TSBASMessageVerifyEvent OnVerifying
    {
      add { base.OnVerifying += value; }
      remove { base.OnVerifying -= value; }
    }
    
    /// <summary>
    /// Sets the version explicitly so a new message matches the DefaultValue attribute on Version.
    /// </summary>
    public TElAS2Message() : base()
    {
      FVersion = TSBAS2Version.as2Ver10;
    }

    /// <summary>
    /// Copies the shared base state, then copies the AS2 names and version only if Source is itself
    /// an AS2 message; for any other message type these three fields keep their current values.
    /// </summary>
    public override void Assign(TElASMessage Source)
    {
      base.Assign(Source);
      if (Source is TElAS2Message)
      {
        FFrom = (Source as TElAS2Message).FFrom;
        FTo = (Source as TElAS2Message).FTo;
        FVersion = (Source as TElAS2Message).FVersion;
      }
    }

    /// <summary>
    /// Returns the single static metaclass instance rather than creating one per call.
    /// </summary>
    public override TElASMessage.MetaClass GetMetaClass() { return TElAS2Message.MetaClass.instance; }

    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    new public class MetaClass : TElASMessage.MetaClass
    {
      internal static readonly TElAS2Message.MetaClass instance;

      protected internal MetaClass() : base() {}

      public override Type ActualType { get { return typeof(TElAS2Message); } }
      public override object @new() { return new TElAS2Message(); }
      public static TElAS2Message.MetaClass Instance { get { return instance; } }

      /// <summary>
      /// Builds the singleton once, before the first access to Instance or instance.
      /// </summary>
      static MetaClass()
      {
        instance = new TElAS2Message.MetaClass();
      }

    } /*class TElAS2Message.MetaClass*/

    [Browsable(false)]
    protected internal override Boolean Cancelled { get { return FCancelled; } }

    [Browsable(false)]
    protected internal override TElASMessageErrorList Errors { get { return FErrors; } }

    /// <summary>
    /// The setter stores the value as given; an empty or malformed name surfaces only when
    /// ValidateSettings runs.
    /// </summary>
    [Description("Specifies AS2 name of the message originator.")]
    public String AS2From { get { return FFrom; } set { FFrom = value; } }

    [Description("Specifies AS2 name of the message recipient.")]
    public String AS2To { get { return FTo; } set { FTo = value; } }

    /// <summary>
    /// These protected overrides read and write the base class fields directly and add no checks.
    /// </summary>
    protected internal override String Charset { get { return FCharset; } set { FCharset = value; } }

    protected internal override TSBASCharsetMode CharsetMode { get { return FCharsetMode; } set { FCharsetMode = value; } }

    protected internal override String ContentType { get { return FContentType; } set { FContentType = value; } }

    protected internal override TSBASDataTransferEncoding DataEncoding { get { return FDataEncoding; } set { FDataEncoding = value; } }

    protected internal override DateTime Date { get { return FDate; } set { FDate = value; } }

    public TElAS2Encryption Encryption { get { return GetEncryption(); } set { SetEncryption(value); } }
    
    protected internal override DateTime FileCreated { get { return FFileCreated; } set { FFileCreated = value; } }

    protected internal override DateTime FileModified { get { return FFileModified; } set { FFileModified = value; } }

    protected internal override String FileName { get { return FFileName; } set { FFileName = value; } }

    protected internal override TSBASHeaderTransferEncoding HeaderEncoding { get { return FHeaderEncoding; } set { FHeaderEncoding = value; } }

    protected internal override Boolean IgnoreFileWarnings { get { return FIgnoreFileWarnings; } set { FIgnoreFileWarnings = value; } }

    protected internal override String MessageID { get { return FMessageID; } set { FMessageID = value; } }

    public TElAS2ReceiptRequest ReceiptRequest { get { return GetReceiptRequest(); } set { SetReceiptRequest(value); } }

    public TElAS2Signature Signature { get { return GetSignature(); } set { SetSignature(value); } }

    protected internal override String Subject { get { return FSubject; } set { FSubject = value; } }
    
    [Description("Specifies AS2 protocol version.")]
    [DefaultValue(TSBAS2Version.as2Ver10)]
    public TSBAS2Version Version { get { return FVersion; } set { FVersion = value; } }
  } /* class TElAS2Message */

} /* namespace SBAS2 */

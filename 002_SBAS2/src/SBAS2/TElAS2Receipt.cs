/*
 * Extends the base receipt with the AS2 sender name, recipient name and protocol version, and maps
 * them to and from the AS2-From, AS2-To and AS2-Version header fields. Header assembly writes the
 * quoted names and the version only in message scope and then lets the base add its own fields.
 * Parsing does the reverse after the base has run, reporting bad or missing values through
 * ProcessError instead of throwing. ValidateSettings throws on empty or invalid names. Assign can
 * copy from another receipt or build a reply from an AS2 message, with From and To swapped.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

using SBDN;
using SBUtils;
using SBASBase;
using SBASCommon;
using SBASUtils;
using SBHashFunction;
using SBMIME;
using Codes = SBASConstants.__Global;

namespace SBAS2
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	[ToolboxItem(true)]
	public class TElAS2Receipt : TElASReceipt
	{
		/// <summary>
		/// Singleton metaclass that reports TElAS2Receipt as the actual type and creates
		/// default-constructed instances of it.
		/// </summary>
		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class MetaClass : TElASReceipt.MetaClass {
			protected internal MetaClass() {}
			
			public static TElAS2Receipt.MetaClass Instance { get { return TElAS2Receipt.MetaClass.instance; } }
			internal static readonly TElAS2Receipt.MetaClass instance = new TElAS2Receipt.MetaClass();

			public override Type ActualType { get { return typeof(TElAS2Receipt); } }
			
			public override Object @new() { return new TElAS2Receipt(); }
		}

		/// <summary>
		/// AS2 name of the party issuing this receipt, stored unquoted; quoting is added only when
		/// the header is written.
		/// </summary>
		protected internal string FFrom;
		protected internal string FTo;
		/// <summary>
		/// Only as2Ver11 is written as "1.1"; every other value is written as "1.0".
		/// </summary>
		protected internal TSBAS2Version FVersion;

		/// <summary>
		/// The AS2 fields are added only when Scopes contains hsMessage, and they are added before
		/// the base class adds its own fields.
		/// </summary>
		protected internal override void AssembleHeader(TElMessageHeader Header, TSBASHeaderScopes Scopes)
		{
			if ((TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes))) {
				Header.AddField("AS2-From", __Global.QuoteAS2Name(FFrom), false);
				Header.AddField("AS2-To", __Global.QuoteAS2Name(FTo), false);
				if (FVersion == TSBAS2Version.as2Ver11)
					Header.AddField("AS2-Version", "1.1", false);
				else
					Header.AddField("AS2-Version", "1.0", false);
			}
			base.AssembleHeader(Header, Scopes);
		}

		protected internal override TElASSignature CreateSignature() { return new TElAS2Signature(this); }

		/// <summary>
		/// The base fills FFinalRecipient or FOriginalRecipient first, so this step strips the AS2
		/// quoting from the stored value. It matches the QuoteAS2Name calls in Assign.
		/// </summary>
		protected internal override void DecodeDispositionField(string Name, string Value)
		{
			base.DecodeDispositionField(Name, Value);

			if (SBASUtils.__Global.SameText(Name, "Final-Recipient"))
				FFinalRecipient = __Global.DequoteAS2Name(FFinalRecipient);
			else if (SBASUtils.__Global.SameText(Name, "Original-Recipient"))
				FOriginalRecipient = __Global.DequoteAS2Name(FOriginalRecipient);
		}

		protected internal override void DisassembleHeader(TElMessageHeader Header, ref TSBASHeaderScopes Scopes)
		{
			// Scopes is passed by ref, so the base may change it, and the hsMessage check below
			// sees the updated value.
			base.DisassembleHeader(Header, ref Scopes);
			if ((TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes))) {
				TElMessageHeaderField Field = Header.GetField("AS2-From", 0);
				// Reset before lookup so a missing AS2-From leaves an empty name rather than a
				// stale one, and that empty name still goes through ValidAS2Name.
				FFrom = "";
				if ((Field != null)) FFrom = __Global.DequoteAS2Name(Field.Value);
				if (!(__Global.ValidAS2Name(FFrom)))
					ProcessError(Codes.SB_AS_ERROR_INVALID_ORIGINATOR, string.Format("AS2From: '{0}' is not a valid AS2 name", FFrom), false);

				Field = Header.GetField("AS2-To", 0);
				FTo = "";
				if ((Field != null)) FTo = __Global.DequoteAS2Name(Field.Value);
				if (!(__Global.ValidAS2Name(FTo)))
					ProcessError(Codes.SB_AS_ERROR_INVALID_RECIPIENT, string.Format("AS2To: '{0}' is not a valid AS2 name", FTo), false);

				Field = Header.GetField("AS2-Version", 0);
				// Defaults to 1.0. An unrecognised value such as "2.0" is reported and the version
				// stays 1.0. A missing field is reported as a separate error and also leaves 1.0.
				FVersion = TSBAS2Version.as2Ver10;
				if ((Field != null)) {
					// SameText is used, so a case difference in the field value does not cause an
					// error.
					if (SBASUtils.__Global.SameText(Field.Value, "1.1")) {
						FVersion = TSBAS2Version.as2Ver11;
					} else {
						if (!(SBASUtils.__Global.SameText(Field.Value, "1.0")))
							ProcessError(Codes.SB_AS_ERROR_INVALID_VERSION, string.Format("AS2Version: '{0}' is not a valid AS2 protocol version", Field.Value), false);
					}
				} else
					ProcessError(Codes.SB_AS_ERROR_NO_VERSION, "No protocol version specified", false);
			}
		}

		/// <summary>
		/// Returns null if FSignature is not a TElAS2Signature. CreateSignature supplies that type
		/// for this class.
		/// </summary>
		protected internal TElAS2Signature GetSignature() { return FSignature as TElAS2Signature; }

		/// <summary>
		/// Copies the given signature's settings into the existing signature object instead of
		/// replacing the reference.
		/// </summary>
		protected internal void SetSignature(TElAS2Signature Value) { FSignature.Assign(Value); }

		/// <summary>
		/// Runs the base checks first, then throws for AS2 names. The empty check comes before
		/// ValidAS2Name so an empty name gets its own message.
		/// </summary>
		protected internal override void ValidateSettings()
		{
			base.ValidateSettings();
			if ((FFrom == null || FFrom.Length == 0))
				throw new EElAS2MessageError("AS2From field cannot be empty", Codes.SB_AS_ERROR_INVALID_ORIGINATOR, 0);
			
			if (!(__Global.ValidAS2Name(FFrom)))
				throw new EElAS2MessageError(string.Format("AS2From: '{0}' is not a valid AS2 name", FFrom), Codes.SB_AS_ERROR_INVALID_ORIGINATOR, 0);
			
			if (FTo == null || FTo.Length == 0)
				throw new EElAS2MessageError("AS2To field cannot be empty", Codes.SB_AS_ERROR_INVALID_RECIPIENT, 0);
			
			if (!(__Global.ValidAS2Name(FTo)))
				throw new EElAS2MessageError(string.Format("AS2To: '{0}' is not a valid AS2 name", FTo), Codes.SB_AS_ERROR_INVALID_RECIPIENT, 0);
		}

		#region Properties
		[Browsable(false)]
		protected internal override TElASMessageErrorList Errors { get { return FErrors; } }

		[Browsable(false)]
		protected internal override byte[] ReceivedContentDigest { get { return FReceivedContentDigest; } set { FReceivedContentDigest =value; } }

		[Browsable(false)]
		protected internal override TSBASSignatureDigestAlgorithm ReceivedContentDigestAlgorithm { get { return FReceivedContentDigestAlgorithm; } set { FReceivedContentDigestAlgorithm =value; } }

		protected internal override TSBASDispositionActionMode ActionMode { get { return FActionMode; } set { FActionMode = value;} }

		/// <summary>
		/// The setter does not validate; a bad name is caught only by ValidateSettings or by
		/// parsing.
		/// </summary>
		[Description("Specifies AS2 name of the receipt originator.")]
		[DefaultValue(@"")]
		public string AS2From { get { return FFrom; } set { FFrom = value;} }

		[Description("Specifies AS2 name of the receipt recipient.")]
		[DefaultValue(@"")]
		public string AS2To { get { return FTo; } set { FTo = value;} }

		protected internal override DateTime Date { get { return FDate; } set { FDate = value;} }

		protected internal override bool DetailedErrors { get { return FDetailedErrors; } set { FDetailedErrors =value; } }

		protected internal override string FinalRecipient { get { return FFinalRecipient; } set { FFinalRecipient = value;} }

		protected internal override string MDNGateway { get { return FMDNGateway; } set { FMDNGateway = value;} }

		protected internal override string MessageID { get { return FMessageID; } set { FMessageID = value;} }

		protected internal override string OriginalMessageID { get { return FOriginalMessageID; } set { FOriginalMessageID = value;} }

		protected internal override string OriginalRecipient { get { return FOriginalRecipient; } set { FOriginalRecipient = value;} }

		protected internal override string ReportCharset { get { return FReportCharset; } set { FReportCharset = value;} }

		protected internal override TSBASCharsetMode ReportCharsetMode { get { return FReportCharsetMode; } set { FReportCharsetMode = value;} }

		protected internal override TSBASHeaderTransferEncoding ReportEncoding { get { return FReportEncoding; } set { FReportEncoding = value;} }

		protected internal override string ReportingUA { get { return FReportingUA; } set { FReportingUA = value;} }

		protected internal override TSBASDispositionSendingMode SendingMode { get { return FSendingMode; } set { FSendingMode = value;} }

		/// <summary>
		/// Assigning this property copies into the current signature through SetSignature.
		/// </summary>
		public TElAS2Signature Signature { get { return GetSignature(); } set { SetSignature(value); } }

		protected internal override bool SortErrors { get { return FSortErrors; } set { FSortErrors =value; } }

		protected internal override string Subject { get { return FSubject; } set { FSubject = value;} }

		protected internal override string Text { get { return FText; } set { FText = value;} }

		protected internal override string TextCharset { get { return FTextCharset; } set { FTextCharset = value;} }

		protected internal override TSBASCharsetMode TextCharsetMode { get { return FTextCharsetMode; } set { FTextCharsetMode = value;} }

		protected internal override string TextContentType { get { return FTextContentType; } set { FTextContentType = value;} }

		protected internal override TSBASHeaderTransferEncoding TextEncoding { get { return FTextEncoding; } set { FTextEncoding = value;} }

		/// <summary>
		/// The default of as2Ver10 matches the value set in the constructor.
		/// </summary>
		[DefaultValue(TSBAS2Version.as2Ver10)]
		[Description("Specifies AS2 protocol version.")]
		public TSBAS2Version Version { get { return FVersion; } set { FVersion = value;} }
		#endregion

		#region Events
		/// <summary>
		/// These events add no behaviour here; each accessor forwards the handler to the matching
		/// base event.
		/// </summary>
		[Description("Occurs when a receipt parsing error detected.")]
		protected internal override event TSBASReceiptErrorEvent OnError { add { base.OnError += value; } remove { base.OnError -= value; } }

		[Description("Occurs when a header is assembled. Allows to add custom fields.")]
		protected internal override event TSBASHeaderEvent OnHeaderAssembled { add { base.OnHeaderAssembled += value; } remove { base.OnHeaderAssembled -= value; } }

		[Description("Occurs when a header is parsed. Allows to read custom fields.")]
		protected internal override event TSBASHeaderEvent OnHeaderParsed { add { base.OnHeaderParsed += value; } remove { base.OnHeaderParsed -= value; } }

		[Description("Occurs after signing the receipt.")]
		protected internal override event TSBASMessageSignEvent OnSign { add { base.OnSign += value; } remove { base.OnSign -= value; } }

		[Description("Occurs before signing the receipt.")]
		protected internal override event TSBASMessageSignEvent OnSigning { add { base.OnSigning += value; } remove { base.OnSigning -= value; } }

		[Description("Occurs when next step of receipt processing is started.")]
		protected internal override event TSBASProcessingStepStart OnStepStart { add { base.OnStepStart += value; } remove { base.OnStepStart -= value; } }

		[Description("Occurs after signatures verification and reports verification results.")]
		protected internal override event TSBASMessageVerifyEvent OnVerify { add { base.OnVerify += value; } remove { base.OnVerify -= value; } }

		[Description("Occurs when signer info is available.")]
		protected internal override event TSBASMessageVerifyEvent OnVerifyIDs { add { base.OnVerifyIDs += value; } remove { base.OnVerifyIDs -= value; } }

		[Description("Occurs before signatures verification.")]
		protected internal override event TSBASMessageVerifyEvent OnVerifying { add { base.OnVerifying += value; } remove { base.OnVerifying -= value; } }
		#endregion

		#region Constructor
		/// <summary>
		/// Starts with empty names, which ValidateSettings rejects until AS2From and AS2To are set.
		/// </summary>
		public TElAS2Receipt()
		{
			FFrom = "";
			FTo = "";
			FVersion = TSBAS2Version.as2Ver10;
		}
		#endregion

		#region Methods
		/// <summary>
		/// The base copies the shared receipt state first, then the AS2-specific values are added
		/// for the two supported source types.
		/// </summary>
		public override void Assign(Object Source)
		{
			base.Assign(Source);
			if (Source is TElAS2Receipt) {
				FFrom = ((TElAS2Receipt)(Source)).FFrom;
				FTo = ((TElAS2Receipt)(Source)).FTo;
				FVersion = ((TElAS2Receipt)(Source)).FVersion;
			} else if (Source is TElAS2Message) {
				// A receipt answers the message, so the message's recipient becomes the receipt's
				// sender and vice versa. For example, a message from A to B yields a receipt from
				// B to A.
				FFrom = ((TElAS2Message)(Source)).FTo;
				FTo = ((TElAS2Message)(Source)).FFrom;
				FVersion = ((TElAS2Message)(Source)).FVersion;
				// The receipt signature uses the digest algorithm named in the message's receipt
				// request.
				Signature.FDigestAlgorithm = ((TElAS2Message)(Source)).ReceiptRequest.DigestAlgorithm;
				// Both recipient fields are set to the quoted name of the message's recipient.
				// DecodeDispositionField removes that quoting again when a receipt is parsed.
				FFinalRecipient = __Global.QuoteAS2Name(((TElAS2Message)(Source)).FTo);
				FOriginalRecipient = __Global.QuoteAS2Name(((TElAS2Message)(Source)).FTo);
			}
		}
		
		/// <summary>
		/// Returns the shared metaclass instance, not a new object.
		/// </summary>
		public override TElASReceipt.MetaClass GetMetaClass() { return TElAS2Receipt.MetaClass.instance; }
		#endregion
	}
}

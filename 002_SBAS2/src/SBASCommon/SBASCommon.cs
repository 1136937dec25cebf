/*
 * Reads and writes disposition-notification receipts as MIME multipart/report messages, which a
 * subclass-supplied TElASSignature can wrap in a signature. Save first fills unset settings
 * through ValidateSettings. It then emits each header through EncodeHeader and AssembleHeader and
 * each body through EncodeText and EncodeReport, with WriteBoundary separating the parts; for a
 * signed receipt it measures the written report block and hands it to the signature. Load clears
 * state, parses the top header with DecodeHeader and DisassembleHeader, splits the body with
 * TElMultiPartList, decodes the text and disposition fields back into the F-fields, and verifies
 * an enabled signature. Every problem funnels through ProcessError, which clears FResult and
 * throws unless a non-critical error is left ignored by the OnError handler.
 */
using System;
using System.IO;
using SBMIME;
using SBUtils;
using SBASUtils;
using Codes = SBASConstants.__Global;


namespace SBASCommon
{
/// <summary>
/// Abstract base for receipts. Subclasses supply the signature object through CreateSignature,
/// which the constructor calls before any other field is set. They may also override the Detect*
/// defaults and the virtual encode and decode steps. The properties are protected internal, so
/// derived classes decide what to expose publicly.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
[System.ComponentModel.ToolboxItem(false)]
public abstract class TElASReceipt : TSBControlBase
{
	/// <summary>
	/// Written as automatic-action or manual-action in the Disposition field; any value other than
	/// damManual is encoded as automatic-action.
	/// </summary>
	protected internal TSBASDispositionActionMode FActionMode;
	/// <summary>
	/// Multipart/report delimiter. AssembleHeader generates a fresh one each time the receipt scope
	/// is assembled, and DisassembleHeader reads it back. WriteBoundary uses whatever value is
	/// current, so the receipt header must be assembled before the first boundary is written.
	/// </summary>
	protected internal string FBoundary;
	/// <summary>
	/// Receipt date. new DateTime(0) means unset, and ValidateSettings replaces it with the current
	/// time on Save.
	/// </summary>
	protected internal DateTime FDate;
	/// <summary>
	/// When true, EncodeErrors adds an X-SB-Details line with code and description after each error
	/// line; DecodeDispositionField reads such a line back into the last error.
	/// </summary>
	protected internal bool FDetailedErrors;
	protected internal bool FDisposed;
	/// <summary>
	/// Holds the disposition status, the modifier and the individual errors. It is created in the
	/// constructor, modified in place by Load, Assign and Clear, and freed in Dispose.
	/// </summary>
	protected internal TElASMessageErrorList FErrors;
	protected internal string FFinalRecipient;
	protected internal string FMDNGateway;
	protected internal string FMessageID;
	protected internal string FOriginalMessageID;
	protected internal string FOriginalRecipient;
	protected internal byte[] FReceivedContentDigest;
	protected internal TSBASSignatureDigestAlgorithm FReceivedContentDigestAlgorithm;
	protected internal string FReportCharset;
	/// <summary>
	/// With cmMessageDefined, Load takes the report charset from the message and Clear blanks
	/// FReportCharset; in the other modes a charset set by the caller survives both.
	/// </summary>
	protected internal TSBASCharsetMode FReportCharsetMode;
	protected internal TSBASHeaderTransferEncoding FReportEncoding;
	protected internal string FReportingUA;
	/// <summary>
	/// Set true at the start of Load and cleared by ProcessError, so it tells whether any error
	/// occurred, even an ignored one; Load returns it.
	/// </summary>
	protected internal bool FResult;
	protected internal TSBASDispositionSendingMode FSendingMode;
	/// <summary>
	/// When Enabled, the signature adds its own header fields, wraps the report in a signed
	/// structure on Save, and is decoded and verified on Load.
	/// </summary>
	protected internal TElASSignature FSignature;
	/// <summary>
	/// When true, EncodeErrors sorts FErrors before writing the error lines.
	/// </summary>
	protected internal bool FSortErrors;
	protected internal string FSubject;
	protected internal string FText;
	protected internal string FTextCharset;
	protected internal TSBASCharsetMode FTextCharsetMode;
	protected internal string FTextContentType;
	protected internal TSBASHeaderTransferEncoding FTextEncoding;
	
	/// <summary>
	/// Backing delegates for the events declared below; each Do* method invokes its delegate only
	/// when it is not null.
	/// </summary>
	protected internal TSBASReceiptErrorEvent FOnError;
	protected internal TSBASHeaderEvent FOnHeaderAssembled;
	protected internal TSBASHeaderEvent FOnHeaderParsed;
	protected internal TSBASMessageSignEvent FOnSign;
	protected internal TSBASMessageSignEvent FOnSigning;
	protected internal TSBASProcessingStepStart FOnStepStart;
	protected internal TSBASMessageVerifyEvent FOnVerify;
	protected internal TSBASMessageVerifyEvent FOnVerifyIDs;
	protected internal TSBASMessageVerifyEvent FOnVerifying;

	/// <summary>
	/// License type that Load and Save require the value of GetLicense to include.
	/// </summary>
	private const SBUtils.TSBLicenseType ASLicenseType = (SBUtils.TSBLicenseType) 21;

	/// <summary>
	/// Used by DecodeDisposition to split the decoded report into lines; only CRLF pairs split, so
	/// a lone LF stays inside a line.
	/// </summary>
	private static readonly string[] CRLFSeparator = new string[] {"\r\n"};

	/// <summary>
	/// Called from the constructor, which assigns event fields on the result straight away, so it
	/// must return a live object.
	/// </summary>
	protected internal abstract TElASSignature CreateSignature();

	/// <summary>
	/// Adds the fields for each scope present in Scopes, then lets an enabled signature add its own
	/// fields and fires OnHeaderAssembled. The transfer-encoding switches map only the four
	/// concrete encodings, so hteAuto must already have been resolved by ValidateSettings before
	/// this runs.
	/// </summary>
	protected internal virtual void AssembleHeader(TElMessageHeader Header, TSBASHeaderScopes Scopes)
	{
		
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes))
		{
			// The date is converted to UTC before being formatted in HTTP date style.
			Header.AddField("Date", SBHTTPSClient.__Global.DateTimeToHTTPTime(FDate.ToUniversalTime()), false);
			Header.AddField("Message-ID", FMessageID, false);
			// Subject is omitted when empty; DisassembleHeader then reads it back as an empty
			// string.
			if (FSubject != null && FSubject.Length != 0)
				Header.AddField("Subject", FSubject, false);
		}
		
		TElMessageHeaderField field;
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsReceipt, Scopes))
		{
			field = Header.AddField("Content-Type", "multipart/report", true);
			field.AddParam("report-type", "disposition-notification");
			// A new boundary is generated on every call with this scope and overwrites FBoundary.
			// The WriteBoundary calls that separate the report parts then use it.
			FBoundary = SBUtils.__Global.StringOfBytes(TElMultiPartList.MetaClass.Instance.GenerateBoundary());
			field.AddParam("boundary", FBoundary);
		}
		
		// enc is shared by the text block and the disposition block; each switch overwrites it
		// when its scope is present.
		string enc = null;
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsText, Scopes))
		{
			field = Header.AddField("Content-Type", FTextContentType, false);
			field.AddParam("charset", FTextCharset);
			switch (FTextEncoding)
			{
								case TSBASHeaderTransferEncoding.hte7Bit:
							enc = "7bit";
							break;
						
								case TSBASHeaderTransferEncoding.hte8Bit:
							enc = "8bit";
							break;
						
								case TSBASHeaderTransferEncoding.hteBase64:
							enc = "base64";
							break;
						
								case TSBASHeaderTransferEncoding.hteQuotedPrintable:
							enc = "quoted-printable";
							break;
						
			}
			Header.AddField("Content-Transfer-Encoding", enc, false);
		}
		
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsDisposition, Scopes))
		{
			field = Header.AddField("Content-Type", "message/disposition-notification", false);
			// Unlike the text part, the report part omits the charset parameter when
			// FReportCharset is empty.
			if (FReportCharset != null && FReportCharset.Length != 0)
				field.AddParam("charset", FReportCharset);
			switch (FReportEncoding)
			{
								case TSBASHeaderTransferEncoding.hte7Bit:
							enc = "7bit";
							break;
						
								case TSBASHeaderTransferEncoding.hte8Bit:
							enc = "8bit";
							break;
						
								case TSBASHeaderTransferEncoding.hteBase64:
							enc = "base64";
							break;
						
								case TSBASHeaderTransferEncoding.hteQuotedPrintable:
							enc = "quoted-printable";
							break;
						
			}
			Header.AddField("Content-Transfer-Encoding", enc, false);
		}
		
		// Signature fields are added only for an enabled signature, and after the receipt's own
		// fields.
		if (FSignature.Enabled) FSignature.AssembleHeader(Header, Scopes);
		// OnHeaderAssembled sees the complete header, including any signature fields, before
		// EncodeHeader serializes it.
		DoHeaderAssembled(Header, Scopes);

	}

	/// <summary>
	/// Decodes the disposition part's body and feeds its fields to DecodeDispositionLine. The body
	/// is Part.BodyLen bytes starting at Part.StreamPosBegin. It passes through a transfer-decoding
	/// stream chosen by FReportEncoding, is collected in an ANSI buffer, and is converted from
	/// FReportCharset to UTF-16. Load first runs DisassembleHeader with the disposition scope,
	/// which sets FReportEncoding to a concrete value, defaulting to 8bit.
	/// </summary>
	protected internal void DecodeDisposition(Stream Stream, TElMessagePart Part)
	{
		
		TElConverter Converter;
		SBMIMEEnc.TElMimeEncodingStream InStream = null;
		SBMIMEStream.TAnsiStringStream Buffer;
		string S;
		switch (FReportEncoding)
		{
						case TSBASHeaderTransferEncoding.hte7Bit:
					InStream = new SBMIMEEnc.TEl7BitStream(Stream, Part.BodyLen, 0);
					break;
					
						case TSBASHeaderTransferEncoding.hte8Bit:
					InStream = new SBMIMEEnc.TEl8BitStream(Stream, Part.BodyLen, 0);
					break;
					
						case TSBASHeaderTransferEncoding.hteBase64:
					InStream = new SBMIMEEnc.TElBase64Stream(Stream, Part.BodyLen, 0);
					break;
					
						case TSBASHeaderTransferEncoding.hteQuotedPrintable:
					InStream = new SBMIMEEnc.TElQuotedPrintableStream(Stream, Part.BodyLen, 0);
					break;
					
		}
		try
		{
			// An empty charset falls back to us-ascii so the converter has a source charset; the
			// fallback is stored in FReportCharset.
			if (FReportCharset == null || FReportCharset.Length == 0) FReportCharset = "us-ascii";
			// Positions the underlying stream at the start of the part body before copying through
			// InStream.
			Stream.Position = Part.StreamPosBegin;
			Buffer = new SBMIMEStream.TAnsiStringStream();
			try
			{
				SBASUtils.__Global.CopyStream(InStream, Buffer, 0L, Part.BodyLen, false, null);
				InStream.Flush();
				Converter = new TElConverter(FReportCharset, "utf-16");
				try
				{
					Converter.ConvertToUnicode(Buffer.AnsiData, out S, 0);
				}
				finally
				{
					object tmpConverter = Converter;
					SBUtils.__Global.FreeAndNil(ref tmpConverter);
					Converter = tmpConverter as TElConverter;
				}
			}
			finally
			{
				object tmpBuffer = Buffer;
				SBUtils.__Global.FreeAndNil(ref tmpBuffer);
				Buffer = tmpBuffer as SBMIMEStream.TAnsiStringStream;
			}
		}
		finally
		{
			object tmpInStream = InStream;
			SBUtils.__Global.FreeAndNil(ref tmpInStream);
			InStream = tmpInStream as SBMIMEEnc.TElMimeEncodingStream;
		}
		// A body that decodes to nothing leaves all disposition fields unchanged.
		if (S == null || S.Length == 0) return;
		// RemoveEmptyEntries drops blank lines, so empty lines between fields are skipped.
		string[] Fields = S.Split(CRLFSeparator, StringSplitOptions.RemoveEmptyEntries);
		S = "";
		
		for (int i = 0; i < Fields.Length; i++)
		{
			if (Fields[i] == null || Fields[i].Length == 0) continue;
			char c = Fields[i][0];
			// A line starting with a tab or space continues the previous field: its leading
			// whitespace is trimmed and a single space joins it on. For example, a Disposition
			// line ending "mdn-sent-automatically;" followed by "\tprocessed/error" becomes one
			// line ending "mdn-sent-automatically; processed/error". That is the layout
			// EncodeErrors writes.
			if (c == '\t' || c == ' ')
				S = S + " " + Fields[i].TrimStart(new char[]{});
			else
			{
				// A new field has started, so the accumulated previous line is complete and is
				// decoded now.
				if (S != null && S.Length != 0) DecodeDispositionLine(S);
				S = Fields[i];
			}
		}
	
		// The last accumulated line has no following field to trigger it, so it is decoded after
		// the loop.
		if (S != null && S.Length != 0) DecodeDispositionLine(S);
	}

	/// <summary>
	/// Stores one report field, matched by name with SameText, and silently ignores unknown names.
	/// A critical error throws through ProcessError. Non-critical errors are recorded, and parsing
	/// continues with whatever text remains in the field.
	/// </summary>
	protected internal virtual void DecodeDispositionField(string Name, string Value)
	{
		
		int P;
		string S;
		
		{
			if (SBASUtils.__Global.SameText(Name, "Final-Recipient"))
			{
				// Drops the address-type prefix up to the first ';', so "rfc822; name" keeps
				// "name"; EncodeReport writes the same prefix back.
				P = Value.IndexOf(';');
				if (P >= 0) Value = Value.Remove(0, P + 1);
				FFinalRecipient = Value.TrimStart(new char[]{});
			}
			else if (SBASUtils.__Global.SameText(Name, "Original-Recipient"))
			{
				P = Value.IndexOf(';');
				if (P >= 0) Value = Value.Remove(0, P + 1);
				FOriginalRecipient = Value.TrimStart(new char[]{});
			}
			else if (SBASUtils.__Global.SameText(Name, "Original-Message-ID"))
				FOriginalMessageID = Value.Trim();
			else if (SBASUtils.__Global.SameText(Name, "Reporting-UA"))
				FReportingUA = Value.Trim();
			else if (SBASUtils.__Global.SameText(Name, "MDN-Gateway"))
				FMDNGateway = Value.Trim();
			else if (SBASUtils.__Global.SameText(Name, "Received-Content-MIC"))
			{
				P = Value.IndexOf(',');
				if (P >= 0)
				{
					S = Value.Substring(P + 1).Trim();
					if (SBASUtils.__Global.SameText(S, "sha1"))
						FReceivedContentDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
					else if (SBASUtils.__Global.SameText(S, "md5"))
						FReceivedContentDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaMD5;
					else
						ProcessError(Codes.SB_AS_ERROR_INVALID_SIGNATURE_MICALG, String.Format("'{0}' is not a valid signature digest algorithm", S), false);
					// The text from the comma onward is cut off, leaving only the base64
					// digest. Given "AbCd==, sha1", the algorithm becomes sha1 and "AbCd==" is
					// decoded. An unknown algorithm name is reported as a non-critical error, and
					// the digest is still decoded.
					Value = Value.Remove(P, Value.Length - P);
				}
				// Without a comma, the whole value is treated as base64 and the algorithm
				// keeps its previous value.
				FReceivedContentDigest = SBUtils.__Global.BytesOfString(SBUtils.__Global.Base64DecodeString(Value));
			}
			else if (SBASUtils.__Global.SameText(Name, "Disposition"))
			{
				// The Disposition value is consumed left to right: the action mode before '/', the
				// sending mode before ';', the status before an optional '/', then an optional
				// modifier before ':' with error text after it. For example,
				// "automatic-action/mdn-sent-automatically; processed/warning: text" gives
				// damAutomatic, dsmSentAutomatically, dsProcessed and dmWarning, and adds one
				// warning whose text is "text".
				P = Value.IndexOf('/');
				// A missing '/' is critical, so ProcessError throws and the later steps never run;
				// the same holds for a missing ';' below.
				if (P < 0) ProcessError(Codes.SB_AS_ERROR_INVALID_RECEIPT_DISPOSITION_FORMAT, "Invalid report disposition field format", true); else
				{
					S = Value.Substring(0, P).TrimEnd(new char[]{});
					Value = Value.Remove(0, P + 1).TrimStart(new char[]{});
					if (SBASUtils.__Global.SameText(S, "automatic-action"))
						FActionMode = TSBASDispositionActionMode.damAutomatic;
					else if (SBASUtils.__Global.SameText(S, "manual-action"))
						FActionMode = TSBASDispositionActionMode.damManual;
					else
						ProcessError(Codes.SB_AS_ERROR_INVALID_DISPOSITION_ACTION_MODE, String.Format("'{0}' is not a valid report action mode", S), false);
				}
				P = Value.IndexOf(';');
				if (P < 0) ProcessError(Codes.SB_AS_ERROR_INVALID_RECEIPT_DISPOSITION_FORMAT, "Invalid report disposition field format", true); else
				{
					S = Value.Substring(0, P).TrimEnd(new char[]{});
					Value = Value.Remove(0, P + 1).TrimStart(new char[]{});
					if (SBASUtils.__Global.SameText(S, "mdn-sent-manually"))
						FSendingMode = TSBASDispositionSendingMode.dsmSentManually;
					else if (SBASUtils.__Global.SameText(S, "mdn-sent-automatically"))
						FSendingMode = TSBASDispositionSendingMode.dsmSentAutomatically;
					else
						ProcessError(Codes.SB_AS_ERROR_INVALID_DISPOSITION_SENDING_MODE, String.Format("'{0}' is not a valid report sending mode", S), false);
				}
				// Without a '/', the whole remainder is the status and Value becomes empty, so no
				// modifier is parsed.
				P = Value.IndexOf('/');
				if (P < 0)
				{
					S = Value.Trim();
					Value = "";
				}
				else
				{
					S = Value.Substring(0, P).TrimEnd(new char[]{});
					Value = Value.Remove(0, P + 1).TrimStart(new char[]{});
				}
				if (SBASUtils.__Global.SameText(S, "processed"))
					FErrors.Status = TSBASDispositionStatus.dsProcessed;
				else if (SBASUtils.__Global.SameText(S, "failed"))
					FErrors.Status = TSBASDispositionStatus.dsFailed;
				else
					ProcessError(Codes.SB_AS_ERROR_INVALID_DISPOSITION_STATUS, String.Format("'{0}' is not a valid report status", S), false);
				// A modifier without ':' only sets FErrors.Modifier. With ':', the text after it
				// becomes one error entry with code 0.
				if (Value != null && Value.Length > 0)
				{
					P = Value.IndexOf(':');
					if (P < 0)
					{
						S = Value.Trim();
						Value = "";
					}
					else
					{
						S = Value.Substring(0, P).TrimEnd(new char[]{});
						Value = Value.Remove(0, P + 1).TrimStart(new char[]{});
					}
					if (SBASUtils.__Global.SameText(S, "failure"))
					{
						FErrors.Modifier = TSBASDispositionModifier.dmFailure;
						if (Value != null && Value.Length > 0)
							FErrors.Add(0, Value, "", FErrors.Modifier, false);
					}
					else if (SBASUtils.__Global.SameText(S, "error"))
					{
						FErrors.Modifier = TSBASDispositionModifier.dmError;
						if (Value != null && Value.Length > 0)
							FErrors.Add(0, Value, "", FErrors.Modifier, false);
					}
					else if (SBASUtils.__Global.SameText(S, "warning"))
					{
						FErrors.Modifier = TSBASDispositionModifier.dmWarning;
						if (Value != null && Value.Length > 0)
							FErrors.Add(0, Value, "", FErrors.Modifier, false);
					}
					else
						ProcessError(Codes.SB_AS_ERROR_INVALID_DISPOSITION_MODIFIER, String.Format("'{0}' is not a valid report modifier", S), false);
				}
			}
			else if (SBASUtils.__Global.SameText(Name, "Failure"))
				FErrors.Add(0, Value, "", TSBASDispositionModifier.dmFailure, false);
			else if (SBASUtils.__Global.SameText(Name, "Error"))
				FErrors.Add(0, Value, "", TSBASDispositionModifier.dmError, false);
			else if (SBASUtils.__Global.SameText(Name, "Warning"))
				FErrors.Add(0, Value, "", TSBASDispositionModifier.dmWarning, false);
			else if (SBASUtils.__Global.SameText(Name, "X-SB-Details") && FErrors.Count > 0)
			{
				// X-SB-Details attaches to the most recently added error, which is why this branch
				// needs FErrors.Count > 0; a details line before any error is ignored. "code;
				// text" sets Code through StrToIntDef, which gives 0 for a non-number, and sets
				// Description to text. Without ';', only Description changes.
				P = Value.IndexOf(';');
				if (P >= 0)
				{
					S = Value.Substring(0, P).TrimEnd(new char[]{});
					Value = Value.Remove(0, P + 1).TrimStart(new char[]{});
					FErrors.Last().Code = SBUtils.__Global.StrToIntDef(S, 0);
				}
				FErrors.Last().Description = Value;
			}	
		}

	}

	/// <summary>
	/// Splits a logical line at its first ':' into a name and a trimmed value; a line without ':'
	/// is dropped.
	/// </summary>
	protected internal void DecodeDispositionLine(string Line)
	{
		
		string S;
		string Name;
		
		int P;
		
		P = Line.IndexOf(':');
		if (P < 0) return;
		Name = Line.Substring(0, P);
		S = Line.Substring(P + 1).Trim();
		DecodeDispositionField(Name, S);

	}

	/// <summary>
	/// Reads the raw header block from the current stream position and parses it into a new
	/// TElMessageHeader, which the caller must free. With cmMessageDefined an empty charset buffer
	/// is passed; otherwise FTextCharset is supplied. The final Parse flag is true only for
	/// cmUserDefined.
	/// </summary>
	protected internal virtual TElMessageHeader DecodeHeader(Stream Stream)
	{
		
		TElMessageHeader Result = null;
		byte[] Buffer = null;
		byte[] Ch;
		Int32 Pos, Code;

		Buffer = SBMIME.__Global.GetHeaderFromStream(Stream);
		Result = new TElMessageHeader();
		try
		{
			Pos = 1;
			if (FTextCharsetMode == TSBASCharsetMode.cmMessageDefined) Ch = SBUtils.__Global.EmptyBuffer; else Ch = SBUtils.__Global.BytesOfString(FTextCharset);
			Code = Result.Parse(Buffer, ref Pos, ref Ch, FTextCharsetMode == TSBASCharsetMode.cmUserDefined);
			// Parse result 1 is a charset problem and only non-critical; any other non-zero result
			// is critical and throws.
			if (Code != 0)
				if (Code == 1) ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_HEADER_CHARSET, "Invalid charset in message header", false); else
					ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_HEADER, "Invalid message header", true);
		}
		catch
		{
			// On any exception, the partly built header is freed before the exception is rethrown.
			object tmpResult = Result;
			SBUtils.__Global.FreeAndNil(ref tmpResult);
			Result = tmpResult as TElMessageHeader;
			throw;
		}
		return Result;

	}

	/// <summary>
	/// Same pipeline as DecodeDisposition, but the UTF-16 result goes straight into FText with no
	/// field parsing. FTextEncoding has been set by DisassembleHeader for the text scope, and the
	/// charset falls back to us-ascii when it is empty.
	/// </summary>
	protected internal void DecodeText(Stream Stream, TElMessagePart Part)
	{
		
		TElConverter Converter;
		SBMIMEEnc.TElMimeEncodingStream InStream = null;
		SBMIMEStream.TAnsiStringStream Buffer;

		switch (FTextEncoding)
		{
						case TSBASHeaderTransferEncoding.hte7Bit:
					InStream = new SBMIMEEnc.TEl7BitStream(Stream, Part.BodyLen, 0);
					break;
					
						case TSBASHeaderTransferEncoding.hte8Bit:
					InStream = new SBMIMEEnc.TEl8BitStream(Stream, Part.BodyLen, 0);
					break;
					
						case TSBASHeaderTransferEncoding.hteBase64:
					InStream = new SBMIMEEnc.TElBase64Stream(Stream, Part.BodyLen, 0);
					break;
					
						case TSBASHeaderTransferEncoding.hteQuotedPrintable:
					InStream = new SBMIMEEnc.TElQuotedPrintableStream(Stream, Part.BodyLen, 0);
					break;
					
		}
		try
		{
			Stream.Position = Part.StreamPosBegin;
			Buffer = new SBMIMEStream.TAnsiStringStream();
			try
			{
				if (FTextCharset == null || FTextCharset.Length == 0) FTextCharset = "us-ascii";
				SBASUtils.__Global.CopyStream(InStream, Buffer, 0L, Part.BodyLen, false, null);
				InStream.Flush();
				Converter = new TElConverter(FTextCharset, "utf-16");
				try
				{
					Converter.ConvertToUnicode(Buffer.AnsiData, out FText, 0);
				}
				finally
				{
					object tmpConverter = Converter;
					SBUtils.__Global.FreeAndNil(ref tmpConverter);
					Converter = tmpConverter as TElConverter;
				}
			}
			finally
			{
				object tmpBuffer = Buffer;
				SBUtils.__Global.FreeAndNil(ref tmpBuffer);
				Buffer = tmpBuffer as SBMIMEStream.TAnsiStringStream;
			}
		}
		finally
		{
			object tmpInStream = InStream;
			SBUtils.__Global.FreeAndNil(ref tmpInStream);
			InStream = tmpInStream as SBMIMEEnc.TElMimeEncodingStream;
		}

	}

	/// <summary>
	/// Defaults that ValidateSettings uses when the matching setting is empty or hteAuto;
	/// subclasses may override them.
	/// </summary>
	protected internal virtual string DetectReportCharset() {return "us-ascii";}

	protected internal virtual TSBASHeaderTransferEncoding DetectReportEncoding() {return TSBASHeaderTransferEncoding.hte8Bit;}

	protected internal virtual string DetectTextCharset() {return "us-ascii";}

	protected internal virtual string DetectTextContentType() {return "text/plain";}

	protected internal virtual TSBASHeaderTransferEncoding DetectTextEncoding() {return TSBASHeaderTransferEncoding.hte8Bit;}

	/// <summary>
	/// Reads header fields for each scope in Scopes back into the F-fields. Scopes is passed by
	/// reference because the signature and the hsMessage block may add scopes, which the later
	/// blocks of the same call then honour. Missing or malformed values mostly raise non-critical
	/// errors and keep their defaults. A missing Content-Type in the receipt or disposition scope
	/// and a missing boundary are critical.
	/// </summary>
	protected internal virtual void DisassembleHeader(TElMessageHeader Header, ref TSBASHeaderScopes Scopes)
	{
		
		TElMessageHeaderField field;
		string S;
		int I;
		
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes))
		{
			// Reset before reading, so a missing or unparsable Date leaves the receipt date unset.
			FDate = new DateTime(0);
			field = Header.GetField("Date", 0);
			if (field != null)
			{
				try
				{
					FDate = SBHTTPSClient.__Global.HTTPTimeToDateTime(field.Value);
				}
				catch
				{
					ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_DATE, "Invalid message date", false);
				}
			}
			FMessageID = "";
			field = Header.GetField("Message-ID", 0);
			if (field != null) FMessageID = field.Value; else
				ProcessError(Codes.SB_AS_ERROR_NO_MESSAGE_ID, "No message ID specified", false);
			FSubject = "";
			field = Header.GetField("Subject", 0);
			if (field != null) FSubject = field.Value;
			// The signature inspects the top header first. If it ends up disabled, the receipt
			// scope is added so that the same header is read as the multipart/report of an
			// unsigned receipt.
			FSignature.DisassembleHeader(Header, ref Scopes);
			if (!FSignature.Enabled) Scopes = Scopes + new TSBASHeaderScopes(TSBASHeaderScope.hsReceipt);
		}
		
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsReceipt, Scopes))
		{
			field = Header.GetField("Content-Type", 0);
			if (field == null) ProcessError(Codes.SB_AS_ERROR_NO_CONTENT_TYPE, "No content type specified", true);
			S = field.Value;
			if (!SBASUtils.__Global.SameText(S, "multipart/report"))
				ProcessError(Codes.SB_AS_ERROR_INVALID_CONTENT_TYPE, String.Format("'{0}' is not a valid content type", S), false);
			else
			{
				I = field.GetParamIndexByName("report-type");
				if (I < 0) ProcessError(Codes.SB_AS_ERROR_NO_REPORT_TYPE, "Report type is not specified", false);
				S = field.GetParamValue(I);
				if (!SBASUtils.__Global.SameText(S, "disposition-notification"))
					ProcessError(Codes.SB_AS_ERROR_INVALID_REPORT_TYPE, String.Format("'{0}' is not a valid report type", S), false);
			}
			I = field.GetParamIndexByName("boundary");
			if (I < 0) ProcessError(Codes.SB_AS_ERROR_NO_REPORT_BOUNDARY, "No boundary line specified for multipart report", true);
			FBoundary = field.GetParamValue(I);
			// A charset on the multipart/report header becomes the default for both text and
			// report while their modes are cmMessageDefined; part headers read later can override
			// it.
			I = field.GetParamIndexByName("charset");
			if (I >= 0)
			{
				if (FTextCharsetMode == TSBASCharsetMode.cmMessageDefined) FTextCharset = field.GetParamValue(I);
				if (FReportCharsetMode == TSBASCharsetMode.cmMessageDefined) FReportCharset = field.GetParamValue(I);
			}
		}
		
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsText, Scopes))
		{
			field = Header.GetField("Content-Type", 0);
			if (field == null) ProcessError(Codes.SB_AS_ERROR_NO_CONTENT_TYPE, "No content type specified", false);
			else
			{
				FTextContentType = field.Value;
				if (FTextCharsetMode == TSBASCharsetMode.cmMessageDefined)
				{
					// us-ascii is the fallback when no charset has been set yet and the part
					// header carries none.
					if (FTextCharset == null || FTextCharset.Length == 0) FTextCharset = "us-ascii";
					I = field.GetParamIndexByName("charset");
					if (I >= 0) FTextCharset = field.GetParamValue(I);
				}
			}
			// 8bit is assumed when Content-Transfer-Encoding is absent; an unknown value is
			// reported and also leaves 8bit.
			FTextEncoding = TSBASHeaderTransferEncoding.hte8Bit;
			field = Header.GetField("Content-Transfer-Encoding", 0);
			if (field != null)
			{
				S = field.Value;
				if (SBASUtils.__Global.SameText(S, "7bit"))
					FTextEncoding = TSBASHeaderTransferEncoding.hte7Bit;
				else if (SBASUtils.__Global.SameText(S, "8bit"))
					FTextEncoding = TSBASHeaderTransferEncoding.hte8Bit;
				else if (SBASUtils.__Global.SameText(S, "base64"))
					FTextEncoding = TSBASHeaderTransferEncoding.hteBase64;
				else if (SBASUtils.__Global.SameText(S, "quoted-printable"))
					FTextEncoding = TSBASHeaderTransferEncoding.hteQuotedPrintable;
				else
					ProcessError(Codes.SB_AS_ERROR_INVALID_CONTENT_TRANSFER_ENCODING, String.Format("'{0}' is invalid or not supported transfer encoding", S), false);
			}
		}
		
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsDisposition, Scopes))
		{
			// For the disposition part, both a missing and a wrong Content-Type are critical. For
			// the text part, they are only reported.
			field = Header.GetField("Content-Type", 0);
			if (field == null) ProcessError(Codes.SB_AS_ERROR_NO_CONTENT_TYPE, "No content type specified", true);
			S = field.Value;
			if (!SBASUtils.__Global.SameText(S, "message/disposition-notification"))
				ProcessError(Codes.SB_AS_ERROR_INVALID_CONTENT_TYPE, String.Format("'{0}' is not a valid content type", S), true);
			if (FReportCharsetMode == TSBASCharsetMode.cmMessageDefined)
			{
				if (FReportCharset == null || FReportCharset.Length == 0) FReportCharset = "us-ascii";
				I = field.GetParamIndexByName("charset");
				if (I >= 0) FReportCharset = field.GetParamValue(I);
			}
			FReportEncoding = TSBASHeaderTransferEncoding.hte8Bit;
			field = Header.GetField("Content-Transfer-Encoding", 0);
			if (field != null)
			{
				S = field.Value;
				if (SBASUtils.__Global.SameText(S, "7bit"))
					FReportEncoding = TSBASHeaderTransferEncoding.hte7Bit;
				else if (SBASUtils.__Global.SameText(S, "8bit"))
					FReportEncoding = TSBASHeaderTransferEncoding.hte8Bit;
				else if (SBASUtils.__Global.SameText(S, "base64"))
					FReportEncoding = TSBASHeaderTransferEncoding.hteBase64;
				else if (SBASUtils.__Global.SameText(S, "quoted-printable"))
					FReportEncoding = TSBASHeaderTransferEncoding.hteQuotedPrintable;
				else
					ProcessError(Codes.SB_AS_ERROR_INVALID_CONTENT_TRANSFER_ENCODING, String.Format("'{0}' is invalid or not supported transfer encoding", S), false);
			}
		}

		// The signed and signature-data scopes are handled by the signature object's own
		// DisassembleHeader.
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsSigned, Scopes)) FSignature.DisassembleHeader(Header, ref Scopes);

		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsSignatureData, Scopes)) FSignature.DisassembleHeader(Header, ref Scopes);
	
	}

	/// <summary>
	/// FDisposed guards against a second call. Owned members are freed only when Disposing is true,
	/// and the base Dispose runs even if freeing throws.
	/// </summary>
	protected internal override void Dispose(bool Disposing)
	{

		if (!FDisposed)
		{
			try
			{
				if (Disposing)
				{
					object tmpFsignature = FSignature;
					SBUtils.__Global.FreeAndNil(ref tmpFsignature);
					FSignature = tmpFsignature as TElASSignature;
					object tmpFerrors = FErrors;
					SBUtils.__Global.FreeAndNil(ref tmpFerrors);
					FErrors = tmpFerrors as TElASMessageErrorList;
				}
				FDisposed = true;
			}
			finally
			{
				base.Dispose(Disposing);
			}
		}
	
	}

	/// <summary>
	/// Handlers may change Ignore. Setting it false turns a non-critical error into an exception in
	/// ProcessError; for critical errors its value has no effect.
	/// </summary>
	protected internal virtual void DoError(int Code, string Message, bool Critical, ref bool Ignore)
	{
		if (FOnError != null) FOnError(this, Code, Message, Critical, ref Ignore);
	}

	protected internal virtual void DoHeaderAssembled(TElMessageHeader Header, TSBASHeaderScopes Scopes)
	{
		if (FOnHeaderAssembled != null) FOnHeaderAssembled(this, Header, Scopes);
	}

	protected internal virtual void DoHeaderParsed(TElMessageHeader Header, TSBASHeaderScopes Scopes)
	{
		if (FOnHeaderParsed != null) FOnHeaderParsed(this, Header, Scopes);
	}

	protected internal virtual void DoSign(TElASMessageSigner Signer)
	{
		if (FOnSign != null) FOnSign(this, Signer);
	}

	protected internal virtual void DoSigning(TElASMessageSigner Signer)
	{
		if (FOnSigning != null) FOnSigning(this, Signer);
	}

	/// <summary>
	/// Reports the phases of Load and Save. In the code shown, ProgressAvailable is true only for
	/// the mpsSigning step in Save.
	/// </summary>
	protected internal virtual void DoStepStart(TSBASMessageProcessingStep Step, bool ProgressAvailable)
	{
		if (FOnStepStart != null) FOnStepStart(this, Step, ProgressAvailable);
	}

	protected internal virtual void DoVerify(TElASMessageVerifier Verifier)
	{
		if (FOnVerify != null) FOnVerify(this, Verifier);
	}

	protected internal virtual void DoVerifyIDs(TElASMessageVerifier Verifier)
	{
		if (FOnVerifyIDs != null) FOnVerifyIDs(this, Verifier);
	}

	protected internal virtual void DoVerifying(TElASMessageVerifier Verifier)
	{
		if (FOnVerifying != null) FOnVerifying(this, Verifier);
	}

	/// <summary>
	/// Writes the Disposition field and the error lines. Take automatic action, automatic sending,
	/// status processed, modifier dmError and one error. The output is "Disposition:
	/// automatic-action/mdn-sent-automatically;", then a tab-indented "processed/error", then
	/// "Error: " plus the summary. With DetailedErrors, a line "X-SB-Details: " plus the code, "; "
	/// and the description follows. DecodeDisposition rejoins the tab-indented line with the
	/// Disposition field.
	/// </summary>
	protected internal virtual void EncodeErrors(TElConverter Converter, Stream Stream)
	{
		
		string S;
		int I, C;
		
		if (FActionMode == TSBASDispositionActionMode.damManual)
			S = "manual-action"; else
			S = "automatic-action";
		S += "/";
		if (FSendingMode == TSBASDispositionSendingMode.dsmSentManually)
			S += "mdn-sent-manually"; else
			S += "mdn-sent-automatically";
		S += ";";
		SBASUtils.__Global.WriteField(Stream, "Disposition", S);
		S = "\t";
		if (FErrors.Status == TSBASDispositionStatus.dsProcessed)
			S += "processed"; else
			S += "failed";
		// With no errors, the status is written without a modifier, even if FErrors.Modifier is
		// set.
		if (FErrors.Count == 0)
			SBASUtils.__Global.WriteLine(Stream, S);
		else
		{
			S += "/";
			switch (FErrors.Modifier)
			{
								case TSBASDispositionModifier.dmWarning:
							S += "warning";
							break;
						
								case TSBASDispositionModifier.dmError:
							S += "error";
							break;
						
								case TSBASDispositionModifier.dmFailure:
							S += "failure";
							break;
						
			}
			SBASUtils.__Global.WriteLine(Stream, S);
			// Sorting happens before the count is taken and the lines are written, so the output
			// order follows the sorted list.
			if (FSortErrors) FErrors.Sort();
			C = FErrors.Count;
			for (I = 0; I < C; I++)
			{
				switch (FErrors[I].Modifier)
				{
										case TSBASDispositionModifier.dmWarning:
									S = "Warning";
									break;
								
										case TSBASDispositionModifier.dmError:
									S = "Error";
									break;
								
										case TSBASDispositionModifier.dmFailure:
									S = "Failure";
									break;
								
				}
				S += ": " + FErrors[I].Summary;
				// Error lines go through the converter into the report charset. The Disposition
				// field and status line above are written by WriteField and WriteLine without it.
				EncodeReportLine(S, Converter, Stream);
				if (FDetailedErrors)
				{
					S = "X-SB-Details: " + SBUtils.__Global.IntToStr(FErrors[I].Code) + "; " + FErrors[I].Description;
					EncodeReportLine(S, Converter, Stream);
				}
			}
		}
		
	}

	/// <summary>
	/// Builds a fresh header for the given scopes, serializes it, and writes it followed by an
	/// empty line that ends the header block. The charset and transfer encoding passed to Assemble
	/// are the report's when hsDisposition is present and the text's otherwise, which includes the
	/// top-level and signed headers.
	/// </summary>
	protected internal virtual void EncodeHeader(TSBASHeaderScopes Scopes, Stream Stream)
	{
		
		TElMessageHeader Header = new TElMessageHeader();
		byte[] buf = null;
		
		try
		{
			AssembleHeader(Header, Scopes);
			string charset;
			TSBASHeaderTransferEncoding enc;
			if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsDisposition, Scopes))
			{
				charset = FReportCharset; enc = FReportEncoding;
			}
			else
			{
				charset = FTextCharset; enc = FTextEncoding;
			}
			// Encodings is indexed by the integer value of the transfer-encoding enum.
			int res = Header.Assemble(ref buf, SBUtils.__Global.BytesOfString(charset), __Global.Encodings[(int) enc], null);
			// Assemble results 0 and 1 both count as success; any other result throws
			// EElASMessageError naming the scopes.
			if (res != 0 && res != 1)
			{
				throw new EElASMessageError(
				String.Format("Failed to assemble a message header. Scopes: {0}", Scopes.ToString()),
				Codes.SB_AS_ERROR_HEADER_ASSEMBLING_FAILED, 0);
			}
			Stream.Write(buf, 0, buf == null ? 0 : buf.Length);
			SBASUtils.__Global.WriteLine(Stream, "");
		}
		finally
		{
			object tmpHeader = Header;
			SBUtils.__Global.FreeAndNil(ref tmpHeader);
			Header = tmpHeader as TElMessageHeader;
		}

	}

	/// <summary>
	/// Writes the machine-readable report body through an open-ended transfer-encoding stream
	/// (length -1), converting from UTF-16 to FReportCharset. Each field is written only when its
	/// value is non-empty, in a fixed order ending with the output of EncodeErrors.
	/// </summary>
	protected internal virtual void EncodeReport(Stream Stream)
	{
		
		SBMIMEEnc.TElMimeEncodingStream OutStream = null;
		TElConverter Converter;
		string S;
		
		switch (FReportEncoding)
		{
						case TSBASHeaderTransferEncoding.hte7Bit:
					OutStream = new SBMIMEEnc.TEl7BitStream(Stream, -1, 0);
					break;
					
						case TSBASHeaderTransferEncoding.hte8Bit:
					OutStream = new SBMIMEEnc.TEl8BitStream(Stream, -1, 0);
					break;
					
						case TSBASHeaderTransferEncoding.hteBase64:
					OutStream = new SBMIMEEnc.TElBase64Stream(Stream, -1, 0);
					break;
					
						case TSBASHeaderTransferEncoding.hteQuotedPrintable:
					OutStream = new SBMIMEEnc.TElQuotedPrintableStream(Stream, -1, 0);
					break;
					
		}
		try
		{
			Converter = new TElConverter("utf-16", FReportCharset);
			try
			{
				if (FReportingUA != null && FReportingUA.Length != 0)
				{
					S = "Reporting-UA: " + FReportingUA;
					EncodeReportLine(S, Converter, OutStream);
				}
				if (FMDNGateway != null && FMDNGateway.Length != 0)
				{
					S = "MDN-Gateway: " + FMDNGateway;
					EncodeReportLine(S, Converter, OutStream);
				}
				if (FOriginalMessageID != null && FOriginalMessageID.Length != 0)
					SBASUtils.__Global.WriteField(OutStream, "Original-Message-ID", FOriginalMessageID);
				if (FReceivedContentDigest != null && FReceivedContentDigest.Length != 0)
				{
					// The digest is written as base64, then ", " and the algorithm name. Any
					// algorithm other than sdaSHA1 is written as md5. DecodeDispositionField
					// splits the same text at the comma.
					S = SBUtils.__Global.Base64EncodeString(SBUtils.__Global.StringOfBytes(FReceivedContentDigest), false) + ", ";
					if (FReceivedContentDigestAlgorithm == TSBASSignatureDigestAlgorithm.sdaSHA1)
						S += "sha1";
					else
						S += "md5";
					SBASUtils.__Global.WriteField(OutStream, "Received-Content-MIC", S);
				}
				if (FFinalRecipient != null && FFinalRecipient.Length != 0)
				{
					// The "rfc822; " prefix is added here and stripped again by
					// DecodeDispositionField; the same applies to Original-Recipient below.
					S = "Final-Recipient: rfc822; " + FFinalRecipient;
					EncodeReportLine(S, Converter, OutStream);
				}
				if (FOriginalRecipient != null && FOriginalRecipient.Length != 0)
				{
					S = "Original-Recipient: rfc822; " + FOriginalRecipient;
					EncodeReportLine(S, Converter, OutStream);
				}
				EncodeErrors(Converter, OutStream);
			}
			finally
			{
				object tmpConverter = Converter;
				SBUtils.__Global.FreeAndNil(ref tmpConverter);
				Converter = tmpConverter as TElConverter;
			}
			// The converter is freed before the flush. OutStream is flushed only when no exception
			// occurred, and it is freed in either case.
			OutStream.Flush();
		}
		finally
		{
			object tmpOutStream = OutStream;
			SBUtils.__Global.FreeAndNil(ref tmpOutStream);
			OutStream = tmpOutStream as SBMIMEEnc.TElMimeEncodingStream;
		}

	}

	/// <summary>
	/// Converts Line into the converter's target charset and writes it followed by CRLF. A line
	/// that converts to no bytes writes nothing, not even the line break.
	/// </summary>
	protected internal void EncodeReportLine(string Line, TElConverter Converter, Stream Stream)
	{
		
		byte[] S;
		
		Converter.ConvertFromUnicode(Line, out S, 0);
		if (S != null && S.Length > 0)
		{
			Stream.Write(S, 0, (S != null ? S.Length : 0));
			S = SBUtils.__Global.BytesOfString("\r\n");
			Stream.Write(S, 0, (S != null ? S.Length : 0));
		}

	}

	/// <summary>
	/// Converts the whole of FText from UTF-16 to FTextCharset into a memory buffer first. It then
	/// copies Buffer.Size bytes through the transfer-encoding stream chosen by FTextEncoding. Each
	/// stream is freed in its own finally, innermost first.
	/// </summary>
	protected internal virtual void EncodeText(Stream Stream)
	{
		
		TElConverter Converter;
		SBMIMEEnc.TElMimeEncodingStream OutStream = null;
		SBMIMEStream.TWideStringStream InStream;
		SBMIMEStream.TElMemoryStream Buffer;

		Buffer = new SBMIMEStream.TElMemoryStream();
		try
		{
			Converter = new TElConverter("utf-16", FTextCharset);
			try
			{
				InStream = new SBMIMEStream.TWideStringStream(FText);
				try
				{
					Converter.Convert(InStream, Buffer, 0, 0);
				}
				finally
				{
					object tmpInStream = InStream;
					SBUtils.__Global.FreeAndNil(ref tmpInStream);
					InStream = tmpInStream as SBMIMEStream.TWideStringStream;
				}
			}
			finally
			{
				object tmpConverter = Converter;
				SBUtils.__Global.FreeAndNil(ref tmpConverter);
				Converter = tmpConverter as TElConverter;
			}
			switch (FTextEncoding)
			{
								case TSBASHeaderTransferEncoding.hte7Bit:
							OutStream = new SBMIMEEnc.TEl7BitStream(Stream, -1, 0);
							break;
						
								case TSBASHeaderTransferEncoding.hte8Bit:
							OutStream = new SBMIMEEnc.TEl8BitStream(Stream, -1, 0);
							break;
						
								case TSBASHeaderTransferEncoding.hteBase64:
							OutStream = new SBMIMEEnc.TElBase64Stream(Stream, -1, 0);
							break;
						
								case TSBASHeaderTransferEncoding.hteQuotedPrintable:
							OutStream = new SBMIMEEnc.TElQuotedPrintableStream(Stream, -1, 0);
							break;
						
			}
			try
			{
				SBASUtils.__Global.CopyStream(Buffer, OutStream, 0L, Buffer.Size, false, null);
				OutStream.Flush();
			}
			finally
			{
				object tmpOutStream = OutStream;
				SBUtils.__Global.FreeAndNil(ref tmpOutStream);
				OutStream = tmpOutStream as SBMIMEEnc.TElMimeEncodingStream;
			}
		}
		finally
		{
			object tmpBuffer = Buffer;
			SBUtils.__Global.FreeAndNil(ref tmpBuffer);
			Buffer = tmpBuffer as SBMIMEStream.TElMemoryStream;
		}
		
	}

	/// <summary>
	/// Central error path; FResult is cleared for every error. Ignore starts as the opposite of
	/// Critical, OnError may change it, and the exception is thrown when Critical is true or Ignore
	/// ends up false. By default, a non-critical error returns and processing continues, while a
	/// critical one throws whatever the handler does.
	/// </summary>
	protected internal virtual void ProcessError(int Code, string Message, bool Critical)
	{
		
		bool Ignore;
		
		FResult = false;
		Ignore = !Critical;
		DoError(Code, Message, Critical, ref Ignore);
		if (Critical || !Ignore) throw new EElASMessageError(Message, Code, 0);

	}

	/// <summary>
	/// Forwards signature errors into ProcessError; the Modifier argument is not used.
	/// </summary>
	protected internal void SignatureErrorHandler(object Sender, int Code, string Description, bool Critical, TSBASDispositionModifier Modifier)
	{
		ProcessError(Code, Description, Critical);
	}

	/// <summary>
	/// These handlers are installed on FSignature by the constructor, so the signature's events
	/// surface as this receipt's events.
	/// </summary>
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
	/// Called at the start of Save to fill every unset value: date, message ID, charsets, content
	/// type and hteAuto encodings. The last four come from the virtual Detect* methods. An enabled
	/// signature validates its own settings here too. Header assembly and the encoding switches
	/// rely on these values being concrete.
	/// </summary>
	protected internal virtual void ValidateSettings()
	{
		
		// new DateTime(0) has an OLE Automation value of 0, so an unset date becomes the local
		// current time; AssembleHeader converts it to UTC.
		if (FDate.ToOADate() == 0) FDate = DateTime.Now;
		// A generated message ID is passed through QuoteMessageID before it is stored.
		if (FMessageID == null || FMessageID.Length == 0) FMessageID =
		SBASUtils.__Global.QuoteMessageID(SBMIME.TElMessage.GenerateMessageID());
		if (FReportCharset == null || FReportCharset.Length == 0)
			FReportCharset = DetectReportCharset();
		if (FReportEncoding == TSBASHeaderTransferEncoding.hteAuto)
			FReportEncoding = DetectReportEncoding();
		if (FSignature.Enabled) FSignature.ValidateSettings(null);
		if (FTextCharset == null || FTextCharset.Length == 0)
			FTextCharset = DetectTextCharset();
		if (FTextContentType == null || FTextContentType.Length == 0)
			FTextContentType = DetectTextContentType();
		if (FTextEncoding == TSBASHeaderTransferEncoding.hteAuto)
			FTextEncoding = DetectTextEncoding();
	
	}

	/// <summary>
	/// Writes a delimiter line using FBoundary. A CRLF comes first so the delimiter starts on its
	/// own line after the previous body. Ending adds the closing "--".
	/// </summary>
	protected internal virtual void WriteBoundary(Stream Stream, bool Ending)
	{
		
		if (Ending)
			SBASUtils.__Global.WriteLine(Stream, "\r\n--" + FBoundary + "--");
		else
			SBASUtils.__Global.WriteLine(Stream, "\r\n--" + FBoundary);

	}

	/// <summary>
	/// Creates the signature first and routes its error, sign and verify events into this receipt.
	/// It then sets the defaults: automatic action and sending, the SHA1 digest algorithm,
	/// message-defined charsets, hteAuto encodings, and detailed errors turned on.
	/// </summary>
	public TElASReceipt()
	{
		FSignature = CreateSignature();
		FSignature.FOnError = SignatureErrorHandler;
		FSignature.FOnSign = SignatureSignHandler;
		FSignature.FOnSigning = SignatureSigningHandler;
		FSignature.FOnVerify = SignatureVerifyHandler;
		FSignature.FOnVerifyIDs = SignatureVerifyIDsHandler;
		FSignature.FOnVerifying = SignatureVerifyingHandler;
		FActionMode = TSBASDispositionActionMode.damAutomatic;
		FBoundary = "";
		FDate = new DateTime(0);
		FDetailedErrors = true;
		FDisposed = false;
		FErrors = new TElASMessageErrorList();
		FFinalRecipient = "";
		FMDNGateway = "";
		FMessageID = "";
		FOriginalMessageID = "";
		FOriginalRecipient = "";
		SBUtils.__Global.SetLength(ref FReceivedContentDigest, 0);
		FReceivedContentDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
		FReportCharset = "";
		FReportCharsetMode = TSBASCharsetMode.cmMessageDefined;
		FReportEncoding = TSBASHeaderTransferEncoding.hteAuto;
		FReportingUA = "";
		FSendingMode = TSBASDispositionSendingMode.dsmSentAutomatically;
		FSortErrors = false;
		FSubject = "";
		FText = "";
		FTextCharset = "";
		FTextCharsetMode = TSBASCharsetMode.cmMessageDefined;
		FTextContentType = "";
		FTextEncoding = TSBASHeaderTransferEncoding.hteAuto;
	}



	/// <summary>
	/// From another receipt, copies content and settings; the digest is cloned, and errors and
	/// signature are copied by their own Assign methods. FActionMode, FSendingMode,
	/// FDetailedErrors, FSortErrors and FBoundary keep their current values. From a TElASMessage,
	/// it prepares a reply: the original message ID, digest, algorithm and errors come from that
	/// message. Other source types are ignored.
	/// </summary>
	public virtual void Assign(object Source)
	{
		if (Source is TElASReceipt)
		{
			FDate = (Source as TElASReceipt).FDate;
			FErrors.Assign((Source as TElASReceipt).FErrors);
			FFinalRecipient = (Source as TElASReceipt).FFinalRecipient;
			FMDNGateway = (Source as TElASReceipt).FMDNGateway;
			FMessageID = (Source as TElASReceipt).FMessageID;
			FOriginalMessageID = (Source as TElASReceipt).FOriginalMessageID;
			FOriginalRecipient = (Source as TElASReceipt).FOriginalRecipient;
			FReceivedContentDigest =
					SBUtils.__Global.CloneArray((Source as TElASReceipt).FReceivedContentDigest);
			FReceivedContentDigestAlgorithm =
					(Source as TElASReceipt).FReceivedContentDigestAlgorithm;
			FReportCharset = (Source as TElASReceipt).FReportCharset;
			FReportCharsetMode = (Source as TElASReceipt).FReportCharsetMode;
			FReportEncoding = (Source as TElASReceipt).FReportEncoding;
			FReportingUA = (Source as TElASReceipt).FReportingUA;
			FSignature.Assign((Source as TElASReceipt).FSignature);
			FSubject = (Source as TElASReceipt).FSubject;
			FText = (Source as TElASReceipt).FText;
			FTextCharset = (Source as TElASReceipt).FTextCharset;
			FTextCharsetMode = (Source as TElASReceipt).FTextCharsetMode;
			FTextContentType = (Source as TElASReceipt).FTextContentType;
			FTextEncoding = (Source as TElASReceipt).FTextEncoding;
		}
		else if (Source is TElASMessage)
		{
			FOriginalMessageID = (Source as TElASMessage).MessageID;
			FReceivedContentDigest =
					SBUtils.__Global.CloneArray((Source as TElASMessage).FContentDigest);
			FReceivedContentDigestAlgorithm =
					(Source as TElASMessage).FContentDigestAlgorithm;
			FErrors.Assign((Source as TElASMessage).FErrors);
			// The receipt is signed only if the message's receipt request asked for a signature.
			// Signing is turned off again when the errors show a missing or invalid receipt
			// signature protocol, or a missing digest algorithm in a DigestAlgorithmOnly request.
			FSignature.Enabled = (Source as TElASMessage).FReceiptRequest.Signed;
			if (FSignature.Enabled)
			{
				if ((FErrors.IndexOf(Codes.SB_AS_ERROR_NO_RECEIPT_SIGNATURE_PROTOCOL) >= 0) || (FErrors.IndexOf(Codes.SB_AS_ERROR_INVALID_RECEIPT_SIGNATURE_PROTOCOL) >= 0))
					FSignature.Enabled = false;
				if ((FErrors.IndexOf(Codes.SB_AS_ERROR_NO_RECEIPT_DIGEST_ALGORITHM) >= 0) &&
						(Source as TElASMessage).FReceiptRequest.DigestAlgorithmOnly)
					FSignature.Enabled = false;
			}
		}
	}

	/// <summary>
	/// Resets the receipt content, and Load calls it before parsing. Charsets are blanked only in
	/// cmMessageDefined mode, so a charset set by the caller survives. The charset modes,
	/// FDetailedErrors and FSortErrors are not touched, and the signature is cleared as well.
	/// </summary>
	public virtual void Clear()
	{
		
		FActionMode = TSBASDispositionActionMode.damAutomatic;
		FBoundary = "";
		FDate = new DateTime(0);
		FErrors.Clear();
		FFinalRecipient = "";
		FMDNGateway = "";
		FMessageID = "";
		FOriginalMessageID = "";
		FOriginalRecipient = "";
		SBUtils.__Global.SetLength(ref FReceivedContentDigest, 0);
		FReceivedContentDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
		if (FReportCharsetMode == TSBASCharsetMode.cmMessageDefined) FReportCharset = "";
		FReportEncoding = TSBASHeaderTransferEncoding.hteAuto;
		FReportingUA = "";
		FSendingMode = TSBASDispositionSendingMode.dsmSentAutomatically;
		FSubject = "";
		FText = "";
		if (FTextCharsetMode == TSBASCharsetMode.cmMessageDefined) FTextCharset = "";
		FTextContentType = "";
		FTextEncoding = TSBASHeaderTransferEncoding.hteAuto;
		FSignature.Clear();
		
	}

	/// <summary>
	/// Parses a receipt from Stream and returns FResult, which is false if any error was reported,
	/// even an ignored one. The top header is disassembled with hsMessage first, and whether the
	/// signature is then enabled selects the layout. The signed layout has an inner multipart
	/// holding text and disposition, followed by signature data. The unsigned layout has the text
	/// and disposition parts directly.
	/// </summary>
	public bool Load(Stream Stream)
	{
		
		TElMessageHeader Header = null;
		TSBASHeaderScopes Scopes;
		TElMultiPartList MIMEMessage = null;
		TElMessagePart Part, Part2;
		int Res;

		SBUtils.__Global.CheckLicenseKey();
		if (!SBUtils.TSBLicenseTypes.op_In(ASLicenseType, SBUtils.__Global.GetLicense()))
			throw new SBUtils.ESecureBlackboxError("Your SecureBlackbox license key doesn't enable the requested functionality.");
		// When GetVersion returns non-zero or the user name differs from the company name, the
		// call pauses 1500 ms before doing any work.
		if (SBUtils.__Global.GetVersion() != 0 || SBUtils.__Global.GetUserName() != SBUtils.__Global.GetCompanyName())
			System.Threading.Thread.Sleep(1500);
		
		FResult = true;
		// Clear runs after FResult is set true and before parsing, so no value from an earlier
		// load remains.
		Clear();
		Header = DecodeHeader(Stream);
		try
		{
			Scopes = new TSBASHeaderScopes(TSBASHeaderScope.hsMessage);
			DisassembleHeader(Header, ref Scopes);
			DoHeaderParsed(Header, Scopes);
			if (FSignature.Enabled)
			{
				DoStepStart(TSBASMessageProcessingStep.mpsDecodingData, false);
				MIMEMessage = new TElMultiPartList();
				try
				{
					Res = MIMEMessage.Parse(Header, Stream, SBUtils.__Global.EmptyBuffer, SBUtils.__Global.BytesOfString(FTextCharset), SBUtils.__Global.EmptyBuffer, 17, FTextCharsetMode == TSBASCharsetMode.cmUserDefined, false, false);
					// If the parsed message holds Header as its own header, the local reference is
					// dropped so the outer finally does not free an object that MIMEMessage still
					// holds.
					if (MIMEMessage.Header == Header) Header = null;
					if (Res != 0)
						if (Res == 1) ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_CHARSET, "Invalid charset in message", false);
						else ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_FORMAT, "Invalid message format", true);
					// These structure checks are critical, so ProcessError throws before any
					// missing part is accessed.
					if (MIMEMessage.PartsCount != 2) ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_FORMAT, "Invalid message format", true);
					Part = MIMEMessage.GetPart(0);
					if (!(Part is TElMultiPartList) || Part.PartsCount != 2) ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_FORMAT, "Invalid message format", true);
					// The signed range runs from the start of the inner multipart's header to the
					// end of its body, header length plus body length, and is recorded on the
					// signature for verification.
					FSignature.FSignedDataStart = Part.Header.StreamPosBegin;
					FSignature.FSignedDataSize = Part.Header.BodyLen + Part.BodyLen;
					Part2 = Part.GetPart(0);
					// Each inner part header gets its own scope plus hsSigned, which also hands
					// the header to FSignature.DisassembleHeader.
					Scopes = new TSBASHeaderScopes(TSBASHeaderScope.hsText) + new TSBASHeaderScopes(TSBASHeaderScope.hsSigned);
					DisassembleHeader(Part2.Header, ref Scopes);
					DoHeaderParsed(Part2.Header, Scopes);
					DecodeText(Stream, Part2);
					Part2 = Part.GetPart(1);
					Scopes = new TSBASHeaderScopes(TSBASHeaderScope.hsDisposition) + new TSBASHeaderScopes(TSBASHeaderScope.hsSigned);
					DisassembleHeader(Part2.Header, ref Scopes);
					DoHeaderParsed(Part2.Header, Scopes);
					DecodeDisposition(Stream, Part2);
					DoStepStart(TSBASMessageProcessingStep.mpsDecodingSignature, false);
					Part = MIMEMessage.GetPart(1);
					Scopes = new TSBASHeaderScopes(TSBASHeaderScope.hsSignatureData);
					DisassembleHeader(Part.Header, ref Scopes);
					DoHeaderParsed(Part.Header, Scopes);
					// The signature data is decoded from the second outer part and then verified
					// against the stream.
					FSignature.Decode(Stream, Part.StreamPosBegin, Part.BodyLen);
					FSignature.Verify(Stream);
				}
				finally
				{
					object tmpMIMEMessage = MIMEMessage;
					SBUtils.__Global.FreeAndNil(ref tmpMIMEMessage);
					MIMEMessage = tmpMIMEMessage as TElMultiPartList;
				}
			}
			else
			{
				DoStepStart(TSBASMessageProcessingStep.mpsDecodingData, false);
				MIMEMessage = new TElMultiPartList();
				try
				{
					Res = MIMEMessage.Parse(Header, Stream, SBUtils.__Global.EmptyBuffer, SBUtils.__Global.BytesOfString(FTextCharset), SBUtils.__Global.EmptyBuffer, 17, FTextCharsetMode == TSBASCharsetMode.cmUserDefined, false, false);
					if (MIMEMessage.Header == Header) Header = null;
					if (Res != 0)
						if (Res == 1) ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_CHARSET, "Invalid charset in message", false);
						else ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_FORMAT, "Invalid message format", true);
					// Unsigned layout: the top-level multipart/report must have exactly two parts,
					// with the text first and the disposition second.
					if (MIMEMessage.PartsCount != 2) ProcessError(Codes.SB_AS_ERROR_INVALID_MESSAGE_FORMAT, "Invalid message format", true);
					Part = MIMEMessage.GetPart(0);
					Scopes = new TSBASHeaderScopes(TSBASHeaderScope.hsText);
					DisassembleHeader(Part.Header, ref Scopes);
					DoHeaderParsed(Part.Header, Scopes);
					DecodeText(Stream, Part);
					Part = MIMEMessage.GetPart(1);
					Scopes = new TSBASHeaderScopes(TSBASHeaderScope.hsDisposition);
					DisassembleHeader(Part.Header, ref Scopes);
					DoHeaderParsed(Part.Header, Scopes);
					DecodeDisposition(Stream, Part);
				}
				finally
				{
					object tmpMIMEMessage = MIMEMessage;
					SBUtils.__Global.FreeAndNil(ref tmpMIMEMessage);
					MIMEMessage = tmpMIMEMessage as TElMultiPartList;
				}
			}
		}
		finally
		{
			// Frees the top header unless MIMEMessage took it over above.
			object tmpHeader = Header;
			SBUtils.__Global.FreeAndNil(ref tmpHeader);
			Header = tmpHeader as TElMessageHeader;
		}
		return FResult;
		
	}

	/// <summary>
	/// Opens the file read-only with shared read access. Any open failure becomes EElASMessageError
	/// with the cannot-open-input code, and the file stream is freed whatever Load does.
	/// </summary>
	public bool Load(string FileName)
	{
		
		FileStream Stream;
		
		try
		{
			Stream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
		}
		catch (Exception)
		{
			throw new EElASMessageError(
				String.Format("Cannot open input file: {0}", FileName),
				Codes.SB_AS_ERROR_CANNOT_OPEN_INPUT, 0);
		}
	
		try
		{
			return Load(Stream);
		}
		finally
		{
			object tmpStream = Stream;
			SBUtils.__Global.FreeAndNil(ref tmpStream);
			Stream = tmpStream as FileStream;
		}

	}

	/// <summary>
	/// Writes the receipt to Stream, which must not be null. ValidateSettings runs first so that
	/// the headers get concrete values.
	/// </summary>
	public void Save(Stream Stream)
	{
		SBUtils.__Global.CheckLicenseKey();		
		if (!SBUtils.TSBLicenseTypes.op_In(ASLicenseType, SBUtils.__Global.GetLicense()))
			throw new SBUtils.ESecureBlackboxError(
				"Your SecureBlackbox license key doesn't enable the requested functionality.");
		if (SBUtils.__Global.GetVersion() != 0 || SBUtils.__Global.GetUserName() != SBUtils.__Global.GetCompanyName())
			System.Threading.Thread.Sleep(1500);
		
		long Start, Size;
		
		if (Stream == null)
			throw new EElASMessageError("There is no output stream specified", Codes.SB_AS_ERROR_NO_OUTPUT_STREAM, 0);
		ValidateSettings();
		if (FSignature.Enabled)
		{
			DoStepStart(TSBASMessageProcessingStep.mpsEncoding, false);
			EncodeHeader(new TSBASHeaderScopes(TSBASHeaderScope.hsMessage) + new TSBASHeaderScopes(TSBASHeaderScope.hsSignature), Stream);
			FSignature.WriteBoundary(Stream, false);
			// Start marks the beginning of the signed block: the inner multipart/report header,
			// the text part, the disposition part and its closing boundary.
			Start = Stream.Position;
			// The receipt scope generates FBoundary, so this header must come before the
			// WriteBoundary calls below that use it.
			EncodeHeader(new TSBASHeaderScopes(TSBASHeaderScope.hsReceipt) + new TSBASHeaderScopes(TSBASHeaderScope.hsSigned), Stream);
			WriteBoundary(Stream, false);
			EncodeHeader(new TSBASHeaderScopes(TSBASHeaderScope.hsText) + new TSBASHeaderScopes(TSBASHeaderScope.hsSigned), Stream);
			EncodeText(Stream);
			WriteBoundary(Stream, false);
			EncodeHeader(new TSBASHeaderScopes(TSBASHeaderScope.hsDisposition) + new TSBASHeaderScopes(TSBASHeaderScope.hsSigned), Stream);
			EncodeReport(Stream);
			WriteBoundary(Stream, true);
			DoStepStart(TSBASMessageProcessingStep.mpsSigning, true);
			// Size is the number of bytes written since Start. The stream is rewound so that Sign
			// gets exactly that block, so the output stream must support seeking.
			Size = Stream.Position - Start;
			Stream.Position = Start;
			FSignature.Sign(Stream, Size);
			// After signing, the signature part follows with its own boundary, header and encoded
			// data, and the signature's closing boundary ends the message.
			FSignature.WriteBoundary(Stream, false);
			EncodeHeader(new TSBASHeaderScopes(TSBASHeaderScope.hsSignatureData), Stream);
			FSignature.Encode(Stream);
			FSignature.WriteBoundary(Stream, true);
		}
		else
		{
			DoStepStart(TSBASMessageProcessingStep.mpsEncoding, false);
			// Unsigned layout: the top header carries both the message fields and the
			// multipart/report type, followed directly by the text and disposition parts.
			EncodeHeader(new TSBASHeaderScopes(TSBASHeaderScope.hsMessage) + new TSBASHeaderScopes(TSBASHeaderScope.hsReceipt), Stream);
			WriteBoundary(Stream, false);
			EncodeHeader(new TSBASHeaderScopes(TSBASHeaderScope.hsText), Stream);
			EncodeText(Stream);
			WriteBoundary(Stream, false);
			EncodeHeader(new TSBASHeaderScopes(TSBASHeaderScope.hsDisposition), Stream);
			EncodeReport(Stream);
			WriteBoundary(Stream, true);
		}
		
	}

	/// <summary>
	/// FileMode.Create replaces an existing file, and ReadWrite access is requested because the
	/// signed Save rewinds the stream. Open failures become EElASMessageError with the
	/// cannot-open-output code.
	/// </summary>
	public void Save(string FileName)
	{
		
		FileStream Stream;
		
		try
		{
			Stream = new FileStream(FileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
		}
		catch (Exception)
		{
			throw new EElASMessageError(
					String.Format("Cannot open output file: {0}", FileName),
					Codes.SB_AS_ERROR_CANNOT_OPEN_OUTPUT, 0);
		}
	
		try
		{
			Save(Stream);
		}
		finally
		{
			object tmpStream = Stream;
			SBUtils.__Global.FreeAndNil(ref tmpStream);
			Stream = tmpStream as FileStream;
		}

	}

	/// <summary>
	/// Returns the shared MetaClass instance; derived classes may override it.
	/// </summary>
	public virtual MetaClass GetMetaClass()
	{
		return MetaClass.instance;
	}

	[System.ComponentModel.DefaultValue(TSBASDispositionActionMode.damAutomatic)]
	[System.ComponentModel.Description("Specifies action mode for receipt.")]
	protected internal virtual TSBASDispositionActionMode ActionMode
	{
		get 
		{ return FActionMode; }
		set { FActionMode = value; }
	}

	/// <summary>
	/// A value of new DateTime(0) is treated as unset and replaced with the current time on Save.
	/// </summary>
	[System.ComponentModel.Description("Specifies the date and time when the receipt is created. If not specified, current date and time is used.")]
	protected internal virtual DateTime Date
	{
		get 
		{ return FDate; }
		set { FDate = value; }
	}

	[System.ComponentModel.DefaultValue(true)]
	[System.ComponentModel.Description("Specifies if detailed information about message errors should be written to the receipt.")]
	protected internal virtual bool DetailedErrors
	{
		get 
		{ return FDetailedErrors; }
		set { FDetailedErrors = value; }
	}

	/// <summary>
	/// Read-only reference; Load, Assign and Clear modify the list in place.
	/// </summary>
	protected internal virtual TElASMessageErrorList Errors
	{
		get 
		{ return FErrors; }
	}

	[System.ComponentModel.Description("Specifies the final recipient of the original message.")]
	[System.ComponentModel.DefaultValue("")]
	protected internal virtual string FinalRecipient
	{
		get 
		{ return FFinalRecipient; }
		set { FFinalRecipient = value; }
	}

	[System.ComponentModel.Description("Specifies MDN gateway")]
	[System.ComponentModel.DefaultValue("")]
	protected internal virtual string MDNGateway
	{
		get 
		{ return FMDNGateway; }
		set { FMDNGateway = value; }
	}

	/// <summary>
	/// An empty value makes ValidateSettings generate a quoted ID during Save.
	/// </summary>
	[System.ComponentModel.Description("Specifies a unique ID for the receipt. If not specified, it's to be generated automatically when saving the receipt.")]
	[System.ComponentModel.DefaultValue("")]
	protected internal virtual string MessageID
	{
		get 
		{ return FMessageID; }
		set { FMessageID = value; }
	}

	[System.ComponentModel.DefaultValue("")]
	[System.ComponentModel.Description("Specifies the ID of the message which the receipt is concerned to.")]
	protected internal virtual string OriginalMessageID
	{
		get 
		{ return FOriginalMessageID; }
		set { FOriginalMessageID = value; }
	}

	[System.ComponentModel.Description("Specifies the original recipient of the message.")]
	[System.ComponentModel.DefaultValue("")]
	protected internal virtual string OriginalRecipient
	{
		get 
		{ return FOriginalRecipient; }
		set { FOriginalRecipient = value; }
	}

	/// <summary>
	/// Raw digest bytes. The setter stores the given array itself, while Assign stores a clone.
	/// </summary>
	protected internal virtual byte[] ReceivedContentDigest
	{
		get { return FReceivedContentDigest; }
		set { FReceivedContentDigest = value; }
	}

	[System.ComponentModel.DefaultValue(TSBASSignatureDigestAlgorithm.sdaSHA1)]
	protected internal virtual TSBASSignatureDigestAlgorithm ReceivedContentDigestAlgorithm
	{
		get 
		{ return FReceivedContentDigestAlgorithm; }
		set { FReceivedContentDigestAlgorithm = value; }
	}

	[System.ComponentModel.Description("Specifies the charset to be used when saving the computer-readable part of the receipt.")]
	[System.ComponentModel.DefaultValue("")]
	protected internal virtual string ReportCharset
	{
		get 
		{ return FReportCharset; }
		set { FReportCharset = value; }
	}

	[System.ComponentModel.DefaultValue(TSBASCharsetMode.cmMessageDefined)]
	[System.ComponentModel.Description("Specifies if the receipt charset should be ignored when loading a receipt.")]
	protected internal virtual TSBASCharsetMode ReportCharsetMode
	{
		get 
		{ return FReportCharsetMode; }
		set { FReportCharsetMode = value; }
	}

	[System.ComponentModel.DefaultValue(TSBASHeaderTransferEncoding.hteAuto)]
	[System.ComponentModel.Description("Specifies the encoding to be used when saving the computer-readable part of the receipt.")]
	protected internal virtual TSBASHeaderTransferEncoding ReportEncoding
	{
		get 
		{ return FReportEncoding; }
		set { FReportEncoding = value; }
	}

	[System.ComponentModel.Description("Specifies software title and version which has generated the receipt.")]
	[System.ComponentModel.DefaultValue("")]
	protected internal virtual string ReportingUA
	{
		get 
		{ return FReportingUA; }
		set { FReportingUA = value; }
	}

	[System.ComponentModel.Description("Specifies the sending mode for the receipt.")]
	[System.ComponentModel.DefaultValue(TSBASDispositionSendingMode.dsmSentAutomatically)]
	protected internal virtual TSBASDispositionSendingMode SendingMode
	{
		get 
		{ return FSendingMode; }
		set { FSendingMode = value; }
	}

	[System.ComponentModel.DefaultValue(false)]
	[System.ComponentModel.Description("Specifies if the message errors should be sorted by type before saving the receipt.")]
	protected internal virtual bool SortErrors
	{
		get 
		{ return FSortErrors; }
		set { FSortErrors = value; }
	}

	[System.ComponentModel.Description("Specifies subject line for the receipt.")]
	[System.ComponentModel.DefaultValue("")]
	protected internal virtual string Subject
	{
		get 
		{ return FSubject; }
		set { FSubject = value; }
	}

	[System.ComponentModel.DefaultValue("")]
	[System.ComponentModel.Description("Specifies human-readable information about the original message parsing and processing.")]
	protected internal virtual string Text
	{
		get 
		{ return FText; }
		set { FText = value; }
	}

	[System.ComponentModel.Description("Specifies the charset to be used when saving the human-readable part of the receipt.")]
	[System.ComponentModel.DefaultValue("")]
	protected internal virtual string TextCharset
	{
		get 
		{ return FTextCharset; }
		set { FTextCharset = value; }
	}

	[System.ComponentModel.DefaultValue(TSBASCharsetMode.cmMessageDefined)]
	[System.ComponentModel.Description("Specifies if the receipt charset should be ignored when loading a receipt.")]
	protected internal virtual TSBASCharsetMode TextCharsetMode
	{
		get 
		{ return FTextCharsetMode; }
		set { FTextCharsetMode = value; }
	}

	[System.ComponentModel.DefaultValue("")]
	[System.ComponentModel.Description("Specifies content type of the human-readable part of the receipt.")]
	protected internal virtual string TextContentType
	{
		get 
		{ return FTextContentType; }
		set { FTextContentType = value; }
	}

	/// <summary>
	/// Governs the transfer encoding of the human-readable text part; Save resolves hteAuto through
	/// DetectTextEncoding.
	/// </summary>
	[System.ComponentModel.DefaultValue(TSBASHeaderTransferEncoding.hteAuto)]
	[System.ComponentModel.Description("Specifies the encoding to be used when saving the computer-readable part of the receipt.")]
	protected internal virtual TSBASHeaderTransferEncoding TextEncoding
	{
		get 
		{ return FTextEncoding; }
		set { FTextEncoding = value; }
	}

	/// <summary>
	/// Handlers are combined into multicast delegates, so several may be attached; removing one
	/// leaves the others.
	/// </summary>
	protected internal virtual event TSBASReceiptErrorEvent OnError
	{
		add { FOnError = Delegate.Combine(FOnError, value) as TSBASReceiptErrorEvent; }
		remove { FOnError = Delegate.Remove(FOnError, value) as TSBASReceiptErrorEvent; }
	}

	protected internal virtual event TSBASHeaderEvent OnHeaderAssembled
	{
		add { FOnHeaderAssembled = Delegate.Combine(FOnHeaderAssembled, value) as TSBASHeaderEvent; }
		remove { FOnHeaderAssembled = Delegate.Remove(FOnHeaderAssembled, value) as TSBASHeaderEvent; }
	}

	protected internal virtual event TSBASHeaderEvent OnHeaderParsed
	{
		add { FOnHeaderParsed = Delegate.Combine(FOnHeaderParsed, value) as TSBASHeaderEvent; }
		remove { FOnHeaderParsed = Delegate.Remove(FOnHeaderParsed, value) as TSBASHeaderEvent; }
	}

	protected internal virtual event TSBASMessageSignEvent OnSign
	{
		add { FOnSign = Delegate.Combine(FOnSign, value) as TSBASMessageSignEvent; }
		remove { FOnSign = Delegate.Remove(FOnSign, value) as TSBASMessageSignEvent; }
	}

	protected internal virtual event TSBASMessageSignEvent OnSigning
	{
		add { FOnSigning = Delegate.Combine(FOnSigning, value) as TSBASMessageSignEvent; }
		remove { FOnSigning = Delegate.Remove(FOnSigning, value) as TSBASMessageSignEvent; }
	}

	protected internal virtual event TSBASProcessingStepStart OnStepStart
	{
		add { FOnStepStart = Delegate.Combine(FOnStepStart, value) as TSBASProcessingStepStart; }
		remove { FOnStepStart = Delegate.Remove(FOnStepStart, value) as TSBASProcessingStepStart; }
	}

	protected internal virtual event TSBASMessageVerifyEvent OnVerify
	{
		add { FOnVerify = Delegate.Combine(FOnVerify, value) as TSBASMessageVerifyEvent; }
		remove { FOnVerify = Delegate.Remove(FOnVerify, value) as TSBASMessageVerifyEvent; }
	}

	protected internal virtual event TSBASMessageVerifyEvent OnVerifyIDs
	{
		add { FOnVerifyIDs = Delegate.Combine(FOnVerifyIDs, value) as TSBASMessageVerifyEvent; }
		remove { FOnVerifyIDs = Delegate.Remove(FOnVerifyIDs, value) as TSBASMessageVerifyEvent; }
	}

	protected internal virtual event TSBASMessageVerifyEvent OnVerifying
	{
		add { FOnVerifying = Delegate.Combine(FOnVerifying, value) as TSBASMessageVerifyEvent; }
		remove { FOnVerifying = Delegate.Remove(FOnVerifying, value) as TSBASMessageVerifyEvent; }
	}

[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet=System.Runtime.InteropServices.CharSet.Auto)]
public class MetaClass : MarshalByRefObject
{
	protected internal MetaClass() { }
	internal static readonly TElASReceipt.MetaClass instance = new TElASReceipt.MetaClass();

	public static MetaClass Instance { get { return instance; } }

  	public virtual Type ActualType { get { return typeof(TElASReceipt); } }

  	public virtual object @new()
	{
		throw new Exception("Abstract Class");
	}
}

}
}

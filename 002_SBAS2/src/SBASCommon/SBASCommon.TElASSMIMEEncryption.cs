/*
 * Builds and reads the S/MIME enveloped-data layer of an AS message. Encrypt wraps Dest in a
 * binary or base64 encoding stream and feeds it through a TElMessageEncryptor set up from the cert
 * storage, algorithm and key length. Decrypt may first base64-decode the body into a temp stream
 * taken from the owning message, then runs a TElMessageDecryptor over it. DisassembleHeader sets
 * FEnabled and FEncoding from the incoming headers, and Decrypt branches on FEncoding, so the
 * headers must be read before decrypting. Progress events from the encryptor or decryptor pass
 * through InternalProgressHandler, and both paths return early when FCancelled is set after the
 * crypto call.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections;
using System.IO;
using SBUtils;
using SBChTrnt;
using SBX509;
using SBSMIMECommon;
using SBMIMEStream;
using SBMessages;
using SBMIME;
using SBBlackboxCRT;
using SBCustomCertStorage;
using SBMIMEEnc;
using SBASUtils;
using Codes = SBASConstants.__Global;

namespace SBASCommon {

using TSBProgressEvent = SBUtils.TSBProgressEvent;

using TSBCertIDsEvent = SBMessages.TSBCertIDsEvent;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
public class TElASSMIMEEncryption : TElASEncryption
{
	
	/// <summary>
	/// Symmetric algorithm id handed to TElMessageEncryptor. The constructor sets 28675, and
	/// SetAlgorithm and ValidateSettings accept 28673 through 28705.
	/// </summary>
	protected internal int FAlgorithm;
	
	/// <summary>
	/// Symmetric key length in bits. The accepted range is 32 to 256 in steps of 8, and the default
	/// is 192.
	/// </summary>
	protected internal int FBitsInKey;
	
	/// <summary>
	/// Serves as the encryptor's recipient certificates and also as the decryptor's storage. Assign
	/// in this class does not copy it.
	/// </summary>
	protected internal SBCustomCertStorage.TElMemoryCertStorage FCertStorage;
	
	/// <summary>
	/// Non-null only while Decrypt runs: it is created just before decryption and freed in that
	/// method's finally. InternalCertIDsHandler forwards whatever it holds at that moment.
	/// </summary>
	protected internal TElASSMIMEMessageDecryptor FDecryptor;
	
	/// <summary>
	/// Writes headers only when hsMessage is in Scopes. Content-Transfer-Encoding is "binary" only
	/// for dteBinary; every other encoding value produces "base64".
	/// </summary>
	protected internal override void AssembleHeader(SBMIME.TElMessageHeader Header, TSBASHeaderScopes Scopes)
	{
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes))
		{
			SBMIME.TElMessageHeaderField field = Header.AddField("Content-Type", "application/pkcs7-mime", false);
			field.AddParam("smime-type", "enveloped-data");
			field.AddParam("name", "smime.p7m");
			string encoding = null;
			if (FEncoding == TSBASEncryptionTransferEncoding.dteBinary)
				encoding = "binary";
			else
				encoding = "base64";
			Header.AddField("Content-Transfer-Encoding", encoding, false);
			field = Header.AddField("Content-Disposition", "attachment", false);
			field.AddParam("filename", "smime.p7m");
		}
	}
	
	protected internal override void Decrypt(System.IO.Stream Source, long Size, System.IO.Stream Dest)
	{
		SBMIMEEnc.TElBase64Stream decoder = null;
		SBMessages.TElMessageDecryptor decryptor = null;
		int result = 0;
		System.IO.Stream tempStream = null;
		bool freeTempStream = false;
		object obj = null;
		// For base64 bodies the whole source is decoded into a temp stream first. Source and Size
		// are then replaced, so the decryptor below sees only decoded bytes.
		if (FEncoding == TSBASEncryptionTransferEncoding.dteBase64)
		{
			if ((FOwner != null) && (FOwner is TElASMessage)) 
			{
				((TElASMessage) FOwner).DoStepStart(TSBASMessageProcessingStep.mpsDecodingEncrypted, true);
				((TElASMessage) FOwner).DoRequestTempStream(out tempStream, out freeTempStream);
			}
			try
			{
				decoder = new SBMIMEEnc.TElBase64Stream(Source, (int) Size, 0);
				try
				{
					SBASUtils.__Global.CopyStream(decoder, tempStream, 0, Size, false, new SBUtils.TSBProgressEvent(InternalProgressHandler));
					// Returning here still runs the inner finally that frees the decoder.
					if ( FCancelled)
						return;

					decoder.Flush();
				}
				finally
				{
					obj = decoder;
					SBUtils.__Global.FreeAndNil(ref obj);
					decoder = obj as SBMIMEEnc.TElBase64Stream;
				}

				// Rewinds so the decryptor reads from the first decoded byte. Size becomes the
				// decoded length: for example, 400 base64 characters give 300 bytes.
				tempStream.Position = 0;
				Source = tempStream;
				Size = tempStream.Length;
			}
			catch
			{
				// freeTempStream tells who owns the temp stream: true means this method frees it
				// itself, false means it goes back to the owner for release.
				if (freeTempStream)
				{
					obj = tempStream;
					SBUtils.__Global.FreeAndNil(ref obj);
					tempStream = obj as System.IO.Stream;
				}
				else
				{
					((TElASMessage) FOwner).DoReleaseTempStream(tempStream);
					tempStream = null;
				}
				throw;
			}
		}
		// The outer finally returns or frees the temp stream whether decryption succeeds, fails or
		// is cancelled.
		try
		{
			if ((FOwner != null) && (FOwner is TElASMessage)) 
				((TElASMessage) FOwner).DoStepStart(TSBASMessageProcessingStep.mpsDecrypting, true);
			decryptor = new SBMessages.TElMessageDecryptor(null);
			try
			{
				decryptor.CertStorage = FCertStorage;
				// OnCertIDs is routed to InternalCertIDsHandler, which reads FDecryptor. That is
				// why FDecryptor is assigned before Decrypt is called.
				decryptor.OnCertIDs += new SBMessages.TSBCertIDsEvent(InternalCertIDsHandler);
				decryptor.OnProgress += new SBUtils.TSBProgressEvent(InternalProgressHandler);
				FDecryptor = new TElASSMIMEMessageDecryptor(decryptor);
				try
				{
					// Handlers get the wrapper before any data is decrypted, so they can adjust it
					// first.
					DoDecrypting(FDecryptor);
					result = decryptor.Decrypt(Source, Dest, Size);
					if ( FCancelled)
						return;

					// A nonzero result is reported through DoError as critical, with the code
					// shown as four hex digits; for example, 255 becomes "0x00ff".
					if (result != 0)
						DoError(Codes.SB_AS_ERROR_DECRYPTION_FAILED, String.Format("Message decryption failed with error code: 0x{0:x4}", result), true, TSBASDispositionModifier.dmError);
					DoDecrypt(FDecryptor);
				}
				finally
				{
					// The wrapper is freed before the decryptor it wraps, which is released in the
					// next finally out.
					obj = FDecryptor;
					SBUtils.__Global.FreeAndNil(ref obj);
					FDecryptor = obj as TElASSMIMEMessageDecryptor;
				}
			}
			finally
			{
				obj = decryptor;
				SBUtils.__Global.FreeAndNil(ref obj);
				decryptor = obj as SBMessages.TElMessageDecryptor;
			}
		}
		finally
		{
			// freeTempStream decides ownership: true frees the stream here, false hands it back to
			// the owner.
			if (tempStream != null)
				if (freeTempStream)
				{
					obj = tempStream;
					SBUtils.__Global.FreeAndNil(ref obj);
					tempStream = obj as System.IO.Stream;
				}
				else
				{
					((TElASMessage) FOwner).DoReleaseTempStream(tempStream);
					tempStream = null;
				}
		}
	}
	
	/// <summary>
	/// Reads the headers written by AssembleHeader back into FEnabled and FEncoding, and reports
	/// each problem through DoError, as critical or as a warning.
	/// </summary>
	protected internal override void DisassembleHeader(SBMIME.TElMessageHeader Header, ref TSBASHeaderScopes Scopes)
	{
		if (TSBASHeaderScopes.op_In(TSBASHeaderScope.hsMessage, Scopes))
		{
			// Cleared first, so a message whose Content-Type is missing or differs leaves
			// encryption disabled.
			FEnabled = false;
			SBMIME.TElMessageHeaderField field = Header.GetField("Content-Type", 0);
			if (field == null)
				return;
			if (!SBASUtils.__Global.SameText(field.Value, "application/pkcs7-mime"))
				return;
			FEnabled = true;
			// Adds hsEncryption to Scopes so that later header processing knows the body is
			// encrypted.
			Scopes = Scopes + new TSBASHeaderScopes(TSBASHeaderScope.hsEncryption);
			// A missing smime-type parameter and any value other than enveloped-data are both
			// reported as critical errors.
			int paramIndex = field.GetParamIndexByName("smime-type");
			if (paramIndex < 0)
				DoError(Codes.SB_AS_ERROR_NO_SMIME_TYPE, "No SMIME type specified", true, TSBASDispositionModifier.dmError);
			string value = field.GetParamValue(paramIndex);
			if (!SBASUtils.__Global.SameText(value, "enveloped-data"))
				DoError(Codes.SB_AS_ERROR_INVALID_SMIME_TYPE, String.Format("'{0}' is invalid or not supported SMIME type", value), true, TSBASDispositionModifier.dmError);
			// A missing transfer encoding falls back to binary and only raises a non-critical
			// warning.
			field = Header.GetField("Content-Transfer-Encoding", 0);
			if (field == null)
			{
				FEncoding = TSBASEncryptionTransferEncoding.dteBinary;
				DoError(Codes.SB_AS_ERROR_NO_ENCRYPTION_TRANSFER_ENCODING, "No transfer encoding specified for encrypted message", false, TSBASDispositionModifier.dmWarning);
			}
			else
			{
				value = field.Value;
				if (SBASUtils.__Global.SameText(value, "binary"))
					FEncoding = TSBASEncryptionTransferEncoding.dteBinary;
				else
					if (SBASUtils.__Global.SameText(value, "base64"))
						FEncoding = TSBASEncryptionTransferEncoding.dteBase64;
					else
						DoError(Codes.SB_AS_ERROR_INVALID_ENCRYPTION_TRANSFER_ENCODING, String.Format("'{0}' is invalid or not supported transfer encoding for encrypted data", value), true, TSBASDispositionModifier.dmError);
			}
			// Both inline and attachment are accepted. A missing disposition is only a warning.
			field = Header.GetField("Content-Disposition", 0);
			if (field == null)
				DoError(Codes.SB_AS_ERROR_NO_ENCRYPTION_DISPOSITION, "No disposition specified for encrypted message", false, TSBASDispositionModifier.dmWarning);
			else
			{
				value = field.Value;
				if (!SBASUtils.__Global.SameText(value, "inline") && !SBASUtils.__Global.SameText(value, "attachment"))
					DoError(Codes.SB_AS_ERROR_INVALID_ENCRYPTION_DISPOSITION, String.Format("'{0}' is invalid or not supported disposition for encrypted data", value), true, TSBASDispositionModifier.dmError);
			}
		}
	}
	
	/// <summary>
	/// Output path: encryptor → encoding stream → Dest, so Dest receives either raw or base64
	/// enveloped data, as FEncoding selects.
	/// </summary>
	protected internal override void Encrypt(System.IO.Stream Source, System.IO.Stream Dest)
	{
		// Reset so that a cancel from an earlier run does not end this one.
		FCancelled = false;
		SBMIMEEnc.TElMimeEncodingStream encoder = null;
		object obj = null;
		// The encoding stream is given -1 as its size because the encrypted length is not known
		// yet.
		if (FEncoding == TSBASEncryptionTransferEncoding.dteBinary)
			encoder = new SBMIMEEnc.TElBinaryStream(Dest, -1, 0);
		else
			encoder = new SBMIMEEnc.TElBase64Stream(Dest, -1, 0);
		try
		{
			SBMessages.TElMessageEncryptor encryptor = new SBMessages.TElMessageEncryptor(null);
			try
			{
				encryptor.OnProgress += new SBUtils.TSBProgressEvent(InternalProgressHandler);
				encryptor.CertStorage = FCertStorage;
				encryptor.Algorithm = FAlgorithm;
				encryptor.BitsInKey = FBitsInKey;
				int result = encryptor.Encrypt(Source, encoder, 0);
				if ( FCancelled)
					return;

				// RaisePKCS7Error always throws, so the flush below runs only on success.
				if (result != 0)
					RaisePKCS7Error(result);

				// Skipped on cancel and on error, since both leave the method before this point.
				encoder.Flush();
			}
			finally
			{
				obj = encryptor;
				SBUtils.__Global.FreeAndNil(ref obj);
				encryptor = obj as SBMessages.TElMessageEncryptor;
			}
		}
		finally
		{
			obj = encoder;
			SBUtils.__Global.FreeAndNil(ref obj);
			encoder = obj as SBMIMEEnc.TElMimeEncodingStream;
		}
	}
	
	/// <summary>
	/// The CertIDs list is ignored. Handlers reach the decryptor state through the FDecryptor
	/// wrapper instead.
	/// </summary>
	protected internal void InternalCertIDsHandler(object Sender, System.Collections.ArrayList CertIDs)
	{
		DoDecryptIDs(FDecryptor);
	}
	
	/// <summary>
	/// Connects the encryptor and decryptor progress events to DoProgressCancel, whose result
	/// becomes their Cancel flag.
	/// </summary>
	protected internal void InternalProgressHandler(object Sender, long Total, long Current, ref bool Cancel)
	{
		Cancel = DoProgressCancel(Total, Current);
	}
	
	/// <summary>
	/// Turns a nonzero encryptor result into an exception, so it always throws. Codes 8199 and 8194
	/// give the same no-certificates error, and any code not listed gives the generic internal
	/// error.
	/// </summary>
	protected internal void RaisePKCS7Error(int Code)
	{
		switch (Code)
		{
			case 8199:
			case 8194:
				throw new EElASSMIMEEncryptionError("No certificates for encryption specified", Codes.SB_AS_ERROR_NO_ENCRYPTING_CERTIFICATES, 0);
			case 8200:
				throw new EElASSMIMEEncryptionError(String.Format("Invalid encryption algorithm: {0} (0x{0:x4})", FAlgorithm), Codes.SB_AS_ERROR_INVALID_ENCRYPTION_ALGORITHM, 0);
			case 8202:
				throw new EElASSMIMEEncryptionError(String.Format("Invalid key length: {0}. Value must be between 32 and 256 and should be multiple of 8", FBitsInKey), Codes.SB_AS_ERROR_INVALID_BITS_NUMBER, 0);
			default:
				throw new EElASSMIMESignatureError("Internal error", Codes.SB_AS_ERROR_INTERNAL, 0);
		}
	}
	
	[DefaultValue(28675)]
	[Description("Specifies the symmetric algorithm to be used to encrypt the message.")]
	protected internal virtual int Algorithm
	{
		get
		{
			return FAlgorithm;
		}
		
		set
		{
			SetAlgorithm(value);
		}
		
	}
	
	/// <summary>
	/// Checks only when the value changes, so assigning the current value never throws. For
	/// example, 28705 is accepted and 28706 is rejected.
	/// </summary>
	protected internal virtual void SetAlgorithm(int Value)
	{
		if (FAlgorithm != Value)
		{
			if ((Value < 28673) || (Value >= 28706))
			{
				throw new EElASSMIMEEncryptionError(String.Format("Invalid encryption algorithm: {0} (0x{0:x4})", Value), Codes.SB_AS_ERROR_INVALID_ENCRYPTION_ALGORITHM, 0);
			}
			FAlgorithm = Value;
		}
	}
	
	[Description("Specifies length of the symmetric key to be used to encrypt the message.")]
	[DefaultValue(192)]
	protected internal virtual int BitsInKey
	{
		get
		{
			return FBitsInKey;
		}
		
		set
		{
			SetBitsInKey(value);
		}
		
	}
	
	/// <summary>
	/// For example, 200 passes (200 % 8 = 0), 100 fails (100 % 8 = 4), and 264 fails for being over
	/// 256.
	/// </summary>
	protected internal virtual void SetBitsInKey(int Value)
	{
		if (FBitsInKey != Value)
		{
			if (((Value < 32) || (Value > 256)) || ((Value % 8) != 0))
			{
				throw new EElASSMIMEEncryptionError(String.Format("Invalid key length: {0}. Value must be between 32 and 256 and should be multiple of 8", Value), Codes.SB_AS_ERROR_INVALID_BITS_NUMBER, 0);
			}
			FBitsInKey = Value;
		}
	}
	
	[Description("Refers to the descendant of ElCustomCertStorage which contains recipients' certificates.")]
	protected internal virtual SBCustomCertStorage.TElMemoryCertStorage CertStorage
	{
		get
		{
			return FCertStorage;
		}
		
		set
		{
			SetCertStorage(value);
		}
		
	}
	
	protected internal virtual void SetCertStorage(SBCustomCertStorage.TElMemoryCertStorage Value)
	{
		if (FCertStorage != Value)
			FCertStorage = Value;
	}
	
	/// <summary>
	/// Repeats the checks made in the setters because subclass overrides such as TElAS2Encryption
	/// write the fields without them. It also needs at least one certificate in the storage.
	/// </summary>
	protected internal override void ValidateSettings(System.IO.Stream Data)
	{
		base.ValidateSettings(Data);
		if (FCertStorage == null)
			throw new EElASSMIMEEncryptionError("No certificates for encryption specified", Codes.SB_AS_ERROR_NO_ENCRYPTING_CERTIFICATES, 0);
		if (FCertStorage.Count == 0)
			throw new EElASSMIMEEncryptionError("No certificates for encryption specified", Codes.SB_AS_ERROR_NO_ENCRYPTING_CERTIFICATES, 0);
		if ((FAlgorithm < 28673) || (FAlgorithm >= 28706))
		{
			throw new EElASSMIMEEncryptionError(String.Format("Invalid encryption algorithm: {0} (0x{0:x4})", FAlgorithm), Codes.SB_AS_ERROR_INVALID_ENCRYPTION_ALGORITHM, 0);
		}
		if (((FBitsInKey < 32) || (FBitsInKey > 256)) || ((FBitsInKey % 8) != 0))
		{
			throw new EElASSMIMEEncryptionError(String.Format("Invalid key length: {0}. Value must be between 32 and 256 and should be multiple of 8", FBitsInKey), Codes.SB_AS_ERROR_INVALID_BITS_NUMBER, 0);
		}
	}
	
	/// <summary>
	/// These defaults match the DefaultValue attributes on Algorithm and BitsInKey.
	/// </summary>
	public TElASSMIMEEncryption(SBUtils.TSBControlBase AOwner) : base(AOwner)
	{
		FAlgorithm = 28675;
		FBitsInKey = 192;
	}
	
	/// <summary>
	/// Copies algorithm and key length only from S/MIME sources, and leaves the rest to
	/// base.Assign. Cert storage is not copied here.
	/// </summary>
	public override void Assign(TElASEncryption Source)
	{
		if (Source is TElASSMIMEEncryption)
		{
			FAlgorithm = ((TElASSMIMEEncryption) Source).FAlgorithm;
			FBitsInKey = ((TElASSMIMEEncryption) Source).FBitsInKey;
		}
		base.Assign(Source);
	}
	
	public override TElASEncryption.MetaClass GetMetaClass()
	{
		return TElASSMIMEEncryption.MetaClass.instance;
	}
	
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	new public class MetaClass : TElASEncryption.MetaClass
	{
		protected internal MetaClass() : base()
		{
		}
		
		public static new MetaClass Instance { get { return instance; } }
		
		// Singleton instance
		internal static readonly MetaClass instance = new MetaClass();
		
		public override System.Type ActualType { get { return typeof(TElASSMIMEEncryption); } }
		
		/// <summary>
		/// Creates a base S/MIME encryption object. TElAS2Encryption's metaclass overrides this to
		/// create its own type.
		/// </summary>
		public override object @new(SBUtils.TSBControlBase AOwner)
		{
			return new TElASSMIMEEncryption(AOwner);
		}
	}
	
}


} // SBASCommon

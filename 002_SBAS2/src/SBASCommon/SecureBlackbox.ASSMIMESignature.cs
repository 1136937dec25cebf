/*
 * Builds and reads S/MIME detached signatures: a multipart/signed message whose signature travels
 * as an application/pkcs7-signature part. AssembleHeader writes the outer and signature-part
 * headers, generating the boundary that WriteBoundary later uses. DisassembleHeader reads those
 * headers back, filling FEnabled, FDigestAlgorithm and FEncoding. Sign runs an S/MIME signer over
 * the data and keeps the PKCS#7 blob in FSignature and the data hash in FDigest; Encode writes
 * FSignature through a binary or base64 encoder, and Decode reads it back. Verify checks
 * FSignature against the FSignedDataStart/FSignedDataSize region of the stream, reporting problems
 * through DoError. TElAS2Signature reuses all of this, redeclaring only properties and its
 * metaclass.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.InteropServices;

using SBAS2;
using SBCustomCertStorage;
using SBMIME;
using SBMIMEEnc;
using SBMIMEStream;
using SBMessages;
using SBSMIMESignatures;
using SBUtils;
using SBX509;
using SBASUtils;
using Codes = SBASConstants.__Global;
using static SBUtils.__Global;

namespace SBASCommon
{
	
	#pragma warning disable 1591
	
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	[TypeConverter(typeof(ExpandableObjectConverter))]	public class TElASSMIMESignature : TElASSignature {
		/// <summary>
		/// Certificates handed to both signer and verifier; ValidateSettings rejects a null or
		/// empty storage before signing.
		/// </summary>
		protected internal TElMemoryCertStorage FCertStorage;
		/// <summary>
		/// Cast to int and used as an index into Algorithms, so the enum order must match that
		/// array, whose codes Verify maps back to this field.
		/// </summary>
		protected internal TSBASSignatureDigestAlgorithm FDigestAlgorithm;
		protected internal bool FIncludeChain;
		/// <summary>
		/// PKCS#7 signature bytes, filled by Sign or Decode, written by Encode and read by Verify;
		/// the constructor and Clear reset it to an empty array.
		/// </summary>
		protected internal Byte[] FSignature;
		/// <summary>
		/// A zero value (new DateTime(0), set by the constructor and Clear) means unset;
		/// ValidateSettings then substitutes the current local time.
		/// </summary>
		protected internal DateTime FTime;
		protected internal Int16 FVerificationOptions;
		/// <summary>
		/// Set only while Verify runs, so InternalCertIDsHandler can pass the wrapper to
		/// DoVerifyIDs; cleared again when Verify finishes.
		/// </summary>
		protected internal TElASMessageVerifier FVerifier;


		/// <summary>
		/// Each scope flag is handled independently, so one call may emit both the outer
		/// multipart/signed header and the signature part's headers.
		/// </summary>
		protected internal override void AssembleHeader(TElMessageHeader Header, TSBASHeaderScopes Scopes) {
			TElMessageHeaderField Field;
			String S;


			if (TSBASHeaderScope.hsSignature.In(Scopes)) {
				Field = Header.AddField("Content-Type", "multipart/signed", false);
				Field.AddParam("protocol", "application/pkcs7-signature");
				// Only sdaSHA1 yields "sha1"; any other value is labelled "md5".
				if (FDigestAlgorithm == TSBASSignatureDigestAlgorithm.sdaSHA1)
					S = "sha1";
				else
					S = "md5";
				
				Field.AddParam("micalg", S);
				// A fresh boundary is generated on every call and stored in FBoundary for
				// WriteBoundary, so the header must be assembled before any boundary is written.
				FBoundary = StringOfBytes(TElMultiPartList.MetaClass.Instance.GenerateBoundary());
				Field.AddParam("boundary", FBoundary);
			}
			
			if (TSBASHeaderScope.hsSignatureData.In(Scopes)) {
				Field = Header.AddField("Content-Type", "application/pkcs7-signature", false);
				Field.AddParam("name", "smime.p7s");
				// Any non-binary encoding is labelled base64, matching Encode, which uses a base64
				// stream for every non-binary value.
				if (FEncoding == TSBASSignatureTransferEncoding.dteBinary)
					S = "binary";
				else
					S = "base64";
				
				Header.AddField("Content-Transfer-Encoding", S, false);
				
				Field = Header.AddField("Content-Disposition", "attachment", false);
				Field.AddParam("filename", "smime.p7s");
			}
		}


		/// <summary>
		/// Reads Size bytes starting at Start through a decoder chosen by FEncoding and stores the
		/// decoded bytes as FSignature.
		/// </summary>
		protected internal override void Decode(System.IO.Stream Stream, Int64 Start, Int64 Size) {
			TElMimeEncodingStream EncStream = default(TElMimeEncodingStream);
			TElMemoryStream MemStream;
            
			Stream.Position = Start;
			if (FEncoding == TSBASSignatureTransferEncoding.dteBinary)
				EncStream = new TElBinaryStream(Stream, (Int32) Size, 0);
   else
				if (FEncoding == TSBASSignatureTransferEncoding.dteBase64)
					EncStream = new TElBase64Stream(Stream, (Int32) Size, 0);
			
			MemStream = new TElMemoryStream();
			try {
				// Progress is reported as 0 of Size before copying and Size of Size afterwards; a
				// cancel at either point returns with FSignature unchanged.
				if (DoProgressCancel(Size, 0))
					return;
				
				SBASUtils.__Global.CopyStream(EncStream, MemStream, 0, Size, false, InternalProgressHandler);
				if (FCancelled || DoProgressCancel(Size, Size))
					return;
				
				// Only the first Size bytes of the memory stream's buffer are copied into a
				// freshly sized array, before the stream is freed in the finally block.
				SetLength(ref FSignature, (Int32) MemStream.Size);
				Buffer.BlockCopy(MemStream.Memory, 0, FSignature, 0, (Int32) MemStream.Size);
			} finally {
				Object EncObj = EncStream;
				FreeAndNil(ref EncObj);
				Object MemObj = MemStream;
				FreeAndNil(ref MemObj);
			}
		}


		/// <summary>
		/// The multipart/signed checks run only when Scopes is exactly {hsMessage} or exactly
		/// {hsPart}; a set holding extra flags skips them.
		/// </summary>
		protected internal override void DisassembleHeader(TElMessageHeader Header, ref TSBASHeaderScopes Scopes) {
			var TmpScopes = Scopes;
			
			if ((TmpScopes == new TSBASHeaderScopes((TSBASHeaderScope.hsMessage))) || 
				(TmpScopes == new TSBASHeaderScopes((TSBASHeaderScope.hsPart)))) {
				// Cleared first, so a missing Content-Type or one other than multipart/signed
				// leaves the signature disabled and returns quietly.
				FEnabled = false;
				TElMessageHeaderField Field = Header.GetField("Content-Type");
				if (Field == null || !SBASUtils.__Global.SameText(Field.Value, "multipart/signed"))
					return;
				
				FEnabled = true;
				// Scopes is passed by ref, so the caller sees hsBody added once the message is
				// known to be signed.
				Scopes += TSBASHeaderScope.hsBody;

				int ParamIndex = Field.GetParamIndexByName("protocol");
				if (ParamIndex < 0)
					DoError(Codes.SB_AS_ERROR_NO_SIGNATURE_PROTOCOL, "No signature protocol specified for signed message", false, TSBASDispositionModifier.dmError);
				else {
					String Protocol = Field.GetParamValue(ParamIndex);
					if (!SBASUtils.__Global.SameText(Protocol, "application/pkcs7-signature"))
						DoError(Codes.SB_AS_ERROR_INVALID_SIGNATURE_PROTOCOL, String.Format("'{0}' is not a valid signature protocol", Protocol), false, TSBASDispositionModifier.dmError);
				}

				ParamIndex = Field.GetParamIndexByName("micalg");
				if (ParamIndex < 0)
					DoError(Codes.SB_AS_ERROR_NO_SIGNATURE_MICALG, "No signature digest algorithm specified for signed message", false, TSBASDispositionModifier.dmError);
				else {
					String Digest = Field.GetParamValue(ParamIndex);
					// Matching uses SameText, so "SHA1" also selects sdaSHA1; an unrecognised
					// value leaves FDigestAlgorithm as it was and reports an error.
					if (SBASUtils.__Global.SameText(Digest, "sha1"))
						FDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
					else
						if (SBASUtils.__Global.SameText(Digest, "md5"))
							FDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaMD5;
						else
							DoError(Codes.SB_AS_ERROR_INVALID_SIGNATURE_MICALG, String.Format("'{0}' is not a valid signature digest algorithm", Digest), false, TSBASDispositionModifier.dmError);
				
				}

				ParamIndex = Field.GetParamIndexByName("boundary");
				if (ParamIndex < 0)
					DoError(Codes.SB_AS_ERROR_NO_SIGNATURE_BOUNDARY, "No boundary line specified for multipart message", true, TSBASDispositionModifier.dmError);
			} 
			
			// Tested against Scopes after hsBody may have been added above.
			if (TSBASHeaderScope.hsSignatureData.In(Scopes)) {
				TElMessageHeaderField Field = Header.GetField("Content-Type");
				if (Field == null)
					DoError(Codes.SB_AS_ERROR_NO_CONTENT_TYPE, "No content type specified", true, TSBASDispositionModifier.dmError); 


				String ContentType = Field.Value;
				if (!SBASUtils.__Global.SameText(ContentType, "application/pkcs7-signature"))
					DoError(Codes.SB_AS_ERROR_INVALID_CONTENT_TYPE, String.Format("'{0}' is not a valid content type", ContentType), true, TSBASDispositionModifier.dmError);
				
				// Binary is the default and stays in place when the Content-Transfer-Encoding
				// field is absent.
				FEncoding = TSBASSignatureTransferEncoding.dteBinary;
				Field = Header.GetField("Content-Transfer-Encoding");
				if (Field == null)
					DoError(Codes.SB_AS_ERROR_NO_CONTENT_TRANSFER_ENCODING, "No content transfer encoding specified", false, TSBASDispositionModifier.dmError);
				else {
					String ContentTransferEncoding = Field.Value;
					if (SBASUtils.__Global.SameText(ContentTransferEncoding, "binary"))
						FEncoding = TSBASSignatureTransferEncoding.dteBinary;
					else
						if (SBASUtils.__Global.SameText(ContentTransferEncoding, "base64"))
							FEncoding = TSBASSignatureTransferEncoding.dteBase64;
						else
							DoError(Codes.SB_AS_ERROR_INVALID_CONTENT_TRANSFER_ENCODING, String.Format("'{0}' is invalid or not supported transfer encoding", ContentTransferEncoding), true, TSBASDispositionModifier.dmError);
				}
			}
		}


		/// <summary>
		/// Writes all of FSignature through an encoder with length -1; a null FSignature writes
		/// zero bytes, and Flush runs before the encoder is freed.
		/// </summary>
		protected internal override void Encode(System.IO.Stream Stream) {
			TElMimeEncodingStream EncStream;
			if (FEncoding == TSBASSignatureTransferEncoding.dteBinary)
				EncStream = new TElBinaryStream(Stream, -1, 0);
			else
				EncStream = new TElBase64Stream(Stream, -1, 0);
			
			try {
				EncStream.Write(FSignature, 0, FSignature != null ? FSignature.Length : 0);
				EncStream.Flush();
			} finally {
				Object EncObj = EncStream;
				FreeAndNil(ref EncObj);
			}
		}


		/// <summary>
		/// Ignores its arguments and reports the current FVerifier.
		/// </summary>
		protected internal void InternalCertIDsHandler(Object Sender, ArrayList CertIDs) {
			DoVerifyIDs(FVerifier);
		}


		/// <summary>
		/// Lets the signer, verifier or CopyStream cancel the work whenever DoProgressCancel asks
		/// for it.
		/// </summary>
		protected internal void InternalProgressHandler(Object Sender, Int64 Total, Int64 Current, ref bool Cancel) {
			Cancel = DoProgressCancel(Total, Current);
		}


		/// <summary>
		/// Always throws: codes 0x2002 and 0x2007 become a missing-signing-certificates error, and
		/// every other code becomes a generic internal error.
		/// </summary>
		protected internal void RaisePKCS7Error(Int32 Code) {
			switch (Code) {
				case 0x2002:
				case 0x2007:
					throw new EElASSMIMESignatureError("No certificates for signing specified", Codes.SB_AS_ERROR_NO_SIGNING_CERTIFICATES, 0);
				default:
					throw new EElASSMIMESignatureError("Internal error", Codes.SB_AS_ERROR_INTERNAL, 0);
			}
		}


		protected internal virtual void SetCertStorage(TElMemoryCertStorage Value) {
			if (FCertStorage != Value)
				FCertStorage = Value;
		}


		/// <summary>
		/// FCancelled is reset first, so a cancellation from an earlier run does not stop this one.
		/// </summary>
		protected internal override void Sign(System.IO.Stream Data, Int64 Size) {
			FCancelled = false;

			var Signer = new TElSMIMEMessageSigner((Component)null);
			try {
				Signer.OnProgress += InternalProgressHandler;
				Signer.HashAlgorithm = Algorithms[(Int32)FDigestAlgorithm];
				Signer.SigningTime = FTime;
				// Sets bit 0x10 and keeps every other SigningOptions bit.
				Signer.SigningOptions |= 0x10;
				Signer.CertStorage = FCertStorage;
				Signer.IncludeCertificates = FIncludeChain;
				Signer.UseUndefSize = false;

				TElMemoryStream SignatureStream = new TElMemoryStream();
				try {
					int res;
					{
						// One wrapper is passed to DoSigning before signing and to DoSign
						// afterwards, then freed.
						TElASSMIMEMessageSigner TmpSigner = new TElASSMIMEMessageSigner(Signer);
						try {
							DoSigning(TmpSigner);
							res = Signer.Sign(Data, SignatureStream, true, Size);
							// On cancellation the method returns before the result is checked,
							// leaving FSignature and FDigest as they were.
							if (FCancelled)
								return;

							DoSign(TmpSigner);
						} finally {
							Object TmpSignerObj = TmpSigner;
							FreeAndNil(ref TmpSignerObj);
						}
					}
					// Any non-zero result throws through RaisePKCS7Error before FSignature or
					// FDigest is changed.
					if (res != 0)
						RaisePKCS7Error(res);

					SetLength(ref FSignature, (int)SignatureStream.Size);

					SetLength(ref FDigest, Signer.DataHash == null ? 0 : Signer.DataHash.Length);

					Buffer.BlockCopy(SignatureStream.Memory, 0, FSignature, 0, (int)SignatureStream.Size);
					Buffer.BlockCopy(Signer.DataHash, 0, FDigest, 0, FDigest.Length);
				} finally {
					Object StreamObj = SignatureStream;
					FreeAndNil(ref StreamObj);
				}
			} finally {
				Object SignerObj = Signer;
				FreeAndNil(ref SignerObj);
			}
		}


		/// <summary>
		/// Returns the verifier's result code; zero is treated as success, and any other code is
		/// also reported through DoError.
		/// </summary>
		protected internal override int Verify(System.IO.Stream Stream) {
			var Verifier = new TElSMIMEMessageVerifier((Component)null);
			try {
				int res = 0;
				// The signed content is taken as FSignedDataSize bytes starting at
				// FSignedDataStart.
				Stream.Position = FSignedDataStart;
				TElMemoryStream SignatureStream = new TElMemoryStream();
				try {
					SignatureStream.Memory = FSignature;
					Verifier.CertStorage = FCertStorage;
					Verifier.VerificationOptions = FVerificationOptions;
					Verifier.OnCertIDs += InternalCertIDsHandler;
					Verifier.OnProgress += InternalProgressHandler;
					// The wrapper starts with result 0 and receives the real code just before
					// DoVerify.
					FVerifier = new TElASSMIMEMessageVerifier(res, Verifier);
					try {
						DoVerifying(FVerifier);
						res = Verifier.VerifyDetached(Stream, SignatureStream, FSignedDataSize, SignatureStream.Size);
						// On cancellation the raw result is returned without updating the digest
						// algorithm or time and without calling DoVerify.
						if (FCancelled)
							return res;

						// Uses the same codes as Algorithms. An unknown code is printed in decimal
						// and hex, e.g. 0x7103 gives "28931 (0x7103)", and FDigestAlgorithm is
						// left unchanged.
						switch (Verifier.HashAlgorithm) {
							case 0x7101:
								FDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
								break;
							case 0x7102:
								FDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaMD5;
								break;
							default:
								DoError(Codes.SB_AS_ERROR_INVALID_SIGNATURE_DIGEST_ALGORITHM, String.Format("Invalid signature digest algorithm: {0} (0x{0:x4})",
									Verifier.HashAlgorithm), false, TSBASDispositionModifier.dmError);
								break;
						}
						// Overwrites FTime with the signing time reported by the verifier.
						FTime = Verifier.SigningTime;

						if (res != 0) {
							// The verifier's own error text is preferred; a generic message is
							// used only when ErrorInfo is empty.
							if ((Verifier.ErrorInfo != null ? Verifier.ErrorInfo.Length : 0) > 0)
								DoError(res, Verifier.ErrorInfo, false, TSBASDispositionModifier.dmError);
							else
								DoError(res, "Failed to verify signatures", false, TSBASDispositionModifier.dmError);
						}
						FVerifier.Result = res;
						DoVerify(FVerifier);
					} finally {
						Object VerifierObj = FVerifier;
						FreeAndNil(ref VerifierObj);
						// FreeAndNil nulls the local, and reassigning it clears FVerifier, so
						// InternalCertIDsHandler never sees a freed wrapper.
						FVerifier = VerifierObj as TElASMessageVerifier;
					}
				} finally {
					Object StreamObj = SignatureStream;
					FreeAndNil(ref StreamObj);
				}

				return res;

			} finally {
				Object MessageVerifierObj = Verifier;
				FreeAndNil(ref MessageVerifierObj);
			}
		}


		/// <summary>
		/// Throws when there are no signing certificates; otherwise fills in an unset signing time.
		/// </summary>
		protected internal override void ValidateSettings(System.IO.Stream Data) {
			if (FCertStorage == null)
				throw new EElASSMIMESignatureError("No certificates for signing specified", Codes.SB_AS_ERROR_NO_SIGNING_CERTIFICATES, 0);
			
			if (FCertStorage.Count == 0)
				throw new EElASSMIMESignatureError("No certificates for signing specified", Codes.SB_AS_ERROR_NO_SIGNING_CERTIFICATES, 0);
			
			// ToOADate returns 0 for the default new DateTime(0), which makes this test detect the
			// unset value.
			if (FTime.ToOADate() == 0)
				FTime = DateTime.Now;
		}


		/// <summary>
		/// The leading CRLF places the delimiter on its own line; with boundary "abc" this writes
		/// "\r\n--abc" or, for the end, "\r\n--abc--".
		/// </summary>
		protected internal override void WriteBoundary(System.IO.Stream Stream, bool Ending) {
			if (Ending)
				SBASUtils.__Global.WriteLine(Stream, "\r\n--" + FBoundary + "--");
			else
				SBASUtils.__Global.WriteLine(Stream, "\r\n--" + FBoundary);
		}


		public TElASSMIMESignature(TSBControlBase AOwner) : 
		base(AOwner) {
			// Defaults: SHA1, no chain, unset time, verification options 5 and an empty signature.
			FDigestAlgorithm = TSBASSignatureDigestAlgorithm.sdaSHA1;
			FIncludeChain = false;
			FTime = new DateTime(0);
			FVerificationOptions = 5;
			SetLength(ref FSignature, 0);
		}


		/// <summary>
		/// Copies digest algorithm, chain flag and time only from a source of this type;
		/// certificate storage, verification options and signature bytes are not copied here.
		/// </summary>
		public override void Assign(TElASSignature Source) {
			if (Source is TElASSMIMESignature) {
				FDigestAlgorithm = (Source as TElASSMIMESignature).FDigestAlgorithm;
				FIncludeChain = (Source as TElASSMIMESignature).FIncludeChain;
				FTime = (Source as TElASSMIMESignature).FTime;
			}
			
			base.Assign(Source);
		}


		/// <summary>
		/// Leaves settings alone but resets the time to unset and empties the signature, so the
		/// next ValidateSettings picks a new time.
		/// </summary>
		public override void Clear() {
			base.Clear();
			FTime = new DateTime(0);
			SetLength(ref FSignature, 0);
		}


		public override TElASSignature.MetaClass GetMetaClass() {
			return TElASSMIMESignature.MetaClass.Instance;
		}

		#region Properties

		[Description("Reference to ElMemoryCertStorage object, which contains certificates, used for signing."
		)]
		protected internal virtual TElMemoryCertStorage CertStorage {
			get { return FCertStorage; }
			set { SetCertStorage(value); }
		}

		[DefaultValue(TSBASSignatureDigestAlgorithm.sdaSHA1)]
		[Description("Specifies the hash algorithm which will be used to calculate message digest.")]
		protected internal virtual TSBASSignatureDigestAlgorithm DigestAlgorithm {
			get { return FDigestAlgorithm; }
			set { FDigestAlgorithm = value; }
		}

		[DefaultValue(false)]
		[Description("Defines whether certificates are included into signature.")]
		protected internal virtual bool IncludeChain {
			get { return FIncludeChain; }
			set { FIncludeChain = value; }
		}

		[Description("Contains time of signature creating.")]
		protected internal virtual DateTime Time {
			get { return FTime; }
			set { FTime = value; }
		}

		[DefaultValue(5)]
		[Description("Use this property to configure verification process options.")]
		protected internal virtual short VerificationOptions {
			get { return FVerificationOptions; }
			set { FVerificationOptions = value; }
		}
		#endregion

		#region External

		/// <summary>
		/// Hash algorithm codes indexed by FDigestAlgorithm in Sign.
		/// </summary>
		private static readonly Int32[] Algorithms = new [] { 0x7101, 0x7102 };

		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public new class MetaClass : TElASSignature.MetaClass {
			protected internal MetaClass() : base() { }

			public static MetaClass Instance {
				get { return instance; }
			}

			internal static readonly MetaClass instance = new MetaClass();

			public override Type ActualType {
				get { return typeof(TElASSMIMESignature); }
			}

			public override Object @new(TSBControlBase AOwner) {
				return new TElASSMIMESignature(AOwner);
			}
		}

		#endregion

		#pragma warning restore 1591
	}
}

namespace SBAS2 {
	#pragma warning disable 1591

	using SBASCommon;

	/// <summary>
	/// Inherits all signing, encoding and verification logic; only the metaclass and the property
	/// accessors are redeclared, with Enabled and Encoding added.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class TElAS2Signature : TElASSMIMESignature
	{
		#region class MetaClass : TElASSMIMESignature.MetaClass

		[System.Runtime.InteropServices.StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		new public class MetaClass : TElASSMIMESignature.MetaClass {
			protected internal MetaClass() : base() {}

			public static MetaClass Instance {
				get { return instance; }
			}

			internal static readonly MetaClass instance = new MetaClass();

			public override Type ActualType {
				get { return typeof(TElAS2Signature); }
			}

			public override Object @new(SBUtils.TSBControlBase AOwner) {
				return new TElAS2Signature(AOwner);
			}
		}

		#endregion

		/// <summary>
		/// Returns the AS2 metaclass, so code that creates objects through the metaclass gets a
		/// TElAS2Signature.
		/// </summary>
		public override SBASCommon.TElASSignature.MetaClass GetMetaClass() {
			return TElAS2Signature.MetaClass.Instance;
		}

		public TElAS2Signature(SBUtils.TSBControlBase AOwner) :
			base(AOwner)
		{  }

		#region Properties Redeclaration

		protected internal override SBCustomCertStorage.TElMemoryCertStorage CertStorage {
			get { return FCertStorage; }
			// Assigns the field directly instead of going through SetCertStorage, so an override
			// of SetCertStorage is not called for this type.
			set { FCertStorage = value; }
		}


		protected internal override TSBASSignatureDigestAlgorithm DigestAlgorithm {
			get { return FDigestAlgorithm; }
			set { FDigestAlgorithm = value; }
		}


		protected internal override bool Enabled {
			get { return FEnabled; }
			set { FEnabled = value; }
		}


		protected internal override TSBASSignatureTransferEncoding Encoding {
			get { return FEncoding; }
			set { FEncoding = value; }
		}


		protected internal override bool IncludeChain {
			get { return FIncludeChain; }
			set { FIncludeChain = value; }
		}


		protected internal override System.DateTime Time {
			get { return FTime; }
			set { FTime = value; }
		}


		protected internal override short VerificationOptions {
			get { return FVerificationOptions; }
			set { FVerificationOptions = value; }
		}

		#endregion
	}
	#pragma warning restore 1591
}

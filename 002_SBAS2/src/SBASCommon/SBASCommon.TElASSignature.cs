/*
 * TElASSignature is the abstract base for signature handlers in AS messages. It holds the shared
 * boundary, digest, transfer encoding and owner, plus the event fields that subclasses raise
 * through the Do* methods. Subclasses supply header assembly and parsing, signing, verification
 * and encoding. Each Do* method does nothing when no handler is attached, and DoProgressCancel
 * also records the cancel decision in FCancelled for subclasses to check. The constructor calls
 * Clear, which empties the boundary and digest.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.IO;
using SBUtils;
using SBMIME;

namespace SBASCommon {

using TSBProgressEvent = SBUtils.TSBProgressEvent;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
public abstract class TElASSignature : SBUtils.TSBDisposableBase
{
	
	/// <summary>
	/// Emptied by Clear. Assign does not copy it.
	/// </summary>
	protected internal string FBoundary;
	
	/// <summary>
	/// Overwritten on every DoProgressCancel call, so a later callback that does not cancel clears
	/// it again.
	/// </summary>
	protected internal bool FCancelled;
	
	/// <summary>
	/// Emptied by Clear. Assign clones it, so the copy and the source do not share the array.
	/// </summary>
	protected internal byte[] FDigest;
	
	protected internal bool FEnabled;
	
	protected internal TSBASSignatureTransferEncoding FEncoding;
	
	protected internal SBUtils.TSBControlBase FOwner;
	
	protected internal long FSignedDataStart;
	
	protected internal long FSignedDataSize;
	
	protected internal TSBASErrorNotifyEvent FOnError;
	
	protected internal SBUtils.TSBProgressEvent FOnProgress;
	
	protected internal TSBASMessageSignEvent FOnSign;
	
	protected internal TSBASMessageSignEvent FOnSigning;
	
	protected internal TSBASMessageVerifyEvent FOnVerify;
	
	protected internal TSBASMessageVerifyEvent FOnVerifyIDs;
	
	protected internal TSBASMessageVerifyEvent FOnVerifying;
	
	protected internal abstract void AssembleHeader(SBMIME.TElMessageHeader Header, TSBASHeaderScopes Scopes);
	
	protected internal abstract void Decode(System.IO.Stream Stream, long Start, long Size);
	
	protected internal abstract void DisassembleHeader(SBMIME.TElMessageHeader Header, ref TSBASHeaderScopes Scopes);
	
	protected internal abstract void Encode(System.IO.Stream Stream);
	
	protected internal abstract void Sign(System.IO.Stream Data, long Size);
	
	protected internal abstract void ValidateSettings(System.IO.Stream Data);
	protected internal abstract int Verify(System.IO.Stream Stream);

	protected internal abstract void WriteBoundary(System.IO.Stream Stream, bool Ending);
	
	/// <summary>
	/// Only notifies: with no handler attached, even a critical error is silently dropped here.
	/// </summary>
	protected internal virtual void DoError(int Code, string Description, bool Critical, TSBASDispositionModifier Modifier)
	{
		if (FOnError != null)
			FOnError(this, Code, Description, Critical, Modifier);
	}
	
	/// <summary>
	/// With no handler attached this returns false and also resets FCancelled to false.
	/// </summary>
	protected internal virtual bool DoProgressCancel(long Total, long Current)
	{
		bool cancel = false;
		if (FOnProgress != null)
			FOnProgress(this, Total, Current, ref cancel);
		FCancelled = cancel;
		return cancel;
	}
	
	protected internal virtual void DoSign(TElASMessageSigner Signer)
	{
		if (FOnSign != null)
			FOnSign(this, Signer);
	}
	
	protected internal virtual void DoSigning(TElASMessageSigner Signer)
	{
		if (FOnSigning != null)
			FOnSigning(this, Signer);
	}
	
	protected internal virtual void DoVerify(TElASMessageVerifier Verifier)
	{
		if (FOnVerify != null)
			FOnVerify(this, Verifier);
	}
	
	protected internal virtual void DoVerifyIDs(TElASMessageVerifier Verifier)
	{
		if (FOnVerifyIDs != null)
			FOnVerifyIDs(this, Verifier);
	}
	
	protected internal virtual void DoVerifying(TElASMessageVerifier Verifier)
	{
		if (FOnVerifying != null)
			FOnVerifying(this, Verifier);
	}
	
	/// <summary>
	/// Clear is virtual, so a subclass override runs here before the subclass constructor body has
	/// run.
	/// </summary>
	public TElASSignature(SBUtils.TSBControlBase AOwner)
	{
		FBoundary = "";
		FEnabled = false;
		FEncoding = TSBASSignatureTransferEncoding.dteBinary;
		FOwner = AOwner;
		Clear();
	}
	
	/// <summary>
	/// Copies digest, enabled flag and encoding only. Boundary, owner and event handlers stay as
	/// they were.
	/// </summary>
	public virtual void Assign(TElASSignature Source)
	{
		FDigest = SBUtils.__Global.CloneArray(Source.FDigest);
		FEnabled = Source.FEnabled;
		FEncoding = Source.FEncoding;
	}
	
	public virtual void Clear()
	{
		SBUtils.__Global.SetLength(ref FBoundary, 0);
		SBUtils.__Global.SetLength(ref FDigest, 0);
	}
	
	public virtual TElASSignature.MetaClass GetMetaClass()
	{
		return TElASSignature.MetaClass.instance;
	}
	
	/// <summary>
	/// Returns the stored array itself, not a copy.
	/// </summary>
	protected internal virtual byte[] Digest
	{
		get
		{
			return FDigest;
		}
		
	}
	
	[DefaultValue(false)]
	[Description("Specifies is a message or a receipt should be signed.")]
	protected internal virtual bool Enabled
	{
		get
		{
			return FEnabled;
		}
		
		set
		{
			FEnabled = value;
		}
		
	}
	
	[Description("Specifies how a signature should be encoded.")]
	[DefaultValue(TSBASSignatureTransferEncoding.dteBinary)]
	protected internal virtual TSBASSignatureTransferEncoding Encoding
	{
		get
		{
			return FEncoding;
		}
		
		set
		{
			FEncoding = value;
		}
		
	}
	
	[Browsable(false)]
	public SBUtils.TSBControlBase Owner
	{
		get
		{
			return FOwner;
		}
		
	}
	
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class MetaClass
	{
		protected internal MetaClass() : base()
		{
		}
		
		public static MetaClass Instance { get { return instance; } }
		
		// Singleton instance
		internal static readonly MetaClass instance = new MetaClass();
		
		public virtual System.Type ActualType { get { return typeof(TElASSignature); } }
		
		/// <summary>
		/// Always throws because the class is abstract. Concrete metaclasses must override this to
		/// create instances.
		/// </summary>
		public virtual object @new(SBUtils.TSBControlBase AOwner)
		{
			throw new Exception("Abstract Class");
		}
	}
	
}


} // SBASCommon

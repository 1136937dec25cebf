/*
 * Provides shared AS2 building blocks: a 64-bit set of header scopes, version and option enums, a
 * numbered error-code table, an error list that tracks the worst severity it has seen, and stream
 * and string helpers. Errors met while processing a message go into TElASMessageErrorList through
 * Add, which raises the list-wide Modifier and Status as entries arrive. EElAS* exceptions carry a
 * message and code to the EElASError base. The helpers write CRLF-terminated header lines, copy
 * stream ranges in 8192-byte blocks with progress reporting, bracket message IDs and split strings
 * on several separators at once.
 */
using System;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;

using SBConstants;
using SBUtils;
using SBSMIMESignatures;

namespace SBASCommon
{
	[Serializable]
	public partial struct TSBASHeaderScopes
	{
		/// <summary>
		/// Each scope constant is a bit position within the single ulong of the set, so values must
		/// stay in 0..63; these use 0..9.
		/// </summary>
		public const int hsMessage = 0;
		public const int hsEncryption = 1;
		public const int hsEncrypted = 2;
		public const int hsSignature = 3;
		public const int hsSigned = 4;
		public const int hsData = 5;
		public const int hsReceipt = 6;
		public const int hsText = 7;
		public const int hsDisposition = 8;
		public const int hsSignatureData = 9;

		/// <summary>
		/// Holds the whole set as one word; bit n set means scope n is present, and a
		/// default-constructed struct is the empty set.
		/// </summary>
		ulong data;
		const int DataLength = 1;
		/// <summary>
		/// Bits per word. Set and Clear mask the element with nulBits - 1 to pick the bit, and
		/// divide by it to find the word index, which must be 0.
		/// </summary>
		const uint nulBits = 64;

		/// <summary>
		/// Takes exactly one ulong, the form ToArray produces; a null array or any other length
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		public TSBASHeaderScopes(ulong[] aData)		
		{
			if (aData == null || aData.Length != DataLength)
				throw new ArgumentOutOfRangeException();
			data = aData[0];
		}

		/// <summary>
		/// Returns a new one-element array, so changing it does not change the set.
		/// </summary>
		public ulong[] ToArray()
		{
			var result = new ulong[1];
			result[0] = data;
			
			return result;
		}

		
		/// <summary>
		/// Casting to uint makes a negative element a huge number, so its index is nonzero and it
		/// throws like 64 or more; element 3 sets 1ul &lt;&lt; 3 = 8.
		/// </summary>
		public void Set(int aElement)
		{
			var bit = 1ul << (int)((uint)aElement & (nulBits - 1));
			var index = (uint)aElement / nulBits;
			if (index != 0)
				throw new ArgumentOutOfRangeException();
			
			data |= bit;
		}

		/// <summary>
		/// Both ends are inclusive, so SetRange(2, 4) sets 2, 3 and 4; aLeft greater than aRight
		/// sets nothing, and any element outside 0..63 throws partway through, leaving the earlier
		/// bits set.
		/// </summary>
		public void SetRange(int aLeft, int aRight)
		{
			for (int i = aLeft; i <= aRight; i++)
				Set(i);
		}

		/// <summary>
		/// Mirror of Set: the inverted mask clears only the chosen bit, with the same 0..63 range
		/// check.
		/// </summary>
		public void Clear(int aElement)
		{
			var bit = ~(1ul << (int)((uint)aElement & (nulBits - 1)));
			var index = (uint)aElement / nulBits;
			if (index != 0)
				throw new ArgumentOutOfRangeException();

			data &= bit;
		}

		/// <summary>
		/// Shifting a ulong in C# uses only the low six bits of the count, so this matches the
		/// masked shift in Set; the index check still rejects values outside 0..63.
		/// </summary>
		public static bool op_In(int aElement, TSBASHeaderScopes aSource)
		{
			var bit = 1ul << aElement;
			var index = (uint)aElement / nulBits;
			if (index != 0)
				throw new ArgumentOutOfRangeException();

			return (aSource.data & bit) != 0;
		}

		public static bool op_In(TSBASHeaderScope aElement, TSBASHeaderScopes aSource)
		{
			return op_In((int)aElement, aSource);
		}

		/// <summary>
		/// Folds the high 32 bits onto the low 32 so scopes in either half affect the hash; equal
		/// sets always hash alike.
		/// </summary>
		public override int GetHashCode()
		{
			return (int)(data ^ (data >> 32));
		}

		public override bool Equals(object obj)
		{
			return obj is TSBASHeaderScopes && this == (TSBASHeaderScopes)obj;
		}

		public static bool operator ==(TSBASHeaderScopes aFirst, TSBASHeaderScopes aSecond)
		{
			return aFirst.data == aSecond.data;
		}

		public static bool operator !=(TSBASHeaderScopes aFirst, TSBASHeaderScopes aSecond)
		{
			return !(aFirst == aSecond);
		}

		/// <summary>
		/// Union: a scope is in the result if it is in either operand.
		/// </summary>
		public static TSBASHeaderScopes operator +(TSBASHeaderScopes aFirst, TSBASHeaderScopes aSecond)
		{
			TSBASHeaderScopes result;

			result.data = aFirst.data | aSecond.data;

			return result;
		}

		/// <summary>
		/// Intersection: only scopes present in both operands survive.
		/// </summary>
		public static TSBASHeaderScopes operator *(TSBASHeaderScopes aFirst, TSBASHeaderScopes aSecond)
		{
			TSBASHeaderScopes result;

			result.data = aFirst.data & aSecond.data;

			return result;
		}

		/// <summary>
		/// Difference: keeps the scopes of aFirst that are not in aSecond.
		/// </summary>
		public static TSBASHeaderScopes operator -(TSBASHeaderScopes aFirst, TSBASHeaderScopes aSecond)
		{
			TSBASHeaderScopes result;

			result.data = aFirst.data & ~aSecond.data;

			return result;
		}

		public static bool operator>=(TSBASHeaderScopes aFirst, TSBASHeaderScopes aSecond)
		{
			return (aFirst * aSecond) == aFirst;
		}

		public static bool operator <=(TSBASHeaderScopes aFirst, TSBASHeaderScopes aSecond)
		{
			return (aSecond * aFirst) == aSecond;
		}
	}
}

namespace SBAS2
{
    public enum TSBAS2Version : int
    {
        as2Ver10,
        as2Ver11
    }
}

namespace SBASCommon
{
	/// <summary>
	/// Pairs a verification result code with the S/MIME verifier that produced it, so callers can
	/// inspect the signature details.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class TElASSMIMEMessageVerifier : TElASMessageVerifier
	{
		[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
		public class MetaClass : TElASMessageVerifier.MetaClass
		{
			protected internal MetaClass()
			{
			}
			public static TElASSMIMEMessageVerifier.MetaClass Instance { get { return instance; } }
			/// <summary>
			/// Single shared metaclass, returned by both Instance and GetMetaClass.
			/// </summary>
			internal static readonly TElASSMIMEMessageVerifier.MetaClass instance = new TElASSMIMEMessageVerifier.MetaClass();
			public override Type ActualType { get { return typeof(TElASSMIMEMessageVerifier); } }
			/// <summary>
			/// Public factory path; forwards the result code and S/MIME verifier to the public
			/// constructor.
			/// </summary>
			public virtual object @new(int AResult, TElSMIMEMessageVerifier AVerifier)
			{ return new TElASSMIMEMessageVerifier(AResult, AVerifier); }
			protected internal override object @new(int AResult)
			{ return new TElASSMIMEMessageVerifier(AResult); }
		}
		/// <summary>
		/// Used by the inherited one-argument factory, so no S/MIME verifier is attached and
		/// Verifier returns null.
		/// </summary>
		protected internal TElASSMIMEMessageVerifier(int AResult) : base(AResult)
		{
			FVerifier = null;
		}
		public TElASSMIMEMessageVerifier(int AResult, TElSMIMEMessageVerifier AVerifier) : base(AResult)
		{
			FVerifier = AVerifier;
			return;
		}
		public override TElASMessageVerifier.MetaClass GetMetaClass() { return TElASSMIMEMessageVerifier.MetaClass.instance; }
		public TElSMIMEMessageVerifier Verifier { get { return FVerifier; } }
		protected internal TElSMIMEMessageVerifier FVerifier;
	}

	internal static class TSBASSMIMEVerificationOption
	{
		public static short Value;
	}

	internal static class TSBASSMIMEVerificationOptions
	{
		public static short Value;
	}

	public enum TSBASDataTransferEncoding
	{
		dteAuto,
		dte7Bit,
		dte8Bit,
		dteBinary,
		dteBase64
	}

	public enum TSBASCharsetMode
	{
		cmMessageDefined,
		cmUserDefined
	}

	public enum TSBASDispositionModifier
	{
		dmWarning,
		dmError,
		dmFailure
	}

	public enum TSBASDispositionStatus
	{
		dsProcessed,
		dsFailed
	}

	public enum TSBASDispositionActionMode
	{
		damManual,
		damAutomatic
	}
	
	public enum TSBASDispositionSendingMode
	{
		dsmSentManually,
		dsmSentAutomatically
	}

	public enum TSBASEncryptionTransferEncoding
	{
		dteBinary,
		dteBase64
	}

	/// <summary>
	/// Error callback: Code and Description describe the problem, while Critical and Modifier carry
	/// its severity as the caller reports it.
	/// </summary>
	public delegate void TSBASErrorNotifyEvent(object Sender, int Code, string Description, bool Critical, TSBASDispositionModifier Modifier);
}

namespace SBASConstants
{
	/// <summary>
	/// AS error codes are SB_AS_ERROR_BASE plus an offset from 0 to 62, each offset used once, so
	/// they span 9984 to 10046.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class __Global
	{
		public const int SB_AS_ERROR_BASE							= 9984 ;
		public const int SB_AS_ERROR_INTERNAL						= SB_AS_ERROR_BASE + 0 ;
		public const int SB_AS_ERROR_CANNOT_OPEN_INPUT				= SB_AS_ERROR_BASE + 1 ;
		public const int SB_AS_ERROR_CANNOT_OPEN_OUTPUT				= SB_AS_ERROR_BASE + 2 ;
		public const int SB_AS_ERROR_INVALID_ENCRYPTION_ALGORITHM	= SB_AS_ERROR_BASE + 3 ;
		public const int SB_AS_ERROR_INVALID_BITS_NUMBER			= SB_AS_ERROR_BASE + 4 ;
		public const int SB_AS_ERROR_NO_RECEIPT_TARGET				= SB_AS_ERROR_BASE + 5 ;
		public const int SB_AS_ERROR_NO_ENCRYPTING_CERTIFICATES		= SB_AS_ERROR_BASE + 6 ;
		public const int SB_AS_ERROR_NO_SIGNING_CERTIFICATES		= SB_AS_ERROR_BASE + 7 ;
		public const int SB_AS_ERROR_INVALID_ORIGINATOR				= SB_AS_ERROR_BASE + 8 ;
		public const int SB_AS_ERROR_INVALID_RECIPIENT				= SB_AS_ERROR_BASE + 9 ;
		public const int SB_AS_ERROR_HEADER_ASSEMBLING_FAILED		= SB_AS_ERROR_BASE + 10 ;
		public const int SB_AS_ERROR_NO_OUTPUT_STREAM				= SB_AS_ERROR_BASE + 11 ;
		public const int SB_AS_ERROR_FILE_NOT_EXISTS				= SB_AS_ERROR_BASE + 12 ;
		public const int SB_AS_ERROR_INVALID_MESSAGE_HEADER			= SB_AS_ERROR_BASE + 13 ;
		public const int SB_AS_ERROR_INVALID_MESSAGE_HEADER_CHARSET	= SB_AS_ERROR_BASE + 14 ;
		public const int SB_AS_ERROR_INVALID_MESSAGE_DATE			= SB_AS_ERROR_BASE + 15 ;
		public const int SB_AS_ERROR_INVALID_VERSION				= SB_AS_ERROR_BASE + 16 ;
		public const int SB_AS_ERROR_NO_VERSION						= SB_AS_ERROR_BASE + 17 ;
		public const int SB_AS_ERROR_NO_MESSAGE_ID					= SB_AS_ERROR_BASE + 18 ;
		public const int SB_AS_ERROR_NO_SMIME_TYPE					= SB_AS_ERROR_BASE + 19 ;
		public const int SB_AS_ERROR_INVALID_SMIME_TYPE				= SB_AS_ERROR_BASE + 20 ;
		public const int SB_AS_ERROR_NO_ENCRYPTION_TRANSFER_ENCODING= SB_AS_ERROR_BASE + 21 ;
		public const int SB_AS_ERROR_INVALID_ENCRYPTION_TRANSFER_ENCODING = SB_AS_ERROR_BASE + 22 ;
		public const int SB_AS_ERROR_NO_ENCRYPTION_DISPOSITION		= SB_AS_ERROR_BASE + 23 ;
		public const int SB_AS_ERROR_INVALID_ENCRYPTION_DISPOSITION	= SB_AS_ERROR_BASE + 24 ;
		public const int SB_AS_ERROR_NO_CONTENT_TYPE				= SB_AS_ERROR_BASE + 25 ;
		/// <summary>
		/// Uses offset 53, outside the order of its neighbours; the next free offset after this
		/// table is 63.
		/// </summary>
		public const int SB_AS_ERROR_INVALID_CONTENT_TYPE           = SB_AS_ERROR_BASE + 53;
		public const int SB_AS_ERROR_NO_CONTENT_DISPOSITION			= SB_AS_ERROR_BASE + 26 ;
		public const int SB_AS_ERROR_INVALID_CONTENT_DISPOSITION	= SB_AS_ERROR_BASE + 27 ;
		public const int SB_AS_ERROR_NO_FILE_NAME					= SB_AS_ERROR_BASE + 28 ;
		public const int SB_AS_ERROR_NO_FILE_CREATION_DATE			= SB_AS_ERROR_BASE + 29 ;
		public const int SB_AS_ERROR_INVALID_FILE_CREATION_DATE		= SB_AS_ERROR_BASE + 30 ;
		public const int SB_AS_ERROR_NO_FILE_MODIFICATION_DATE		= SB_AS_ERROR_BASE + 31 ;
		public const int SB_AS_ERROR_INVALID_FILE_MODIFICATION_DATE	= SB_AS_ERROR_BASE + 32 ;
		public const int SB_AS_ERROR_NO_CONTENT_TRANSFER_ENCODING	= SB_AS_ERROR_BASE + 33 ;
		public const int SB_AS_ERROR_INVALID_CONTENT_TRANSFER_ENCODING = SB_AS_ERROR_BASE + 34 ;
		public const int SB_AS_MIME_INVALID_RECEIPT_REQUEST_OPTIONS	= SB_AS_ERROR_BASE + 35 ;
		public const int SB_AS_ERROR_NO_RECEIPT_SIGNATURE_PROTOCOL	= SB_AS_ERROR_BASE + 36 ;
		public const int SB_AS_ERROR_INVALID_RECEIPT_SIGNATURE_PROTOCOL = SB_AS_ERROR_BASE + 37 ;
		public const int SB_AS_ERROR_NO_RECEIPT_SIGNATURE_PROTOCOL_REQUIREMENT = SB_AS_ERROR_BASE + 38 ;
		public const int SB_AS_ERROR_INVALID_RECEIPT_SIGNATURE_PROTOCOL_REQUIREMENT = SB_AS_ERROR_BASE + 39 ;
		public const int SB_AS_ERROR_NO_RECEIPT_DIGEST_ALGORITHM	= SB_AS_ERROR_BASE + 40 ;
		public const int SB_AS_ERROR_NO_RECEIPT_DIGEST_ALGORITHM_REQUIREMENT = SB_AS_ERROR_BASE + 41 ;
		public const int SB_AS_ERROR_INVALID_RECEIPT_DIGEST_ALGORITHM = SB_AS_ERROR_BASE + 42 ;
		public const int SB_AS_ERROR_INVALID_RECEIPT_DIGEST_ALGORITHM_REQUIREMENT = SB_AS_ERROR_BASE + 43 ;
		public const int SB_AS_ERROR_NO_SIGNATURE_PROTOCOL			= SB_AS_ERROR_BASE + 44 ;
		public const int SB_AS_ERROR_INVALID_SIGNATURE_PROTOCOL		= SB_AS_ERROR_BASE + 45 ;
		public const int SB_AS_ERROR_NO_SIGNATURE_MICALG			= SB_AS_ERROR_BASE + 46 ;
		public const int SB_AS_ERROR_INVALID_SIGNATURE_MICALG		= SB_AS_ERROR_BASE + 47 ;
		public const int SB_AS_ERROR_NO_SIGNATURE_BOUNDARY			= SB_AS_ERROR_BASE + 48 ;
		public const int SB_AS_ERROR_INVALID_MESSAGE_CHARSET		= SB_AS_ERROR_BASE + 49 ;
		public const int SB_AS_ERROR_INVALID_MESSAGE_FORMAT			= SB_AS_ERROR_BASE + 50 ;
		public const int SB_AS_ERROR_DECRYPTION_FAILED				= SB_AS_ERROR_BASE + 51 ;
		public const int SB_AS_ERROR_ERRORS_ASSEMBLING_FAILED		= SB_AS_ERROR_BASE + 52 ;
		public const int SB_AS_ERROR_NO_REPORT_TYPE					= SB_AS_ERROR_BASE + 54 ;
		public const int SB_AS_ERROR_INVALID_REPORT_TYPE			= SB_AS_ERROR_BASE + 55 ;
		public const int SB_AS_ERROR_NO_REPORT_BOUNDARY				= SB_AS_ERROR_BASE + 56 ;
		public const int SB_AS_ERROR_INVALID_RECEIPT_DISPOSITION_FORMAT = SB_AS_ERROR_BASE + 57 ;
		public const int SB_AS_ERROR_INVALID_DISPOSITION_ACTION_MODE = SB_AS_ERROR_BASE + 58 ;
		public const int SB_AS_ERROR_INVALID_DISPOSITION_SENDING_MODE = SB_AS_ERROR_BASE + 59 ;
		public const int SB_AS_ERROR_INVALID_DISPOSITION_STATUS		= SB_AS_ERROR_BASE + 60 ;
		public const int SB_AS_ERROR_INVALID_DISPOSITION_MODIFIER	= SB_AS_ERROR_BASE + 61 ;
		public const int SB_AS_ERROR_INVALID_SIGNATURE_DIGEST_ALGORITHM = SB_AS_ERROR_BASE + 62 ;
	}
}

namespace SBASCommon
{
	/// <summary>
	/// One processing error: numeric code, short summary, longer description and severity modifier.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class TElASMessageError : TSBDisposableBase
	{
		protected internal int FCode;
		protected internal string FDescription;
		protected internal TSBASDispositionModifier FModifier;
		protected internal string FSummary;

		public TElASMessageError() : base()
		{
			FCode = 0;
			FDescription = "";
			FModifier = TSBASDispositionModifier.dmWarning;
			FSummary = "";
			return;
		}

		public TElASMessageError(int ACode, string ASummary, string ADescription, TSBASDispositionModifier AModifier) : base()
		{
			FCode = ACode;
			FDescription = ADescription;
			FModifier = AModifier;
			FSummary = ASummary;
			return;
		}

		/// <summary>
		/// Copies all four fields, including Modifier and Summary, which have no public setters.
		/// </summary>
		public void Assign(TElASMessageError Source)
		{
			FCode = Source.FCode;
			FDescription = Source.FDescription;
			FModifier = Source.FModifier;
			FSummary = Source.FSummary;
			return;
		}

		public int Code { get { return FCode; } set { FCode = value; } }
		
		public string Description { get { return FDescription; } set { FDescription = value; }}
		
		/// <summary>
		/// Read-only from outside; set only through the constructor or Assign.
		/// </summary>
		public TSBASDispositionModifier Modifier { get { return FModifier; }}
		public string Summary { get { return FSummary; }}
	}

	/// <summary>
	/// Ordered list of message errors that also keeps an overall severity and processing status.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class TElASMessageErrorList : TSBDisposableBase
	{
    /// <summary>
    /// Holds TElASMessageError objects only; GetItem and SetItem cast each entry back to that type.
    /// </summary>
    protected internal ArrayList FList;
    /// <summary>
    /// Highest severity seen so far; starts at dmWarning and is reset by Clear.
    /// </summary>
    protected internal TSBASDispositionModifier FModifier;
    /// <summary>
    /// dsFailed once a failure-level error is added with Adjust; reset to dsProcessed by Clear.
    /// </summary>
    protected internal TSBASDispositionStatus FStatus;

    protected internal int GetCount() { return FList.Count; }
    protected internal TElASMessageError GetItem(int Index) { return FList[Index] as TElASMessageError; }
    /// <summary>
    /// Copies Value into the error already at Index instead of storing Value itself, so later
    /// changes to Value do not reach the list.
    /// </summary>
    protected internal void SetItem(int Index, TElASMessageError Value) { (FList[Index] as TElASMessageError).Assign(Value); }

    /// <summary>
    /// Runs once thanks to the FDisposed guard; base.Dispose sits in finally so it still runs if
    /// releasing the list throws.
    /// </summary>
    protected internal override void Dispose(bool Disposing)
    {
        if (!FDisposed)
        {
            try
            {
                if (Disposing)
                {
                    Clear();
                    	// FreeAndNil takes an object by ref, so the list passes through an object
                    	// variable and the result is assigned back.
                    	object o = FList;
						SBUtils.__Global.FreeAndNil(ref o);
						FList = o as ArrayList;
                }
            }
            finally
            {
                base.Dispose(Disposing);
            }
        }
    }


		public TElASMessageErrorList() : base()
		{

			FList = new ArrayList();
			FModifier = TSBASDispositionModifier.dmWarning;
			FStatus = TSBASDispositionStatus.dsProcessed;
			return;
		}

    /// <summary>
    /// Appends a new error and returns its index; with Adjust false the overall Modifier and Status
    /// are left as they were.
    /// </summary>
    public int Add(int ACode, string ASummary, string ADescription,
        TSBASDispositionModifier AModifier, bool Adjust = true)
    {
        int result;
        result = FList.Add(new TElASMessageError(ACode, ASummary, ADescription, AModifier));
        if (Adjust)
        
            switch (AModifier)
            {
                // An error raises the overall severity from warning to error but never lowers a
                // failure; adding a failure and then an error leaves dmFailure and dsFailed.
                case TSBASDispositionModifier.dmError:
                    if (FModifier == TSBASDispositionModifier.dmWarning) FModifier = TSBASDispositionModifier.dmError;
                    break;
                case TSBASDispositionModifier.dmFailure:
                    FModifier = TSBASDispositionModifier.dmFailure;
                    FStatus = TSBASDispositionStatus.dsFailed;
                    break;
                default:
                    break;
            }
        return result;
    }

    /// <summary>
    /// Rebuilds this list from Source's entries, then copies Source's overall Modifier and Status
    /// over whatever the re-added entries produced.
    /// </summary>
    public void Assign(TElASMessageErrorList Source)
    {
			int i;
			TElASMessageError e;
			Clear();

			for (i = 0; i <= Source.FList.Count - 1; i++)
			{
					e = Source.FList[i] as TElASMessageError;
					Add(e.FCode, e.FSummary, e.FDescription, e.FModifier);
			}

			FModifier = Source.FModifier;
			FStatus = Source.FStatus;
			return;
		}

    /// <summary>
    /// Empties the list and restores both aggregates to their starting values.
    /// </summary>
    public void Clear()
    {
        FList.Clear();
	    FModifier = TSBASDispositionModifier.dmWarning;
	    FStatus = TSBASDispositionStatus.dsProcessed;
	    return;
	}

		/// <summary>
		/// Removes one entry without recomputing Modifier or Status.
		/// </summary>
		public void Delete(int Index)
		{
		FList.RemoveAt(Index);
		return;
		}

		/// <summary>
		/// Returns null rather than throwing when the list is empty.
		/// </summary>
		public TElASMessageError First()
		{
					if (FList.Count == 0)
						return null;
					
					return FList[0] as TElASMessageError;
		}

		public int IndexOf(TElASMessageError Error)
		{
		return FList.IndexOf(Error);
		}

		/// <summary>
		/// Linear search by code; returns the index of the first match, or -1 when none matches.
		/// </summary>
		public int IndexOf(int Code)
		{
		int i;
			
			for (i = 0; i <= FList.Count - 1; i++)
			{
				if ((FList[i] as TElASMessageError).Code ==  Code)
				{
					return i;
				}			
			}
			
			return -1;
		}

		public TElASMessageError Last()
		{
					if (FList.Count == 0)
						return null;
					
					return FList[FList.Count - 1] as TElASMessageError;
		}

    /// <summary>
    /// Sorts in place; the order comes from CompareErrors through TMessageErrorComparer.
    /// </summary>
    public void Sort()
    {
        FList.Sort(new TMessageErrorComparer());
    }

		public int Count { get { return GetCount(); }}
		
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public TElASMessageError this [int Index] { get { return GetItem(Index); } set { SetItem(Index, value); } }
		
		public TSBASDispositionModifier Modifier {  get {return FModifier;} set {FModifier = value;} }
		
		public TSBASDispositionStatus Status {get {return FStatus;} set {FStatus = value;}	}
	}

	/// <summary>
	/// Adapts CompareErrors to the IComparer interface that ArrayList.Sort expects.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	internal class TMessageErrorComparer : IComparer
	{
		internal int Compare(object Item1, object Item2)
		{
			return __Global.CompareErrors(Item1, Item2);
		}

		#region IComparer Members

		int IComparer.Compare(object Item1, object Item2)
		{
			return Compare(Item1, Item2);
		}

		#endregion
	}

	/// <summary>
	/// Each constructor forwards its arguments unchanged to EElASError; Fake is optional and
	/// defaults to 0.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class EElASSMIMEEncryptionError : SBASUtils.EElASError
	{
		public EElASSMIMEEncryptionError(string Message) : base(Message)
		{
		}

		public EElASSMIMEEncryptionError(string Message, Int32 Code, [Optional, DefaultParameterValue(0)] int Fake) : base(Message, Code, Fake)
		{
		}

		public EElASSMIMEEncryptionError(string Message, Int32 Code, bool InsertCodeToErrorMessage, [Optional, DefaultParameterValue(0)] int Fake) :
			base(Message, Code, InsertCodeToErrorMessage, Fake)
		{
		}
	}

	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class EElASSMIMESignatureError : SBASUtils.EElASError
	{
		public EElASSMIMESignatureError(string Message) : base(Message)
		{
		}

		public EElASSMIMESignatureError(string Message, Int32 Code, [Optional, DefaultParameterValue(0)]  int Fake) : base(Message, Code, Fake)
		{
		}

		public EElASSMIMESignatureError(string Message, Int32 Code, bool InsertCodeToErrorMessage, [Optional, DefaultParameterValue(0)] int Fake) :
			base(Message, Code, InsertCodeToErrorMessage, Fake)
		{
		}
	}

	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class EElASReceiptRequestError : SBASUtils.EElASError
	{
		public EElASReceiptRequestError(string Message) : base (Message)
		{
		}

		public EElASReceiptRequestError(string Message, Int32 Code, [Optional, DefaultParameterValue(0)] int Fake) : base(Message, Code, Fake)
		{
		}

		public EElASReceiptRequestError(string Message, Int32 Code, bool InsertCodeToErrorMessage, [Optional, DefaultParameterValue(0)] int Fake) : base(Message, Code, InsertCodeToErrorMessage, Fake)
		{
		}
	}
}

namespace SBASUtils
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class __Global
	{
        /// <summary>
        /// Copies bytes from Source to Dest and returns how many were written. A negative Count
        /// copies until a read returns zero, and a negative Offset reads from Source's current
        /// position.
        /// </summary>
        public static Int64 CopyStream(Stream Source, Stream Dest, Int64 Offset, Int64 Count, bool PreservePosition, TSBProgressEvent ProgressEvent)
		{
		byte[] buf = {};
		Int64 sz;
		Int64 Position = 0,
			tc;
		bool Cancel;
		Int64 result = 0;
		
			// A zero Count copies nothing and leaves both streams untouched.
			if (Count == 0)
				return result;

			// The position is saved, and later restored, only when an explicit Offset moves the
			// stream.
			if (PreservePosition && Offset >= 0)
				Position = Source.Position;
			try
			{

				SBUtils.__Global.SetLength(ref buf, 8192);
				if (Offset >= 0)
					Source.Position = Offset;
				
				// tc is the total passed to the progress event: the fixed Count when it is known,
				// otherwise a running count equal to the bytes copied so far.
				if (Count < 0)
					tc = 0;
				else
					tc = Count;
				
				while (true)
				{
					// With Count 20000 the reads request 8192, 8192 and then 3616 bytes, after
					// which Count is 0.
					if (Count > 0)
						sz = SBUtils.__Global.Min(Count, 8192L);
					else
						sz = 8192;
					
					sz = Source.Read(buf, 0, (int) sz);
					// A zero-byte read means end of stream, so a short source also stops the copy
					// early.
					if (sz == 0)
					{
						break;
					}

					Dest.Write(buf, 0, (int) sz);
					// A known Count shrinks toward zero as blocks are written, while an unknown
					// one grows tc instead.
					if (Count > 0)
						Count -= sz;
					else
						tc += sz;

					result += sz;
					Cancel = false;

					// The handler can set Cancel to stop after the current block; the bytes
					// already written stay in Dest and are counted in the result.
					if (ProgressEvent != null)
						ProgressEvent(null, tc, result, ref Cancel);
				
					if (Cancel)
					{
						break;
					}

					// A known Count stops the copy once that many bytes are written.
					if (Count == 0)
						break;
				}

			}
			finally
			{
				// Runs even when a read, write or the handler throws, so an explicit Offset never
				// leaves Source moved.
				if (PreservePosition && Offset >= 0)
					Source.Position = Position;
			}
			return result;
		}

		/// <summary>
		/// Adds angle brackets only where missing, so "abc" and "&lt;abc&gt;" both give
		/// "&lt;abc&gt;"; an empty string is returned unchanged.
		/// </summary>
		public static string QuoteMessageID(string MessageID)
		{
		string result = MessageID;
			if (result == "")
				return result;

			if (result[0] != '<')
				result = "<" + result;

			if (result[(result == null) ? 0 :result.Length - 1] != '>')
				result = result + ">";

			return result;
		}
 
		/// <summary>
		/// Case-insensitive comparison; String.Compare with ignoreCase uses the current culture.
		/// </summary>
		internal static bool SameText(string S1, string S2)
		{
			return String.Compare(S1, S2, true) == 0;
		}

		/// <summary>
		/// Writes one header line in the form "Name: Value" followed by CRLF.
		/// </summary>
		public static void WriteField(Stream Stream, string Name, string Value)
		{
			byte[] data = SBUtils.__Global.BytesOfString(Name + ": " + Value + "\r\n");
			Stream.Write(data, 0, (data == null) ? 0 : data.Length);
		}

        /// <summary>
        /// Writes the raw bytes as given, then a CRLF.
        /// </summary>
        public static void WriteLineA(Stream Stream, byte[] Line)
		{
			byte[] crlf = SBUtils.__Global.BytesOfString("\r\n");
			Stream.Write(Line, 0, (Line == null) ? 0 : Line.Length);
			Stream.Write(crlf, 0, (crlf == null) ? 0 : crlf.Length);
		}

		/// <summary>
		/// Appends CRLF to the text before converting it to bytes and writing it.
		/// </summary>
		public static void WriteLine(Stream Stream, string Line)
		{
			byte[] data = SBUtils.__Global.BytesOfString(Line + "\r\n");
			Stream.Write(data, 0, (data == null) ? 0 : data.Length);
		}

		/// <summary>
		/// Splits S at whichever separator occurs first and drops empty pieces. With Sep {",",
		/// ";"}, "a,,b;c" gives "a", "b", "c". A null or empty S returns an empty array, and a null
		/// Sep returns S as a single element.
		/// </summary>
		public static string[] SplitStringAndRemoveEmptyEntries(string S, string[] Sep)
		{
		string t,
			S0;
		int SLen;
		int[] pos = {};
		int i, j, cpos, cpi;
		string[] result = new string[0];
			SLen = ((Sep == null) ? 0 : Sep.Length);
			SBUtils.__Global.SetLength(ref pos, SLen);

			t = S;
			while (true)
			{
				if (((t == null) ? 0 : t.Length) <= 0)
				{
					break;
				}

				cpos = ((t == null) ? 0 : t.Length);
				cpi = -1;

				// Looks for every separator in the remaining text and keeps the earliest one;
				// empty separators are skipped.
				for (i = 0; i <= SLen - 1; i++)
				{
					if (Sep[i] != "")
					{
						pos[i] = t.IndexOf(Sep[i]);
						// The strict less-than means that when two separators start at the same
						// place, the one listed first in Sep wins.
						if (pos[i] != -1 && pos[i] < cpos)
						{
							cpos = pos[i];
							cpi = i;
						}
					}
					else
						pos[i] = -1;
				}

				if (cpi >= 0)
				{
					S0 = t.Substring(0, cpos);
					t = t.Substring(cpos + (Sep[cpi] == null ? 0 : Sep[cpi].Length));
					// Text between adjacent separators is empty and is dropped; the result array
					// grows by one element for each piece kept.
					if (S0 != "")
					{
						j = ((result == null) ? 0 : result.Length);
						SBUtils.__Global.SetLength(ref result, j + 1);
						result[j] = S0;
					}
				}
				else
				{
					if (t != "")
					{
						j = ((result == null) ? 0 : result.Length);
						SBUtils.__Global.SetLength(ref result, j + 1);
						result[j] = t;
					}
					break;
				}
			}
			return result;
		}
	}
}

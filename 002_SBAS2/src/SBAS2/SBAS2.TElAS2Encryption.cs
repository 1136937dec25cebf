/*
 * TElAS2Encryption is the AS2 form of the S/MIME encryption component. Its Algorithm and BitsInKey
 * overrides read and write the base class's fields directly, so they skip the range checks in
 * SetAlgorithm and SetBitsInKey. That leaves ValidateSettings in the base class as the place where
 * those values are checked. Its MetaClass lets code that only has a metaclass reference learn the
 * concrete type and create instances for an owner.
 */
using System;
using System.Runtime.InteropServices;
using SBMessages;
using SBCustomCertStorage;
using SBASCommon;

namespace SBAS2 {

using TSBASEncryptionTransferEncoding = SBASCommon.TSBASEncryptionTransferEncoding;

[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
public class TElAS2Encryption : SBASCommon.TElASSMIMEEncryption
{
	
	public override SBASCommon.TElASEncryption.MetaClass GetMetaClass()
	{
		return TElAS2Encryption.MetaClass.instance;
	}
	
	public TElAS2Encryption(SBUtils.TSBControlBase AOwner) : base(AOwner)
	{
	}
	
	protected internal override int Algorithm
	{
		get
		{
			return FAlgorithm;
		}
		
		set
		{
			FAlgorithm = value;
		}
		
	}
	
	/// <summary>
	/// The setter stores any value, including ones outside 32..256 or not a multiple of 8.
	/// ValidateSettings in the base class rejects those later.
	/// </summary>
	protected internal override int BitsInKey
	{
		get
		{
			return FBitsInKey;
		}
		
		set
		{
			FBitsInKey = value;
		}
		
	}
	
	protected internal override SBCustomCertStorage.TElMemoryCertStorage CertStorage
	{
		get
		{
			return FCertStorage;
		}
		
		set
		{
			FCertStorage = value;
		}
		
	}
	
	protected internal override bool Enabled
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
	
	protected internal override SBASCommon.TSBASEncryptionTransferEncoding Encoding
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
	
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	new public class MetaClass : SBASCommon.TElASSMIMEEncryption.MetaClass
	{
		protected internal MetaClass() : base()
		{
		}
		
		public static new MetaClass Instance { get { return instance; } }
		
		// Singleton instance
		internal static readonly MetaClass instance = new MetaClass();
		
		public override System.Type ActualType { get { return typeof(TElAS2Encryption); } }
		
		/// <summary>
		/// Factory used through the metaclass singleton, so callers can create this subclass
		/// without naming it.
		/// </summary>
		public override object @new(SBUtils.TSBControlBase AOwner)
		{
			return new TElAS2Encryption(AOwner);
		}
	}
	
}


} // SBAS2

// Stand-in for SecureBlackbox unit SBPGPEntities: OpenPGP signature subpackets, written by
// BouncyCastle.
using Org.BouncyCastle.Bcpg.OpenPgp;
using Org.BouncyCastle.Bcpg.Sig;

namespace SBPGPEntities
{
    public abstract class TElPGPSignatureSubpacket
    {
        internal bool Hashed;
        internal bool Critical;

        internal abstract void WriteTo(PgpSignatureSubpacketGenerator generator);
    }

    public class TElPGPKeyExpirationTimeSignatureSubpacket : TElPGPSignatureSubpacket
    {
        public int Expires { get; set; }

        internal override void WriteTo(PgpSignatureSubpacketGenerator generator)
        {
            generator.SetKeyExpirationTime(Critical, Expires);
        }
    }

    public class TElPGPFeaturesSignatureSubpacket : TElPGPSignatureSubpacket
    {
        public bool ModificationDetection { get; set; }

        internal override void WriteTo(PgpSignatureSubpacketGenerator generator)
        {
            generator.SetFeature(Critical, ModificationDetection ? Features.FEATURE_MODIFICATION_DETECTION : (byte)0);
        }
    }

    public class TElPGPKeyFlagsSignatureSubpacket : TElPGPSignatureSubpacket
    {
        public bool CertifyOtherKeys { get; set; }

        public bool SignData { get; set; }

        public bool EncryptData { get; set; }

        public bool EncryptStorage { get; set; }

        internal override void WriteTo(PgpSignatureSubpacketGenerator generator)
        {
            generator.SetKeyFlags(Critical, (CertifyOtherKeys ? PgpKeyFlags.CanCertify : 0) | (SignData ? PgpKeyFlags.CanSign : 0)
                | (EncryptData ? PgpKeyFlags.CanEncryptCommunications : 0) | (EncryptStorage ? PgpKeyFlags.CanEncryptStorage : 0));
        }
    }
}

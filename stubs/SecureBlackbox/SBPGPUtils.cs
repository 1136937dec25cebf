// Stand-in for SecureBlackbox unit SBPGPUtils: the kinds of OpenPGP signature subpackets.
namespace SBPGPUtils
{
    public enum TSBPGPSignatureExtension
    {
        seKeyFlags,
        seFeatures,
        seKeyExpirationTime
    }
}

// Stand-in for SecureBlackbox unit SBCryptoProvBuiltInEx: the extended built-in crypto provider
// (BouncyCastle here), which can be made the default.
namespace SBCryptoProvBuiltInEx
{
    public class TElBuiltInExtendedCryptoProvider
    {
        internal static bool IsDefault { get; private set; }

        public static void SetAsDefault()
        {
            IsDefault = true;
        }
    }
}

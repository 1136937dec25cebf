// Stand-in for SecureBlackbox unit SBTypes: the 128-bit digest value.
namespace SBTypes
{
    public struct TMessageDigest128
    {
        public uint A;
        public uint B;
        public uint C;
        public uint D;
    }
}

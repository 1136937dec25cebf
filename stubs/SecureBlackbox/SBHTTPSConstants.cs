// Stand-in for SecureBlackbox unit SBHTTPSConstants: the HTTP protocol versions.
namespace SBHTTPSConstants
{
    public enum TSBHTTPVersion
    {
        hvHTTP10,
        hvHTTP11
    }
}

// Stand-in for the SecureBlackbox units that 002_SBAS2 names only in using lines and uses nothing
// from: each holds one internal class, so that its namespace is in this assembly.
namespace SBBlackboxCRT
{
    internal static class Unit
    {
    }
}

namespace SBChTrnt
{
    internal static class Unit
    {
    }
}

namespace SBCryptoProv
{
    internal static class Unit
    {
    }
}

namespace SBCustomCryptoProv
{
    internal static class Unit
    {
    }
}

namespace SBDN
{
    internal static class Unit
    {
    }
}

namespace SBHashFunction
{
    internal static class Unit
    {
    }
}

namespace SBHTTPSCommon
{
    internal static class Unit
    {
    }
}

namespace SBListenerCommon
{
    internal static class Unit
    {
    }
}

namespace SBProgressSource
{
    internal static class Unit
    {
    }
}

namespace SBSimpleSSL
{
    internal static class Unit
    {
    }
}

namespace SBSimpleSSLServer
{
    internal static class Unit
    {
    }
}

namespace SBSimpleSSLUtils
{
    internal static class Unit
    {
    }
}

namespace SBSMIMECommon
{
    internal static class Unit
    {
    }
}

namespace SBTransport
{
    internal static class Unit
    {
    }
}

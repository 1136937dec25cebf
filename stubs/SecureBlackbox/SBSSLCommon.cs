// Stand-in for SecureBlackbox unit SBSSLCommon: the events of a secure connection and their kinds.
using SBX509;

namespace SBSSLCommon
{
    public enum TSBCertificateStatusType
    {
    }

    public enum TSBCloseReason
    {
    }

    public delegate void TSBChooseCertificateEvent(object Sender, TElX509Certificate[] Certificates, ref int CertificateIndex);

    public delegate void TSBCertificateNeededExEvent(object Sender, ref TElX509Certificate Certificate);

    public delegate void TSBCertificateStatusEvent(object Sender, TSBCertificateStatusType StatusType, byte[] Data);

    public delegate void TSBCertificateValidateEvent(object Sender, TElX509Certificate Certificate, ref bool Validate);

    public delegate void TSBCloseConnectionEvent(object Sender, TSBCloseReason CloseReason);

    public delegate void TSBDataEvent(object Sender, byte[] Buffer);

    public delegate void TSBErrorEvent(object Sender, int ErrorCode, bool Fatal, bool Remote);

    public delegate void TSBExtensionsReceivedEvent(object Sender);

    public delegate void TSBRenegotiationRequestEvent(object Sender, ref bool Allow);
}

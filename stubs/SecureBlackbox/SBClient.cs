// Stand-in for SecureBlackbox unit SBClient: the event that asks for a pre-shared key.
namespace SBClient
{
    public delegate void TSBClientKeyNeededEvent(object Sender, string Hint, ref string Identity, ref byte[] Key);
}

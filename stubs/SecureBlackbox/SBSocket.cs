// Stand-in for SecureBlackbox unit SBSocket: the local address and port that a client's socket is
// bound to.
namespace SBSocket
{
    public class TElSocketBinding
    {
        public string LocalIntfAddress { get; set; }

        public int LocalPort { get; set; }

        public void Assign(TElSocketBinding Source)
        {
            LocalIntfAddress = Source.LocalIntfAddress;
            LocalPort = Source.LocalPort;
        }
    }
}

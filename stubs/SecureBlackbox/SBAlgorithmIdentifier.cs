// Stand-in for SecureBlackbox unit SBAlgorithmIdentifier: an algorithm named by number or object
// identifier.
using System;

namespace SBAlgorithmIdentifier
{
    public class TElAlgorithmIdentifier
    {
        private TElAlgorithmIdentifier(int algorithm, string oid)
        {
            Algorithm = algorithm;
            AlgorithmOID = SBConstants.__Global.OidToBytes(oid);
        }

        public int Algorithm { get; private set; }

        public byte[] AlgorithmOID { get; private set; }

        internal string Oid
        {
            get { return SBConstants.__Global.OidToString(AlgorithmOID); }
        }

        public static TElAlgorithmIdentifier CreateByAlgorithm(int algorithm)
        {
            foreach (Tuple<int, string, string> entry in SBConstants.__Global.Algorithms)
            {
                if (entry.Item1 == algorithm)
                {
                    return new TElAlgorithmIdentifier(algorithm, entry.Item2);
                }
            }
            throw new ArgumentException("Unknown algorithm " + algorithm);
        }

        internal static TElAlgorithmIdentifier CreateByOid(string oid)
        {
            foreach (Tuple<int, string, string> entry in SBConstants.__Global.Algorithms)
            {
                if (entry.Item2 == oid)
                {
                    return new TElAlgorithmIdentifier(entry.Item1, oid);
                }
            }
            return new TElAlgorithmIdentifier(-1, oid);
        }
    }
}

// Stand-in for SecureBlackbox unit SBAlgorithmIdentifier: an algorithm named by number or object
// identifier.
using System;

namespace SBAlgorithmIdentifier
{
    public class TElAlgorithmIdentifier
    {
        private TElAlgorithmIdentifier(string oid)
        {
            AlgorithmOID = SBConstants.__Global.OidToBytes(oid);
        }

        public byte[] AlgorithmOID { get; private set; }

        internal string Oid
        {
            get { return SBConstants.__Global.OidToString(AlgorithmOID); }
        }

        /// <summary>
        /// Knows only the SBConstants.Algorithms entries. SecureBlackbox covers far more.
        /// </summary>
        public static TElAlgorithmIdentifier CreateByAlgorithm(int algorithm)
        {
            foreach (Tuple<int, string, string> entry in SBConstants.__Global.Algorithms)
            {
                if (entry.Item1 == algorithm)
                {
                    return new TElAlgorithmIdentifier(entry.Item2);
                }
            }
            throw new ArgumentException("Unknown algorithm " + algorithm);
        }

        internal static TElAlgorithmIdentifier CreateByOid(string oid)
        {
            return new TElAlgorithmIdentifier(oid);
        }
    }
}

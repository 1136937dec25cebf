/*
 * Keeps the HTTPS client handed to its constructor in FClient; property grids show it as an
 * expandable object.
 */
using System.ComponentModel;
using SBHTTPSClient;
using SBUtils;

namespace SBAS2
{
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class TElAS2SSLOptions : TSBDisposableBase
    {
        internal TElHTTPSClient FClient;

        public TElAS2SSLOptions(TElHTTPSClient AClient) : base() { FClient = AClient; }

        public void Assign(TElAS2SSLOptions Source)
        {
        }
    }
}

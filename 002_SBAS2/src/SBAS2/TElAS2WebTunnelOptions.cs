/*
 * Same shape as the SSL options: holds the constructor's HTTPS client in FClient and expands in
 * property grids.
 */
using System.ComponentModel;
using SBHTTPSClient;
using SBUtils;

namespace SBAS2
{
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class TElAS2WebTunnelOptions : TSBDisposableBase
    {
        internal TElHTTPSClient FClient;

        public TElAS2WebTunnelOptions(TElHTTPSClient AClient) : base() { FClient = AClient; }

        public void Assign(TElAS2WebTunnelOptions Source)
        {
        }
    }
}

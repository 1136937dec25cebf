/*
 * Groups the socket-level settings of a TElHTTPSClient (speed limits, timeout, local binding and
 * IPv6 preference) as a property object whose members read and write the client directly and keep
 * no state of their own.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using SBUtils;
using SBCryptoProv;
using SBCustomCryptoProv;
using SBHTTPSClient;
using SBHTTPSConstants;
using SBHTTPSCommon;
using SBSimpleSSLServer;
using SBSocket;
using SBX509;

namespace SBAS2
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class TElAS2SocketOptions : TSBDisposableBase
    {
        internal TElHTTPSClient FClient;

        internal int GetIncomingSpeedLimit() { return FClient.IncomingSpeedLimit; }

        internal int GetOutgoingSpeedLimit() { return FClient.OutgoingSpeedLimit; }

        internal int GetTimeout() { return FClient.SocketTimeout; }

        internal void SetIncomingSpeedLimit(int Value) { FClient.IncomingSpeedLimit = Value; }

        internal void SetOutgoingSpeedLimit(int Value) { FClient.OutgoingSpeedLimit = Value; }

        internal void SetTimeout(int Value) { FClient.SocketTimeout = Value; }

        /// <summary>
        /// Returns the client's own binding object, so edits made through the returned reference
        /// change the client.
        /// </summary>
        internal TElSocketBinding GetBinding() { return FClient.SocketBinding; }

        /// <summary>
        /// Copies Value into the existing binding with Assign instead of replacing the client's
        /// reference, so the caller's object stays independent afterwards.
        /// </summary>
        internal void SetBinding(TElSocketBinding Value) { FClient.SocketBinding.Assign(Value); }

        /// <summary>
        /// UsingIPv6 reads a client member separate from the UseIPv6 preference and has no setter.
        /// </summary>
        internal Boolean GetUsingIPv6() { return FClient.UsingIPv6; }

        internal bool GetUseIPv6() { return FClient.UseIPv6; }

        internal void SetUseIPv6(bool Value) { FClient.UseIPv6 = Value; }

        public TElAS2SocketOptions(TElHTTPSClient AClient) : base() { FClient = AClient; }

        /// <summary>
        /// Copies both speed limits, the timeout and the binding contents from Source's client; the
        /// binding goes through Assign, so this client keeps its own binding object.
        /// </summary>
        public void Assign(TElAS2SocketOptions Source)
        {
            FClient.IncomingSpeedLimit = Source.FClient.IncomingSpeedLimit;
            FClient.OutgoingSpeedLimit = Source.FClient.OutgoingSpeedLimit;
            FClient.SocketTimeout = Source.FClient.SocketTimeout;
            FClient.SocketBinding.Assign(Source.FClient.SocketBinding);
        }

        [Browsable(false)]
        public Boolean UsingIPv6 { get { return GetUsingIPv6(); } }

        public TElSocketBinding Binding { get { return GetBinding(); } set { SetBinding(value); } }

        public int IncomingSpeedLimit { get { return GetIncomingSpeedLimit(); } set { SetIncomingSpeedLimit(value); } }

        public int OutgoingSpeedLimit { get { return GetOutgoingSpeedLimit(); } set { SetOutgoingSpeedLimit(value); } }

        public int Timeout { get { return GetTimeout(); } set { SetTimeout(value); } }

        public bool UseIPv6 { get { return GetUseIPv6(); } set { SetUseIPv6(value); } }
    } /* class TElAS2SocketOptions */

} /* namespace SBAS2 */

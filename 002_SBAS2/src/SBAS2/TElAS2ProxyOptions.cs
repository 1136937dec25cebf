/*
 * Presents the HTTP proxy settings of a TElHTTPSClient as a grouped property object. Each property
 * reads or writes the matching client member directly, and Enabled maps to the client's
 * UseHTTPProxy flag. Nothing is stored locally, so every change applies to the client at once.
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
    public class TElAS2ProxyOptions : TSBDisposableBase
    {
        /// <summary>
        /// The wrapped client shared with the owner; all proxy values live on it rather than here.
        /// </summary>
        internal TElHTTPSClient FClient;

        internal bool GetEnabled() { return FClient.UseHTTPProxy; }

        internal String GetHost() { return FClient.HTTPProxyHost; }

        internal String GetPassword() { return FClient.HTTPProxyPassword; }

        internal int GetPort() { return FClient.HTTPProxyPort; }

        internal String GetUserName() { return FClient.HTTPProxyUsername; }

        internal void SetEnabled(bool Value) { FClient.UseHTTPProxy = Value; }

        internal void SetHost(String Value) { FClient.HTTPProxyHost = Value; }

        internal void SetPassword(String Value) { FClient.HTTPProxyPassword = Value; }

        internal void SetPort(int Value) { FClient.HTTPProxyPort = Value; }

        internal void SetUserName(String Value) { FClient.HTTPProxyUsername = Value; }

        public TElAS2ProxyOptions(TElHTTPSClient AClient) : base() { FClient = AClient; }

        /// <summary>
        /// Copies host, password, port and user name first and the UseHTTPProxy flag last, all from
        /// Source's client into this one; with the same client on both sides it changes nothing.
        /// </summary>
        public void Assign(TElAS2ProxyOptions Source)
        {
            FClient.HTTPProxyHost = Source.FClient.HTTPProxyHost;
            FClient.HTTPProxyPassword = Source.FClient.HTTPProxyPassword;
            FClient.HTTPProxyPort = Source.FClient.HTTPProxyPort;
            FClient.HTTPProxyUsername = Source.FClient.HTTPProxyUsername;
            FClient.UseHTTPProxy = Source.FClient.UseHTTPProxy;
        }

        public bool Enabled { get { return GetEnabled(); } set { SetEnabled(value); } }

        /// <summary>
        /// No check is made here on Host or Port; the values reach the client exactly as given.
        /// </summary>
        public String Host { get { return GetHost(); } set { SetHost(value); } }
        
        public String Password { get { return GetPassword(); } set { SetPassword(value); } }

        public int Port { get { return GetPort(); } set { SetPort(value); } }

        public String UserName { get { return GetUserName(); } set { SetUserName(value); } }
    } /* class TElAS2ProxyOptions */

} /* namespace SBAS2 */

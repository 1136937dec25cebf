/*
 * Exposes the HTTP-level settings of a TElHTTPSClient as one grouped property object. Every getter
 * reads straight from the wrapped client and every setter writes straight into it, so the object
 * holds no values of its own. The user agent, user name and password live on the client's
 * RequestParameters. The protocol flags (version, keep-alive, redirections, compression, digest
 * and NTLM auth) sit on the client itself. Because the client is shared by reference, two option
 * objects built over the same client always see the same values, and a change through either
 * reaches the client at once.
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
    public class TElAS2HTTPOptions : TSBDisposableBase
    {
        /// <summary>
        /// The client passed to the constructor and the only storage behind every property, so a
        /// null client makes the first property access throw NullReferenceException.
        /// </summary>
        internal TElHTTPSClient FClient;

        internal bool GetKeepAlive() { return FClient.PreferKeepAlive; }

        internal int GetMaxRedirections() { return FClient.MaxRedirections; }

        internal String GetPassword() { return FClient.RequestParameters.Password; }

        internal bool GetUseDigestAuth() { return FClient.UseDigestAuth; }

        internal String GetUserAgent() { return FClient.RequestParameters.UserAgent; }

        internal String GetUserName() { return FClient.RequestParameters.Username; }

        internal TSBHTTPVersion GetVersion() { return FClient.HTTPVersion; }


        internal void SetKeepAlive(bool Value) { FClient.PreferKeepAlive = Value; }

        internal void SetMaxRedirections(int Value) { FClient.MaxRedirections = Value; }

        internal void SetPassword(String Value) { FClient.RequestParameters.Password = Value; }

        internal void SetUseDigestAuth(bool Value) { FClient.UseDigestAuth = Value; }

        internal void SetUserAgent(String Value) { FClient.RequestParameters.UserAgent = Value; }

        internal void SetUserName(String Value) { FClient.RequestParameters.Username = Value; }

        internal void SetVersion(TSBHTTPVersion Value) { FClient.HTTPVersion = Value; }


        internal bool GetUseCompression() { return FClient.UseCompression; }

        internal void SetUseCompression(bool Value) { FClient.UseCompression = Value; }

        internal bool GetUseNTLMAuth() { return FClient.UseNTLMAuth; }

        internal void SetUseNTLMAuth(bool Value) { FClient.UseNTLMAuth = Value; }

        public TElAS2HTTPOptions(TElHTTPSClient AClient) : base() { FClient = AClient; }

        /// <summary>
        /// Copies each HTTP setting, including user name and password, from Source's client into
        /// this object's client; if both objects wrap the same client the copy changes nothing.
        /// </summary>
        public void Assign(TElAS2HTTPOptions Source)
        {
            FClient.HTTPVersion = Source.FClient.HTTPVersion;
            FClient.PreferKeepAlive = Source.FClient.PreferKeepAlive;
            FClient.MaxRedirections = Source.FClient.MaxRedirections;
            FClient.UseCompression = Source.FClient.UseCompression;
            // Reads through Source's UseDigestAuth property, which resolves to the same client
            // member that the neighbouring lines read directly.
            FClient.UseDigestAuth = Source.UseDigestAuth;
            FClient.RequestParameters.UserAgent = Source.FClient.RequestParameters.UserAgent;
            FClient.RequestParameters.Username = Source.FClient.RequestParameters.Username;
            FClient.RequestParameters.Password = Source.FClient.RequestParameters.Password;
            FClient.UseNTLMAuth = Source.FClient.UseNTLMAuth;
        }

        public bool KeepAlive { get { return GetKeepAlive(); } set { SetKeepAlive(value); } }

        public int MaxRedirections { get { return GetMaxRedirections(); } set { SetMaxRedirections(value); } }

        public String Password { get { return GetPassword(); } set { SetPassword(value); } }

        public bool UseCompression { get { return GetUseCompression(); } set { SetUseCompression(value); } }

        public bool UseDigestAuth { get { return GetUseDigestAuth(); } set { SetUseDigestAuth(value); } }

        public bool UseNTLMAuth { get { return GetUseNTLMAuth(); } set { SetUseNTLMAuth(value); } }

        public String UserAgent { get { return GetUserAgent(); } set { SetUserAgent(value); } }

        public String UserName { get { return GetUserName(); } set { SetUserName(value); } }

        public TSBHTTPVersion Version { get { return GetVersion(); } set { SetVersion(value); } }
    } /* class TElAS2HTTPOptions */

} /* namespace SBAS2 */

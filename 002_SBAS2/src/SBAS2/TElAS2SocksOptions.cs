/*
 * Wraps the SOCKS settings of a TElHTTPSClient in a property object. Each property maps one-to-one
 * onto a client member, with Enabled on UseSocks and Host on SocksServer, and nothing is held
 * locally. Authentication and Version are plain integers passed to the client unchanged, with no
 * range check here.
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
    public class TElAS2SocksOptions : TSBDisposableBase
    {
        /// <summary>
        /// The client supplied to the constructor; all SOCKS state lives on it, so option objects
        /// over the same client share every value.
        /// </summary>
        internal TElHTTPSClient FClient;

        internal bool GetEnabled() { return FClient.UseSocks; }

        internal void SetEnabled(bool Value) { FClient.UseSocks = Value; }

        internal int GetAuthentication() { return FClient.SocksAuthentication; }

        internal String GetHost() { return FClient.SocksServer; }

        internal String GetPassword() { return FClient.SocksPassword; }

        internal int GetPort() { return FClient.SocksPort; }

        internal bool GetResolveAddress() { return FClient.SocksResolveAddress; }

        internal bool GetUseIPv6() { return FClient.SocksUseIPv6; }

        internal String GetUserCode() { return FClient.SocksUserCode; }

        internal int GetVersion() { return FClient.SocksVersion; }

        internal void SetAuthentication(int Value) { FClient.SocksAuthentication = Value; }

        internal void SetHost(String Value) { FClient.SocksServer = Value; }

        internal void SetPassword(String Value) { FClient.SocksPassword = Value; }

        internal void SetPort(int Value) { FClient.SocksPort = Value; }

        internal void SetResolveAddress(bool Value) { FClient.SocksResolveAddress = Value; }

        internal void SetUseIPv6(bool Value) { FClient.SocksUseIPv6 = Value; }

        internal void SetUserCode(String Value) { FClient.SocksUserCode = Value; }

        internal void SetVersion(int Value) { FClient.SocksVersion = Value; }

        /// <summary>
        /// Stores the reference without copying or checking it.
        /// </summary>
        public TElAS2SocksOptions(TElHTTPSClient AClient) : base() { FClient = AClient; }

        /// <summary>
        /// Copies authentication, password, port, address resolution, server, user code and version
        /// from Source's client, then sets UseSocks last, so the flag is applied after the other
        /// values are in place.
        /// </summary>
        public void Assign(TElAS2SocksOptions Source)
        {
            FClient.SocksAuthentication = Source.FClient.SocksAuthentication;
            FClient.SocksPassword = Source.FClient.SocksPassword;
            FClient.SocksPort = Source.FClient.SocksPort;
            FClient.SocksResolveAddress = Source.FClient.SocksResolveAddress;
            FClient.SocksServer = Source.FClient.SocksServer;
            FClient.SocksUserCode = Source.FClient.SocksUserCode;
            FClient.SocksVersion = Source.FClient.SocksVersion;
            FClient.UseSocks = Source.FClient.UseSocks;
        }

        /// <summary>
        /// The integer setters forward the value as it is; for example, assigning 5 to Version
        /// stores 5 in the client's SocksVersion with no interpretation here.
        /// </summary>
        public int Authentication { get { return GetAuthentication(); } set { SetAuthentication(value); } }

        public bool Enabled { get { return GetEnabled(); } set { SetEnabled(value); } }

        public String Host { get { return GetHost(); } set { SetHost(value); } }

        public String Password { get { return GetPassword(); } set { SetPassword(value); } }

        public int Port { get { return GetPort(); } set { SetPort(value); } }

        /// <summary>
        /// ResolveAddress and UseIPv6 map to the client's SocksResolveAddress and SocksUseIPv6,
        /// which are separate members from the client's UseIPv6.
        /// </summary>
        public bool ResolveAddress { get { return GetResolveAddress(); } set { SetResolveAddress(value); } }

        public bool UseIPv6 { get { return GetUseIPv6(); } set { SetUseIPv6(value); } }
        
        public String UserCode { get { return GetUserCode(); } set { SetUserCode(value); } }

        public int Version { get { return GetVersion(); } set { SetVersion(value); } }
    } /* class TElAS2SocksOptions */

} /* namespace SBAS2 */

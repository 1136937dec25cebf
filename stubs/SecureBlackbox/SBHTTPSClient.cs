// Stand-in for SecureBlackbox unit SBHTTPSClient: an HTTP and HTTPS client that posts a stream with
// System.Net.HttpWebRequest, its request parameters, events and HTTP date helpers.
// Post raises OnPreparedHeaders (the request headers that its handlers add, folded lines merged),
// OnProgress while the body is sent (Cancel aborts the request), then OnReceivingHeaders (the
// status line first), OnCookie, OnDocumentBegin, OnData and OnDocumentEnd with the response.
// Honoured settings: PreferKeepAlive, HTTPVersion, MaxRedirections (0 turns redirects off),
// UseCompression, SocketTimeout, the user agent and credentials of RequestParameters (Basic, or
// Digest with UseDigestAuth, and NTLM with UseNTLMAuth), the HTTP proxy settings and
// SocketBinding; UsingIPv6 tells the address family of the last connection made. Kept as plain
// values with no effect: IncomingSpeedLimit, OutgoingSpeedLimit, UseIPv6 and the SOCKS settings
// (UseSocks, SocksServer, SocksPort, SocksVersion, SocksAuthentication, SocksUserCode,
// SocksPassword, SocksResolveAddress, SocksUseIPv6). The TLS events (OnCertificateChoose,
// OnCertificateNeededEx, OnCertificateStatus, OnCertificateValidate, OnCiphersNegotiated,
// OnCloseConnection, OnError, OnExtensionsReceived, OnKeyNeeded, OnRenegotiationRequest) and
// OnRedirection are never raised. DateTimeToHTTPTime and HTTPTimeToDateTime are reached only
// after a licence check that this stand-in never passes, and throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using SBClient;
using SBHTTPSConstants;
using SBSocket;
using SBSSLCommon;
using SBStringList;
using SBUtils;
using SecureBlackbox;

namespace SBHTTPSClient
{
    public delegate void TSBHTTPCookieEvent(object Sender, string CookieText);

    public delegate void TSBHTTPHeadersEvent(object Sender, TElStringList Headers);

    public delegate void TSBHTTPRedirectionEvent(object Sender, string OldURL, string NewURL, ref bool AllowRedirection);

    public static class __Global
    {
        public static string DateTimeToHTTPTime(DateTime Value)
        {
            throw Licence.NotPassed();
        }

        public static DateTime HTTPTimeToDateTime(string Value)
        {
            throw Licence.NotPassed();
        }
    }

    public class TElHTTPRequestParams
    {
        public TElHTTPRequestParams()
        {
            UserAgent = Username = Password = "";
        }

        public string UserAgent { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }
    }

    public class TElHTTPSClient : TSBControlBase
    {
        public TElHTTPSClient()
        {
            RequestParameters = new TElHTTPRequestParams();
            SocketBinding = new TElSocketBinding();
            HTTPVersion = TSBHTTPVersion.hvHTTP11;
            HTTPProxyHost = HTTPProxyUsername = HTTPProxyPassword = "";
            SocksServer = SocksUserCode = SocksPassword = "";
        }

        public TElHTTPRequestParams RequestParameters { get; private set; }

        public int MaxRedirections { get; set; }

        public bool UseCompression { get; set; }

        public bool PreferKeepAlive { get; set; }

        public TSBHTTPVersion HTTPVersion { get; set; }

        public bool UseDigestAuth { get; set; }

        public bool UseNTLMAuth { get; set; }

        public bool UseHTTPProxy { get; set; }

        public string HTTPProxyHost { get; set; }

        public int HTTPProxyPort { get; set; }

        public string HTTPProxyUsername { get; set; }

        public string HTTPProxyPassword { get; set; }

        public int SocketTimeout { get; set; }

        public TElSocketBinding SocketBinding { get; private set; }

        public bool UsingIPv6 { get; private set; }

        public bool UseIPv6 { get; set; }

        public int IncomingSpeedLimit { get; set; }

        public int OutgoingSpeedLimit { get; set; }

        public bool UseSocks { get; set; }

        public string SocksServer { get; set; }

        public int SocksPort { get; set; }

        public int SocksVersion { get; set; }

        public int SocksAuthentication { get; set; }

        public string SocksUserCode { get; set; }

        public string SocksPassword { get; set; }

        public bool SocksResolveAddress { get; set; }

        public bool SocksUseIPv6 { get; set; }

        public event TSBChooseCertificateEvent OnCertificateChoose;

        public event TSBCertificateNeededExEvent OnCertificateNeededEx;

        public event TSBCertificateStatusEvent OnCertificateStatus;

        public event TSBCertificateValidateEvent OnCertificateValidate;

        public event TNotifyEvent OnCiphersNegotiated;

        public event TSBCloseConnectionEvent OnCloseConnection;

        public event TSBHTTPCookieEvent OnCookie;

        public event TSBDataEvent OnData;

        public event TNotifyEvent OnDocumentBegin;

        public event TNotifyEvent OnDocumentEnd;

        public event TSBErrorEvent OnError;

        public event TSBExtensionsReceivedEvent OnExtensionsReceived;

        public event TSBClientKeyNeededEvent OnKeyNeeded;

        public event TSBHTTPHeadersEvent OnPreparedHeaders;

        public event TSBProgressEvent OnProgress;

        public event TSBHTTPHeadersEvent OnReceivingHeaders;

        public event TSBHTTPRedirectionEvent OnRedirection;

        public event TSBRenegotiationRequestEvent OnRenegotiationRequest;

        public int Post(string URL, Stream Content, bool Chunked)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(URL);
            request.Method = "POST";
            request.KeepAlive = PreferKeepAlive;
            request.ProtocolVersion = HTTPVersion == TSBHTTPVersion.hvHTTP10 ? HttpVersion.Version10 : HttpVersion.Version11;
            request.AllowAutoRedirect = MaxRedirections > 0;
            if (MaxRedirections > 0)
            {
                request.MaximumAutomaticRedirections = MaxRedirections;
            }
            if (UseCompression)
            {
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }
            if (SocketTimeout > 0)
            {
                request.Timeout = request.ReadWriteTimeout = SocketTimeout;
            }
            if (!string.IsNullOrEmpty(RequestParameters.UserAgent))
            {
                request.UserAgent = RequestParameters.UserAgent;
            }
            if (!string.IsNullOrEmpty(RequestParameters.Username))
            {
                NetworkCredential credential = new NetworkCredential(RequestParameters.Username, RequestParameters.Password);
                CredentialCache credentials = new CredentialCache();
                credentials.Add(request.RequestUri, UseDigestAuth ? "Digest" : "Basic", credential);
                if (UseNTLMAuth)
                {
                    credentials.Add(request.RequestUri, "NTLM", credential);
                }
                request.Credentials = credentials;
            }
            request.Proxy = null;
            if (UseHTTPProxy)
            {
                WebProxy proxy = new WebProxy(HTTPProxyHost, HTTPProxyPort);
                if (!string.IsNullOrEmpty(HTTPProxyUsername))
                {
                    proxy.Credentials = new NetworkCredential(HTTPProxyUsername, HTTPProxyPassword);
                }
                request.Proxy = proxy;
            }
            request.ServicePoint.BindIPEndPointDelegate = Bind;
            request.ServicePoint.Expect100Continue = false;
            request.SendChunked = Chunked;

            TElStringList headers = new TElStringList();
            if (OnPreparedHeaders != null)
            {
                OnPreparedHeaders(this, headers);
            }
            AddHeaders(request, headers);
            long total = Content.CanSeek ? Content.Length - Content.Position : -1;
            if (!Chunked && total >= 0)
            {
                request.ContentLength = total;
            }
            SendBody(request, Content, total);

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException e) when (e.Response is HttpWebResponse)
            {
                response = (HttpWebResponse)e.Response;
            }
            using (response)
            {
                Receive(response);
                return (int)response.StatusCode;
            }
        }

        private IPEndPoint Bind(ServicePoint Point, IPEndPoint Remote, int RetryCount)
        {
            UsingIPv6 = Remote.AddressFamily == AddressFamily.InterNetworkV6;
            if (RetryCount > 0 || (string.IsNullOrEmpty(SocketBinding.LocalIntfAddress) && SocketBinding.LocalPort == 0))
            {
                return null;
            }
            IPAddress local = UsingIPv6 ? IPAddress.IPv6Any : IPAddress.Any;
            if (!string.IsNullOrEmpty(SocketBinding.LocalIntfAddress))
            {
                local = IPAddress.Parse(SocketBinding.LocalIntfAddress);
            }
            return new IPEndPoint(local, SocketBinding.LocalPort);
        }

        private static void AddHeaders(HttpWebRequest Request, TElStringList Headers)
        {
            List<string> lines = new List<string>();
            for (int i = 0; i < Headers.Count; i++)
            {
                string line = Headers.get_Strings(i);
                if (line.Length > 0 && (line[0] == ' ' || line[0] == '\t') && lines.Count > 0)
                {
                    lines[lines.Count - 1] += " " + line.Trim();
                }
                else if (line.Length > 0)
                {
                    lines.Add(line);
                }
            }
            foreach (string line in lines)
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    SetHeader(Request, line.Substring(0, colon).Trim(), line.Substring(colon + 1).Trim());
                }
            }
        }

        private static void SetHeader(HttpWebRequest Request, string Name, string Value)
        {
            DateTime date;
            switch (Name.ToLowerInvariant())
            {
                case "content-length":
                    break;
                case "content-type":
                    Request.ContentType = Value;
                    break;
                case "user-agent":
                    Request.UserAgent = Value;
                    break;
                case "accept":
                    Request.Accept = Value;
                    break;
                case "referer":
                    Request.Referer = Value;
                    break;
                case "host":
                    Request.Host = Value;
                    break;
                case "connection":
                    Request.KeepAlive = !Value.Equals("close", StringComparison.OrdinalIgnoreCase);
                    break;
                case "date":
                    if (DateTime.TryParse(Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out date))
                    {
                        Request.Date = date;
                    }
                    break;
                default:
                    Request.Headers.Add(Name, Value);
                    break;
            }
        }

        private void SendBody(HttpWebRequest Request, Stream Content, long Total)
        {
            using (Stream body = Request.GetRequestStream())
            {
                byte[] buffer = new byte[8192];
                long sent = 0;
                int count;
                while ((count = Content.Read(buffer, 0, buffer.Length)) > 0)
                {
                    body.Write(buffer, 0, count);
                    sent += count;
                    bool cancel = false;
                    if (OnProgress != null)
                    {
                        OnProgress(this, Total, sent, ref cancel);
                    }
                    if (cancel)
                    {
                        Request.Abort();
                        return;
                    }
                }
            }
        }

        private void Receive(HttpWebResponse Response)
        {
            TElStringList headers = new TElStringList();
            headers.Add(string.Format("HTTP/{0} {1} {2}", Response.ProtocolVersion, (int)Response.StatusCode, Response.StatusDescription));
            for (int i = 0; i < Response.Headers.Count; i++)
            {
                headers.Add(Response.Headers.GetKey(i) + ": " + Response.Headers.Get(i));
                // .NET joins repeated Set-Cookie headers under one key, comma-separated. So this
                // stub raises OnCookie once with all of them, where SecureBlackbox raises it for
                // each Set-Cookie line.
                if (OnCookie != null && Response.Headers.GetKey(i).Equals("Set-Cookie", StringComparison.OrdinalIgnoreCase))
                {
                    OnCookie(this, Response.Headers.Get(i));
                }
            }
            if (OnReceivingHeaders != null)
            {
                OnReceivingHeaders(this, headers);
            }
            if (OnDocumentBegin != null)
            {
                OnDocumentBegin(this);
            }
            using (Stream body = Response.GetResponseStream())
            {
                byte[] buffer = new byte[8192];
                int count;
                while ((count = body.Read(buffer, 0, buffer.Length)) > 0)
                {
                    if (OnData != null)
                    {
                        byte[] data = new byte[count];
                        Buffer.BlockCopy(buffer, 0, data, 0, count);
                        OnData(this, data);
                    }
                }
            }
            if (OnDocumentEnd != null)
            {
                OnDocumentEnd(this);
            }
        }
    }
}

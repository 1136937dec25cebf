/*
 * Sends AS2 messages and receipts as HTTP POSTs through a TElHTTPSClient (FSender) that the client
 * creates, configures and owns. Each event of the sender is forwarded to an identically named
 * event on this client, with the client passed as the sender. Send stores the receipt stream and
 * the message's MIME header text in fields before posting. During the POST, the prepared-headers
 * handler moves that header text into the outgoing request, and the receiving-headers and data
 * handlers copy the response into the receipt stream. A second namespace holds a descending error
 * comparer and a header-encoding lookup table.
 */
using System;
using System.ComponentModel;
using SBASCommon;
using SBMIME;
using SBUtils;
using System.IO;
using SBStringList;
using SBASUtils;
using SBHTTPSClient;
using SBX509;
using SBSimpleSSL;
using SBSSLCommon;
using SBClient;
using System.Runtime.InteropServices;

namespace SBAS2
{
	public partial class TElAS2Client
	{
		/// <summary>
		/// Forwards the sender's certificate choice to OnCertificateChoose. CertificateIndex is
		/// passed by ref, so the subscriber's pick flows back to the HTTPS client. With no
		/// subscriber, the index stays whatever the sender set.
		/// </summary>
		protected internal void SenderCertificateChooseHandler(object Sender, TElX509Certificate[] Certificates, ref int CertificateIndex)
		{
			if (FOnCertificateChoose != null) FOnCertificateChoose(this, Certificates, ref CertificateIndex);
		}
		
		
		/// <summary>
		/// Certificate is passed by ref, so a subscriber can hand the sender the certificate to
		/// use. Without a subscriber, it is left as the sender passed it.
		/// </summary>
		protected internal void SenderCertificateNeededExHandler(object Sender, ref TElX509Certificate Certificate)
		{
			if (FOnCertificateNeededEx != null) FOnCertificateNeededEx(this, ref Certificate);
		}
		
		
		protected internal void SenderCertificateStatusHandler(object Sender, TSBCertificateStatusType StatusType, byte[] Data)
		{
			if (FOnCertificateStatus != null) FOnCertificateStatus(this, StatusType, Data);
		}
		
		
		/// <summary>
		/// Validate is passed by ref. When nobody subscribes, the sender's own value stands.
		/// </summary>
		protected internal void SenderCertificateValidateHandler(object Sender, TElX509Certificate Certificate, ref bool Validate)
		{
			if (FOnCertificateValidate != null) FOnCertificateValidate(this, Certificate, ref Validate);
		}
		
		
		protected internal void SenderCiphersNegotiatedHandler(object Sender)
		{
			if (FOnCiphersNegotiated != null) FOnCiphersNegotiated(this);
		}
		
		
		protected internal void SenderCloseConnectionHandler(object Sender, TSBCloseReason CloseReason)
		{
			if (FOnCloseConnection != null) FOnCloseConnection(this, CloseReason);
		}
		
		
		protected internal void SenderCookieHandler(object Sender, string CookieText)
		{
			if (FOnCookie != null) FOnCookie(this, CookieText);
		}
		
		
		/// <summary>
		/// Each response body chunk is appended to the receipt stream before OnData is raised, but
		/// only while Send has set FReceipt. SendReceipt leaves FReceipt null, so its response is
		/// only reported through events.
		/// </summary>
		protected internal void SenderDataHandler(object Sender, byte[] Buffer)
		{
			if (FReceipt != null)
				FReceipt.Write(Buffer, 0, Buffer.Length);
			if (FOnData != null) FOnData(this, Buffer);
		}
		
		
		protected internal void SenderDocumentBeginHandler(object Sender)
		{
			if (FOnDocumentBegin != null) FOnDocumentBegin(this);
		}
		
		
		protected internal void SenderDocumentEndHandler(object Sender)
		{
			if (FOnDocumentEnd != null) FOnDocumentEnd(this);
		}
		
		
		protected internal void SenderErrorHandler(object Sender, int ErrorCode, bool Fatal, bool Remote)
		{
			if (FOnError != null) FOnError(this, ErrorCode, Fatal, Remote);
		}
		
		
		protected internal void SenderExtensionsReceivedHanler(object Sender)
		{
			if (FOnExtensionsReceived != null) FOnExtensionsReceived(this);
		}
		
		
		/// <summary>
		/// Identity and Key are ref parameters the subscriber fills. They reach the sender
		/// unchanged when OnKeyNeeded has no handler.
		/// </summary>
		protected internal void SenderKeyNeededHandler(object Sender, string Hint, ref string Identity, ref byte[] Key)
		{
			if ((FOnKeyNeeded != null)) FOnKeyNeeded(this, Hint, ref Identity, ref Key);
		}
		
		
		/// <summary>
		/// Runs while FSender prepares the POST. It splits the MIME header text stored by Send or
		/// SendReceipt into lines, appends each non-empty line to the outgoing headers, and then
		/// raises OnPreparedHeaders so subscribers see the merged list.
		/// </summary>
		protected internal void SenderPreparedHeadersHandler(object Sender, TElStringList Headers)
		{
			TElStringList SL = new TElStringList();
			try
			{
				SL.Text = FHeaders;
				// The stored text is emptied once loaded, so it is added to a request only once.
				// Any later header preparation before the next Send or SendReceipt adds no lines.
				FHeaders = "";
				
				for (int I = 0; I <= SL.Count - 1; I++)
				{
					string S = SL.get_Strings(I);
					// Empty lines are skipped. For example, text "A: 1\r\n\r\n" contributes only
					// "A: 1".
					if (S != null && (S.Length > 0))
						Headers.Add(S);
				}
			}
			finally
			{
				// FreeAndNil takes its argument as ref object, so the list goes through a local
				// object variable, and the null result is cast back into SL.
				object o = SL;
				SBUtils.__Global.FreeAndNil(ref o);
				SL = o as TElStringList;
			}
			
			if (FOnPreparedHeaders != null) FOnPreparedHeaders(this, Headers);
		}
		
		
		/// <summary>
		/// Cancel is passed by ref, so a subscriber can stop the transfer. Total and Current come
		/// straight from the sender.
		/// </summary>
		protected internal void SenderProgressHandler(object Sender, long Total, long Current, ref bool Cancel)
		{
			if ((FOnProgress != null)) FOnProgress(this, Total, Current, ref Cancel);
		}
		
		
		/// <summary>
		/// Writes the response header block into the receipt stream ahead of the body chunks that
		/// SenderDataHandler appends, then raises OnReceivingHeaders.
		/// </summary>
		protected internal void SenderReceivingHeadersHandler(object Sender, TElStringList Headers)
		{
			if (FReceipt != null)
			{
				string S = Headers.Text;
				if (S != null && (S.Length > 0))
				{
					// Drops everything up to and including the first CRLF. For example, "L1\r\nX:
					// y\r\n" becomes "X: y\r\n"; text without a CRLF is kept whole.
					int P = S.IndexOf("\r\n");
					if (P >= 0)
						S = S.Remove(0, P + 2);
					
					// If the header text was a single line, nothing is left after the removal and
					// nothing is written.
					if (S != null && (S.Length > 0))
						SBASUtils.__Global.WriteLine(FReceipt, S);
				}
			}
			
			if (FOnReceivingHeaders != null) FOnReceivingHeaders(this, Headers);
		}
		
		
		protected internal void SenderRedirectionHandler(object Sender, string OldURL, string NewURL, ref bool AllowRedirection)
		{
			if (FOnRedirection != null) FOnRedirection(this, OldURL, NewURL, ref AllowRedirection);
		}
		
		
		protected internal void SenderRenegotiationRequestHandler(object Sender, ref bool Allow)
		{
			if (FOnRenegotiationRequest != null) FOnRenegotiationRequest(this, ref Allow);
		}
		
		/// <summary>
		/// Goes through Assign on the existing object instead of replacing the field. The object
		/// built around FSender in the constructor therefore stays the one in use, and Value itself
		/// is not stored. The other Set methods below follow the same pattern.
		/// </summary>
		protected internal void SetHTTP(TElAS2HTTPOptions Value)
		{
			FHTTP.Assign(Value);
		}
		
		
		protected internal void SetProxy(TElAS2ProxyOptions Value)
		{
			FProxy.Assign(Value);
		}
		
		
		protected internal void SetSocket(TElAS2SocketOptions Value)
		{
			FSocket.Assign(Value);
		}
		
		
		protected internal void SetSocks(TElAS2SocksOptions Value)
		{
			FSocks.Assign(Value);
		}
		
		
		protected internal void SetSSL(TElAS2SSLOptions Value)
		{
			FSSL.Assign(Value);
		}
		
		
		protected internal void SetWebTunnel(TElAS2WebTunnelOptions Value)
		{
			FWebTunnel.Assign(Value);
		}
		
		
		/// <summary>
		/// FDisposed makes repeated calls do nothing, including the base call. The option objects
		/// are freed first, then every handler attached in the constructor is detached, and only
		/// then is FSender freed.
		/// </summary>
		protected internal override void Dispose(bool Disposing)
		{
			if (!FDisposed)
			{
				try
				{
					// Owned objects are freed only on an explicit Dispose (Disposing true), not
					// when called with false.
					if (Disposing)
					{
						object o;
						o = FHTTP;
						SBUtils.__Global.FreeAndNil(ref o);
						FHTTP = o as TElAS2HTTPOptions;
						o = FProxy;
						SBUtils.__Global.FreeAndNil(ref o);
						FProxy = o as TElAS2ProxyOptions;
						o = FSocket;
						SBUtils.__Global.FreeAndNil(ref o);
						FSocket = o as TElAS2SocketOptions;
						o = FSocks;
						SBUtils.__Global.FreeAndNil(ref o);
						FSocks = o as TElAS2SocksOptions;
						o = FSSL;
						SBUtils.__Global.FreeAndNil(ref o);
						FSSL = o as TElAS2SSLOptions;
						o = FWebTunnel;
						SBUtils.__Global.FreeAndNil(ref o);
						FWebTunnel = o as TElAS2WebTunnelOptions;
						FSender.OnCertificateChoose -= SenderCertificateChooseHandler;
						FSender.OnCertificateNeededEx -= SenderCertificateNeededExHandler;
						FSender.OnCertificateStatus -= SenderCertificateStatusHandler;
						FSender.OnCertificateValidate -= SenderCertificateValidateHandler;
						FSender.OnCiphersNegotiated -= SenderCiphersNegotiatedHandler;
						FSender.OnCloseConnection -= SenderCloseConnectionHandler;
						FSender.OnCookie -= SenderCookieHandler;
						FSender.OnData -= SenderDataHandler;
						FSender.OnDocumentBegin -= SenderDocumentBeginHandler;
						FSender.OnDocumentEnd -= SenderDocumentEndHandler;
						FSender.OnError -= SenderErrorHandler;
						FSender.OnExtensionsReceived -= SenderExtensionsReceivedHanler;
						FSender.OnKeyNeeded -= SenderKeyNeededHandler;
						FSender.OnProgress -= SenderProgressHandler;
						FSender.OnPreparedHeaders -= SenderPreparedHeadersHandler;
						FSender.OnReceivingHeaders -= SenderReceivingHeadersHandler;
						FSender.OnRedirection -= SenderRedirectionHandler;
						FSender.OnRenegotiationRequest -= SenderRenegotiationRequestHandler;
						o = FSender;
						SBUtils.__Global.FreeAndNil(ref o);
						FSender = o as TElHTTPSClient;
					}
					// The flag is set only after all freeing succeeded. If a free throws, the
					// finally block still runs base.Dispose, but FDisposed stays false.
					FDisposed = true;
				}
				finally
				{
					base.Dispose(Disposing);
				}
			}
		}
		
		/// <summary>
		/// Builds and configures the sender before creating the option objects, because each option
		/// object takes FSender in its constructor.
		/// </summary>
		public TElAS2Client()
		{
			FDisposed = false;
			
			FSender = new TElHTTPSClient();
			// Redirections are set to zero, compression is turned off and the user agent is
			// blanked on the sender before any handler or option object is attached.
			FSender.MaxRedirections = 0;
			FSender.UseCompression = false;
			FSender.RequestParameters.UserAgent = "";
			// Each subscription here has a matching unsubscription in Dispose. Adding one without
			// the other leaves the sender referencing this client.
			FSender.OnCertificateChoose += SenderCertificateChooseHandler;
			FSender.OnCertificateNeededEx += SenderCertificateNeededExHandler;
			FSender.OnCertificateStatus += SenderCertificateStatusHandler;
			FSender.OnCertificateValidate += SenderCertificateValidateHandler;
			FSender.OnCiphersNegotiated += SenderCiphersNegotiatedHandler;
			FSender.OnCloseConnection += SenderCloseConnectionHandler;
			FSender.OnCookie += SenderCookieHandler;
			FSender.OnData += SenderDataHandler;
			FSender.OnDocumentBegin += SenderDocumentBeginHandler;
			FSender.OnDocumentEnd += SenderDocumentEndHandler;
			FSender.OnError += SenderErrorHandler;
			FSender.OnExtensionsReceived += SenderExtensionsReceivedHanler;
			FSender.OnKeyNeeded += SenderKeyNeededHandler;
			FSender.OnPreparedHeaders += SenderPreparedHeadersHandler;
			FSender.OnProgress += SenderProgressHandler;
			FSender.OnReceivingHeaders += SenderReceivingHeadersHandler;
			FSender.OnRedirection += SenderRedirectionHandler;
			FSender.OnRenegotiationRequest += SenderRenegotiationRequestHandler;
			
			FHTTP = new TElAS2HTTPOptions(FSender);
			FProxy = new TElAS2ProxyOptions(FSender);
			FSocket = new TElAS2SocketOptions(FSender);
			FSocks = new TElAS2SocksOptions(FSender);
			FSSL = new TElAS2SSLOptions(FSender);
			FWebTunnel = new TElAS2WebTunnelOptions(FSender);
		}
		
		
		/// <summary>
		/// FReceipt and FHeaders must be set before Post, because the handlers read them while the
		/// POST runs. FReceipt is cleared after Post returns so later events write nothing into the
		/// caller's stream. The result is Post's return value, returned unchanged.
		/// </summary>
		public int Send(string URL, Stream Message, Stream Receipt)
		{
			FReceipt = Receipt;
			// The message's MIME header is read from Message and stored as a string, which
			// SenderPreparedHeadersHandler later turns into request header lines.
			FHeaders = SBUtils.__Global.StringOfBytes(SBMIME.__Global.GetHeaderFromStream(Message));
			
			int result = FSender.Post(URL, Message, false);
			
			FReceipt = null;
			
			return result;
		}
		
		
		/// <summary>
		/// Opens the message read-only and creates or truncates the receipt file. The nested
		/// finally blocks free the receipt first and then the message, even if Send throws.
		/// </summary>
		public int Send(string URL, string MessageFile, string ReceiptFile)
		{
			FileStream Msg = new FileStream(MessageFile, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				// FileMode.Create overwrites an existing receipt file. FileShare.Read lets other
				// readers open it while the response is being written.
				FileStream Rec = new FileStream(ReceiptFile, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
				try
				{
					return Send(URL, Msg, Rec);
				}
				finally
				{
					object o = Rec;
					SBUtils.__Global.FreeAndNil(ref o);
					Rec = o as FileStream;
				}
			}
			finally
			{
				object o = Msg;
				SBUtils.__Global.FreeAndNil(ref o);
				Msg = o as FileStream;
			}
		}
		
		
		/// <summary>
		/// Posts a receipt with its own MIME header copied into the request. FReceipt is nulled, so
		/// the server's response is not recorded in any stream, only surfaced through events.
		/// </summary>
		public int SendReceipt(string URL, Stream Receipt)
		{
			FReceipt = null;
			FHeaders = SBUtils.__Global.StringOfBytes(SBMIME.__Global.GetHeaderFromStream(Receipt));
			
			return FSender.Post(URL, Receipt, false);
		}
		
		
		public int SendReceipt(string URL, string ReceiptFile)
		{
			// Opens the receipt read-only and frees it in finally whether or not SendReceipt
			// throws.
			FileStream Rec = new FileStream(ReceiptFile, FileMode.Open, FileAccess.Read, FileShare.Read);
			try
			{
				return SendReceipt(URL, Rec);
			}
			finally
			{
				object o = Rec;
				SBUtils.__Global.FreeAndNil(ref o);
				Rec = o as FileStream;
			}
		}
	}
}
namespace SBASCommon
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class __Global
	{
		/// <summary>
		/// Sorts errors by Modifier in descending order: it returns -1 when the first item's
		/// Modifier is larger, so Modifier 3 sorts before 1. Both items must be TElASMessageError;
		/// any other object makes the cast yield null, and the Modifier access then throws.
		/// </summary>
		static internal int CompareErrors(object Item1, object Item2)
		{
			TElASMessageError err1 = Item1 as TElASMessageError;
			TElASMessageError err2 = Item2 as TElASMessageError;
			if (err1.Modifier > err2.Modifier)
				return -1;
			else if (err1.Modifier == err2.Modifier)
				return 0;
			else
				return 1;
		}
		
		
		/// <summary>
		/// Five encodings looked up by position: index 0 is heNone, indexes 1 and 2 are both
		/// heBase64, index 3 is heQuotedPrintable and index 4 is hePercent.
		/// </summary>
		static internal readonly TElHeaderEncoding[] Encodings = new TElHeaderEncoding[]{TElHeaderEncoding.heNone, TElHeaderEncoding.heBase64, TElHeaderEncoding.heBase64, TElHeaderEncoding.heQuotedPrintable, TElHeaderEncoding.hePercent};
	}
}
namespace SBAS2
{
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public partial class TElAS2Client : TSBControlBase
	{
		protected internal long FContentLength;
		/// <summary>
		/// Header text handed from Send or SendReceipt to SenderPreparedHeadersHandler, which
		/// empties it once used.
		/// </summary>
		protected internal string FHeaders;
		/// <summary>
		/// The getter returns the live object built around FSender, and the setter copies settings
		/// in through SetHTTP rather than swapping the instance. Proxy, Socket, Socks, SSL and
		/// WebTunnel below work the same way.
		/// </summary>
		[Description("Specifies HTTP related settings")]
		public TElAS2HTTPOptions HTTP
		{
			get { return FHTTP; }
			set { SetHTTP(value); }
		}
		
		protected internal TElAS2HTTPOptions FHTTP;
		[Description("Specifies HTTP-proxy related settings")]
		public TElAS2ProxyOptions Proxy
		{
			get { return FProxy; }
			set { SetProxy(value); }
		}
		
		protected internal TElAS2ProxyOptions FProxy;
		/// <summary>
		/// Non-null only from the start of Send until its Post returns; the receiving-headers and
		/// data handlers write into it.
		/// </summary>
		protected internal Stream FReceipt;
		/// <summary>
		/// Created in the constructor, wired to all forwarding handlers, and freed in Dispose.
		/// Every Send and SendReceipt posts through this single instance.
		/// </summary>
		protected internal TElHTTPSClient FSender;
		[Description("Specifies socket related settings")]
		public TElAS2SocketOptions Socket
		{
			get { return FSocket; }
			set { SetSocket(value); }
		}
		
		protected internal TElAS2SocketOptions FSocket;
		[Description("Specifies socks related settings")]
		public TElAS2SocksOptions Socks
		{
			get { return FSocks; }
			set { SetSocks(value); }
		}
		
		protected internal TElAS2SocksOptions FSocks;
		[Description("Specifies SSL related settings")]
		public TElAS2SSLOptions SSL
		{
			get { return FSSL; }
			set { SetSSL(value); }
		}
		
		protected internal TElAS2SSLOptions FSSL;
		[Description("Specifies WebTunnel related settings")]
		public TElAS2WebTunnelOptions WebTunnel
		{
			get { return FWebTunnel; }
			set { SetWebTunnel(value); }
		}
		
		protected internal TElAS2WebTunnelOptions FWebTunnel;
		
		/// <summary>
		/// Each event stores its handlers in a backing field through Delegate.Combine and
		/// Delegate.Remove. The matching Sender handler method invokes that field only when it is
		/// non-null.
		/// </summary>
		[Description("Occurs when the component needs to select a certificate to be used.")]
		public event TSBChooseCertificateEvent OnCertificateChoose
		{
			add
			{
				FOnCertificateChoose = (TSBChooseCertificateEvent)Delegate.Combine(FOnCertificateChoose, value);
			}
			remove
			{
				FOnCertificateChoose = (TSBChooseCertificateEvent)Delegate.Remove(FOnCertificateChoose, value);
			}
		}
		
		protected internal TSBChooseCertificateEvent FOnCertificateChoose;
		
		[Description("Occurs when the SSL protocol requires a client certificate.")]
		public event TSBCertificateNeededExEvent OnCertificateNeededEx
		{
			add
			{
				FOnCertificateNeededEx = (TSBCertificateNeededExEvent)Delegate.Combine(FOnCertificateNeededEx, value);
			}
			remove
			{
				FOnCertificateNeededEx = (TSBCertificateNeededExEvent)Delegate.Remove(FOnCertificateNeededEx, value);
			}
		}
		
		protected internal TSBCertificateNeededExEvent FOnCertificateNeededEx;
		
		[Description("Occurs when the status of the server certificate is received from OCSP server.")]
		public event TSBCertificateStatusEvent OnCertificateStatus
		{
			add
			{
				FOnCertificateStatus = (TSBCertificateStatusEvent)Delegate.Combine(FOnCertificateStatus, value);
			}
			remove
			{
				FOnCertificateStatus = (TSBCertificateStatusEvent)Delegate.Remove(FOnCertificateStatus, value);
			}
		}
		
		protected internal TSBCertificateStatusEvent FOnCertificateStatus;
		
		[Description("Occurs when the server certificate must be validated.")]
		public event TSBCertificateValidateEvent OnCertificateValidate
		{
			add
			{
				FOnCertificateValidate = (TSBCertificateValidateEvent)Delegate.Combine(FOnCertificateValidate, value);
			}
			remove
			{
				FOnCertificateValidate = (TSBCertificateValidateEvent)Delegate.Remove(FOnCertificateValidate, value);
			}
		}
		
		protected internal TSBCertificateValidateEvent FOnCertificateValidate;
		
		[Description("Occurs when the session cipher suite was negotiated.")]
		public event TNotifyEvent OnCiphersNegotiated
		{
			add
			{
				FOnCiphersNegotiated = (TNotifyEvent)Delegate.Combine(FOnCiphersNegotiated, value);
			}
			remove
			{
				FOnCiphersNegotiated = (TNotifyEvent)Delegate.Remove(FOnCiphersNegotiated, value);
			}
		}
		
		protected internal TNotifyEvent FOnCiphersNegotiated;
		
		[Description("Occurs when secure connection is closed.")]
		public event TSBCloseConnectionEvent OnCloseConnection
		{
			add
			{
				FOnCloseConnection = (TSBCloseConnectionEvent)Delegate.Combine(FOnCloseConnection, value);
			}
			remove
			{
				FOnCloseConnection = (TSBCloseConnectionEvent)Delegate.Remove(FOnCloseConnection, value);
			}
		}
		
		protected internal TSBCloseConnectionEvent FOnCloseConnection;
		
		[Description("Occurs when cookie from server is received.")]
		public event TSBHTTPCookieEvent OnCookie
		{
			add
			{
				FOnCookie = (TSBHTTPCookieEvent)Delegate.Combine(FOnCookie, value);
			}
			remove
			{
				FOnCookie = (TSBHTTPCookieEvent)Delegate.Remove(FOnCookie, value);
			}
		}
		
		protected internal TSBHTTPCookieEvent FOnCookie;
		
		[Description("Occurs when some data from server received.")]
		public event TSBDataEvent OnData
		{
			add
			{
				FOnData = (TSBDataEvent)Delegate.Combine(FOnData, value);
			}
			remove
			{
				FOnData = (TSBDataEvent)Delegate.Remove(FOnData, value);
			}
		}
		
		protected internal TSBDataEvent FOnData;
		
		[Description("Occurs when document receiving begins.")]
		public event TNotifyEvent OnDocumentBegin
		{
			add
			{
				FOnDocumentBegin = (TNotifyEvent)Delegate.Combine(FOnDocumentBegin, value);
			}
			remove
			{
				FOnDocumentBegin = (TNotifyEvent)Delegate.Remove(FOnDocumentBegin, value);
			}
		}
		
		protected internal TNotifyEvent FOnDocumentBegin;
		
		[Description("Occurs when document receiving ends.")]
		public event TNotifyEvent OnDocumentEnd
		{
			add
			{
				FOnDocumentEnd = (TNotifyEvent)Delegate.Combine(FOnDocumentEnd, value);
			}
			remove
			{
				FOnDocumentEnd = (TNotifyEvent)Delegate.Remove(FOnDocumentEnd, value);
			}
		}
		
		protected internal TNotifyEvent FOnDocumentEnd;
		
		[Description("Occurs when the error occurs during SSL protocol flow.")]
		public event TSBErrorEvent OnError
		{
			add
			{
				FOnError = (TSBErrorEvent)Delegate.Combine(FOnError, value);
			}
			remove
			{
				FOnError = (TSBErrorEvent)Delegate.Remove(FOnError, value);
			}
		}
		
		protected internal TSBErrorEvent FOnError;
		
		[Description("Occurs when SSL extensions have been received from the server.")]
		public event TSBExtensionsReceivedEvent OnExtensionsReceived
		{
			add
			{
				FOnExtensionsReceived = (TSBExtensionsReceivedEvent)Delegate.Combine(FOnExtensionsReceived, value);
			}
			remove
			{
				FOnExtensionsReceived = (TSBExtensionsReceivedEvent)Delegate.Remove(FOnExtensionsReceived, value);
			}
		}
		
		protected internal TSBExtensionsReceivedEvent FOnExtensionsReceived;
		
		[Description("Occurs when the component needs pre-shared-key from user.")]
		public event TSBClientKeyNeededEvent OnKeyNeeded
		{
			add
			{
				FOnKeyNeeded = (TSBClientKeyNeededEvent)Delegate.Combine(FOnKeyNeeded, value);
			}
			remove
			{
				FOnKeyNeeded = (TSBClientKeyNeededEvent)Delegate.Remove(FOnKeyNeeded, value);
			}
		}
		
		protected internal TSBClientKeyNeededEvent FOnKeyNeeded;
		
		[Description("Occurs when renegotiation request has been received from server")]
		public event TSBRenegotiationRequestEvent OnRenegotiationRequest
		{
			add
			{
				FOnRenegotiationRequest = (TSBRenegotiationRequestEvent)Delegate.Combine(FOnRenegotiationRequest, value);
			}
			remove
			{
				FOnRenegotiationRequest = (TSBRenegotiationRequestEvent)Delegate.Remove(FOnRenegotiationRequest, value);
			}
		}
		
		protected internal TSBRenegotiationRequestEvent FOnRenegotiationRequest;
		
		[Description("Occurs when HTTP headers are prepared.")]
		public event TSBHTTPHeadersEvent OnPreparedHeaders
		{
			add
			{
				FOnPreparedHeaders = (TSBHTTPHeadersEvent)Delegate.Combine(FOnPreparedHeaders, value);
			}
			remove
			{
				FOnPreparedHeaders = (TSBHTTPHeadersEvent)Delegate.Remove(FOnPreparedHeaders, value);
			}
		}
		
		protected internal TSBHTTPHeadersEvent FOnPreparedHeaders;
		
		[Description("Occurs consequently during message and receipt transfer.")]
		public event TSBProgressEvent OnProgress
		{
			add
			{
				FOnProgress = (TSBProgressEvent)Delegate.Combine(FOnProgress, value);
			}
			remove
			{
				FOnProgress = (TSBProgressEvent)Delegate.Remove(FOnProgress, value);
			}
		}
		
		protected internal TSBProgressEvent FOnProgress;
		
		[Description("Occurs when HTTP-headers are received.")]
		public event TSBHTTPHeadersEvent OnReceivingHeaders
		{
			add
			{
				FOnReceivingHeaders = (TSBHTTPHeadersEvent)Delegate.Combine(FOnReceivingHeaders, value);
			}
			remove
			{
				FOnReceivingHeaders = (TSBHTTPHeadersEvent)Delegate.Remove(FOnReceivingHeaders, value);
			}
		}
		
		protected internal TSBHTTPHeadersEvent FOnReceivingHeaders;
		
		[Description("Occurs when HTTP redirection is to be performed.")]
		public event TSBHTTPRedirectionEvent OnRedirection
		{
			add
			{
				FOnRedirection = (TSBHTTPRedirectionEvent)Delegate.Combine(FOnRedirection, value);
			}
			remove
			{
				FOnRedirection = (TSBHTTPRedirectionEvent)Delegate.Remove(FOnRedirection, value);
			}
		}
		
		protected internal TSBHTTPRedirectionEvent FOnRedirection;
		/// <summary>
		/// Set once Dispose has freed the owned objects, so a second Dispose call does nothing.
		/// </summary>
		protected internal bool FDisposed;
	}
}
namespace SBASCommon
{
	/// <summary>
	/// Inherits CompareErrors and Encodings from __Global, so they can also be reached under the
	/// name Unit. It declares no members of its own.
	/// </summary>
	[StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class Unit : __Global
	{
	}
}

/*
 * Tests the AS2 client, message and receipt classes against a partner played by a local
 * HttpListener. Each send test first starts the partner's Answer task, which blocks until one
 * request arrives. It then calls Send on the test thread and waits on the task before reading what
 * the partner captured. The client is checked for turning the message file's header block into
 * HTTP headers and posting only the body. It is also checked for writing the partner's answer,
 * headers and body without a status line, to a receipt file or stream. Building or reading a
 * message or receipt is expected to fail with the licence error.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using SBAS2;
using SBUtils;
using Xunit;

namespace RoboServer.Tests
{
    public class AS2Tests
    {
        /// <summary>
        /// The Content-Disposition header is folded onto a tab-led continuation line, which the
        /// first test expects unfolded to one line joined by a single space; the empty line ends
        /// the header block.
        /// </summary>
        private const string MessageHeader = "AS2-From: \"My Company\"\r\nAS2-To: Partner\r\nAS2-Version: 1.1\r\n"
            + "Message-ID: <1@example>\r\nContent-Type: application/edi-x12\r\nContent-Disposition: attachment;\r\n"
            + "\tfilename=order.x12\r\n\r\n";

        /// <summary>
        /// The exact body the partner must receive, with none of the header lines before it.
        /// </summary>
        private const string MessageBody = "ISA*00*one~\r\nIEA*1*1~\r\n";

        /// <summary>
        /// Serves one request per Answer call; Dispose closes the listener when the using block
        /// ends.
        /// </summary>
        private class Partner : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();

            public Partner()
            {
                Url = "http://127.0.0.1:" + TestInstall.FreePort() + "/as2/";
                listener.Prefixes.Add(Url);
                listener.Start();
            }

            public string Url { get; private set; }

            public NameValueCollection Headers { get; private set; }

            public string Body { get; private set; }

            /// <summary>
            /// GetContext blocks until a request arrives, so Answer must be called before the
            /// client sends. The returned task must be waited on before Headers or Body are read,
            /// which also rethrows any failure from the listener thread.
            /// </summary>
            public Task Answer(int status, string body)
            {
                return Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    Headers = context.Request.Headers;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.ASCII))
                        Body = reader.ReadToEnd();
                    byte[] data = Encoding.ASCII.GetBytes(body);
                    context.Response.StatusCode = status;
                    // The first test looks for this response header in the receipt file to show
                    // that the answer's headers are written there.
                    context.Response.AddHeader("AS2-From", "Partner");
                    context.Response.ContentLength64 = data.Length;
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                });
            }

            public void Dispose()
            {
                listener.Close();
            }
        }

        /// <summary>
        /// Wraps the text in a readable stream positioned at its start, for the stream overloads of
        /// Send and Load.
        /// </summary>
        private static Stream Ascii(string text)
        {
            return new MemoryStream(Encoding.ASCII.GetBytes(text));
        }

        [Fact]
        public void SendPostsTheMessageWithItsHeadersAndWritesTheAnswerToTheReceipt()
        {
            // A unique temp path per run; the receipt path is derived from it, and the finally
            // deletes both. File.Delete does nothing for a file that was never created.
            string message = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".as2");
            string receipt = message + ".mdn";
            File.WriteAllText(message, MessageHeader + MessageBody);
            try
            {
                using (Partner partner = new Partner())
                using (TElAS2Client client = new TElAS2Client())
                {
                    client.HTTP.UserAgent = "AS2 test";
                    Task answer = partner.Answer(200, "MDN body");
                    Assert.Equal(200, client.Send(partner.Url, message, receipt));
                    answer.Wait();

                    // The quotes around the AS2-From value in the file are kept in the header as
                    // written.
                    Assert.Equal("\"My Company\"", partner.Headers["AS2-From"]);
                    Assert.Equal("Partner", partner.Headers["AS2-To"]);
                    Assert.Equal("<1@example>", partner.Headers["Message-ID"]);
                    Assert.Equal("application/edi-x12", partner.Headers["Content-Type"]);
                    Assert.Equal("attachment; filename=order.x12", partner.Headers["Content-Disposition"]);
                    Assert.Equal("AS2 test", partner.Headers["User-Agent"]);
                    Assert.Equal(MessageBody, partner.Body);
                    string text = File.ReadAllText(receipt);
                    Assert.Contains("AS2-From: Partner\r\n", text);
                    // The receipt holds the response headers, an empty line and the body, but no
                    // HTTP status line.
                    Assert.DoesNotContain("HTTP/", text);
                    Assert.EndsWith("\r\n\r\nMDN body", text);

                    MemoryStream stream = new MemoryStream();
                    // A 500 answer comes back as Send's result instead of an exception. The stream
                    // overload writes the answer to the caller's stream in the same form as the
                    // receipt file.
                    answer = partner.Answer(500, "failed");
                    Assert.Equal(500, client.Send(partner.Url, Ascii(MessageHeader + MessageBody), stream));
                    answer.Wait();
                    Assert.EndsWith("\r\n\r\nfailed", Encoding.ASCII.GetString(stream.ToArray()));
                    // The using disposes the client a second time.
                    client.Dispose();
                }
            }
            finally
            {
                File.Delete(message);
                File.Delete(receipt);
            }
        }

        [Fact]
        public void SendReceiptPostsTheReceiptFileAndLeavesItWhole()
        {
            string receipt = "Content-Type: multipart/report; report-type=disposition-notification; boundary=b1\r\n\r\n"
                + "--b1\r\nContent-Type: text/plain\r\n\r\nReceived.\r\n--b1--\r\n";
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdn");
            File.WriteAllText(file, receipt);
            try
            {
                using (Partner partner = new Partner())
                using (TElAS2Client client = new TElAS2Client())
                {
                    Task answer = partner.Answer(200, "");
                    Assert.Equal(200, client.SendReceipt(partner.Url, file));
                    answer.Wait();

                    Assert.Equal("multipart/report; report-type=disposition-notification; boundary=b1", partner.Headers["Content-Type"]);
                    // Only what follows the file's empty line is posted, so the body starts at the
                    // first boundary; the file's header line became the Content-Type request
                    // header.
                    Assert.Equal(receipt.Substring(receipt.IndexOf("--b1")), partner.Body);
                    // Sending must leave the receipt file unchanged.
                    Assert.Equal(receipt, File.ReadAllText(file));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void SaveAndLoadOfAMessageAndSaveOfItsReceiptEndInTheLicenceRefusal()
        {
            using (TElAS2Message message = new TElAS2Message())
            using (TElAS2Receipt receipt = new TElAS2Receipt())
            {
                message.AS2From = "Me";
                message.AS2To = "Partner";
                message.ReceiptRequest.Enabled = true;
                message.ReceiptRequest.DispositionNotificationTo = "me@example.com";
                AssertRefused(() => message.Save(Ascii(MessageBody), new MemoryStream()));
                AssertRefused(() => message.Load(Ascii(MessageHeader + MessageBody), new MemoryStream()));

                // Assign fills the receipt from the message with the two parties swapped, as the
                // next two asserts check.
                receipt.Assign(message);
                Assert.Equal("Partner", receipt.AS2From);
                Assert.Equal("Me", receipt.AS2To);
                AssertRefused(() => receipt.Save(new MemoryStream()));
            }
        }

        /// <summary>
        /// Passes only if the job throws ESecureBlackboxError with the licence refusal in its
        /// message; any other exception, or none, fails the test.
        /// </summary>
        private static void AssertRefused(Action job)
        {
            ESecureBlackboxError error = Assert.Throws<ESecureBlackboxError>(job);
            Assert.Contains("license key doesn't enable the requested functionality", error.Message);
        }
    }
}

/*
 * Checks the form's helpers and the HTTP agent directly, without showing a window. Private form
 * methods are reached by reflection on a form built without running its constructor, and Call
 * unwraps the reflection wrapper so each test sees the method's own exception. Most agent tests
 * set up a raw loopback socket peer on a port the system chooses, so the test controls both the
 * bytes sent and the timing of the reply. Upload is that peer for one request, and it stores the
 * request it received in the shared field asked. Tests that use the platform's own addresses wrap
 * their work in a PlatformStandIn.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using Xunit;

namespace SelectWordsFromTrain.Tests
{
    /// <summary>
    /// The rules that the sign-in and the query rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Calls the form's private method on a form that was never shown (no window is needed).
        /// </summary>
        static object Call(object form, string method, params object[] args)
        {
            try
            {
                return typeof(frmSelWordsFromTrain).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrowing the inner exception lets Assert.Throws see the FormatException itself
                // rather than a TargetInvocationException.
                throw e.InnerException;
            }
        }

        static object NewForm()
        {
            // No constructor runs, so every field holds its default and no controls exist; any
            // method called on this object must not need state that the constructor sets.
            return FormatterServices.GetUninitializedObject(typeof(frmSelWordsFromTrain));
        }

        /// <summary>
        /// Type 0 reads the digits as hundredths of a percent. 1234 becomes 12.34 and shows with
        /// one decimal as 12.3%, 1257 rounds to 12.6% and 397 to 4.0%. Values under 1%, such as 45
        /// and 7, keep two decimals. Type 1 reads hundredths of the currency, so 5 shows as ￥0.05.
        /// A negative value shows as 0 and null as an empty string.
        /// </summary>
        [Theory]
        [InlineData("1234", 0, "12.3%")]
        [InlineData("1257", 0, "12.6%")]
        [InlineData("397", 0, "4.0%")]
        [InlineData("45", 0, "0.45%")]
        [InlineData("7", 0, "0.07%")]
        [InlineData("1234", 1, "￥12.34")]
        [InlineData("5", 1, "￥0.05")]
        [InlineData("-12", 0, "0")]
        [InlineData(null, 1, "")]
        public void ConverToPrcFormatsRatesAndPrices(string content, int type, string shown)
        {
            Assert.Equal(shown, Call(NewForm(), "ConverToPrc", content, type));
        }

        [Fact]
        public void ConverToPrcRefusesText()
        {
            // Text with a non-digit, such as 12a, throws instead of being shown as 0 or empty.
            Assert.Throws<FormatException>(() => Call(NewForm(), "ConverToPrc", "12a", 0));
        }

        [Fact]
        public void UrlToHexWritesEachUtf8ByteAsUnpaddedLowercaseHex()
        {
            // 中 is the three UTF-8 bytes e4 b8 ad, and the letter and the space are encoded as 41
            // and 20 instead of being left as they are.
            Assert.Equal("%e4%b8%ad%41%20", frmSelWordsFromTrain.UrlToHex("中A "));
        }

        [Fact]
        public void GetTokenReadsTheTokenEntryOrReturnsTheWholeReply()
        {
            using (new PlatformStandIn())
            {
                // A first request to the platform's home page gives the agent the session cookie
                // that getToken needs.
                HttpWebAgent home = new HttpWebAgent();
                home.Url = "http://subway.simba.taobao.com/";
                home.UploadData();
                object form = NewForm();
                FieldInfo cookie = typeof(frmSelWordsFromTrain).GetField("cookie", BindingFlags.NonPublic | BindingFlags.Instance);

                cookie.SetValue(form, home.Cookie);
                Assert.Matches("^[0-9a-f]{32}$", (string)Call(form, "getToken", ""));

                cookie.SetValue(form, "cookie2=unknown");
                // An unknown session gets the 401 reply, and getToken returns that whole JSON text
                // rather than null or an empty string.
                Assert.Equal("{\"code\":\"401\",\"msg\":\"not signed in\"}", Call(form, "getToken", ""));
            }
        }

        /// <summary>
        /// The request that the peer of Upload received last.
        /// </summary>
        static string asked;

        /// <summary>
        /// Answers one request with the head, then the rest a moment later, and keeps the
        /// connection open, so that only the reply itself can tell the agent that it has ended.
        /// </summary>
        static HttpWebAgent Upload(string head, string rest, out string body)
        {
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint to
            // build the URL.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread peer = new Thread(() =>
            {
                using (Socket socket = listener.AcceptSocket())
                {
                    byte[] request = new byte[4096];
                    asked = Encoding.UTF8.GetString(request, 0, socket.Receive(request));
                    socket.Send(Encoding.UTF8.GetBytes(head));
                    // The 200 ms gap makes the head and the rest arrive in separate reads when a
                    // test splits them.
                    Thread.Sleep(200);
                    socket.Send(Encoding.UTF8.GetBytes(rest));
                    // The socket stays open for 3 s after the reply, longer than the 2 s the agent
                    // is allowed below.
                    Thread.Sleep(3000);
                }
            }) { IsBackground = true };
            peer.Start();
            HttpWebAgent agent = new HttpWebAgent();
            agent.Method = "POST";
            agent.Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/report?back=https://x/";
            agent.PostData = "kw=中文";
            DateTime start = DateTime.Now;
            body = Encoding.UTF8.GetString(agent.UploadData());
            // Finishing within 2 s shows that the agent stopped at the declared length or at the
            // last chunk, and did not wait for the peer to close.
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(2));
            listener.Stop();
            return agent;
        }

        /// <summary>
        /// Content-Length 7 is the UTF-8 size of the body: two three-byte characters plus one byte
        /// for the exclamation mark. The agent must read both spellings of the header.
        /// </summary>
        [Theory]
        [InlineData("Content-Length")]
        [InlineData("content-length")]
        public void UploadDataSendsTheUrlAndFormAsGivenReadsTheBodyByItsLengthAndKeepsTheSetCookies(string lengthHeader)
        {
            string body;
            HttpWebAgent agent = Upload("HTTP/1.1 200 OK\r\nSet-Cookie: sid=abc; Path=/\r\nSet-Cookie: u=1\r\nContent-Type: text/plain; charset=utf-8\r\n"
                + lengthHeader + ": 7\r\n\r\n", "中文!", out body);
            Assert.Equal("中文!", body);
            // The two Set-Cookie headers are joined as name=value pairs, and attributes such as
            // Path are dropped.
            Assert.Equal("sid=abc; u=1", agent.Cookie);
            Assert.StartsWith("POST /report?back=https://x/ HTTP/1.1\r\n", asked);
            // 9 is the UTF-8 length of kw=中文: three ASCII bytes plus two three-byte characters.
            Assert.Contains("\r\nContent-Length: 9\r\n", asked);
            Assert.EndsWith("\r\n\r\nkw=中文", asked);
        }

        /// <summary>
        /// When inOneRead is false the chunks follow the head 200 ms later; when it is true they
        /// come with it. Either way the reply must end at the zero-size chunk.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UploadDataEndsAChunkedReplyAtTheLastChunk(bool inOneRead)
        {
            string body;
            string head = "HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n";
            string rest = "5\r\nhello\r\n0\r\n\r\n";
            Upload(inOneRead ? head + rest : head, inOneRead ? "" : rest, out body);
            // The body comes back with its chunk sizes and line breaks exactly as sent.
            Assert.Equal(rest, body);
        }

        [Fact]
        public void UploadDataKeepsTheSessionAndTakesTheNextUrlsOwnPortWhenReused()
        {
            using (new PlatformStandIn())
            {
                string body;
                HttpWebAgent agent = Upload("HTTP/1.1 200 OK\r\nSet-Cookie: sid=abc; Path=/\r\nContent-Length: 2\r\n\r\n", "ok", out body);
                agent.Url = "http://new.subway.simba.taobao.com/bpenv/getLoginUserInfo.htm";
                Assert.Equal("{\"code\":\"401\",\"msg\":\"not signed in\"}", Encoding.UTF8.GetString(agent.UploadData()));
                Assert.Equal("sid=abc", agent.Cookie);
            }
        }

        [Fact]
        public void UploadDataSpeaksTlsToAnHttpsUrl()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            byte[] first = new byte[1];
            Thread peer = new Thread(() =>
            {
                using (Socket socket = listener.AcceptSocket())
                {
                    socket.Receive(first);
                }
            }) { IsBackground = true };
            peer.Start();
            HttpWebAgent agent = new HttpWebAgent();
            agent.Url = "https://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            // The peer closes after one byte, so the handshake cannot finish and the agent returns
            // a single zero byte.
            Assert.Equal(new byte[] { 0 }, agent.UploadData());
            listener.Stop();
            // 0x16 opens a TLS handshake record; plain HTTP would start with "GET".
            Assert.Equal(0x16, first[0]);
        }

        [Fact]
        public void UploadDataGivesUpAfterItsTimeout()
        {
            // The listener's backlog takes the connection, and nothing ever answers on it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            HttpWebAgent agent = new HttpWebAgent();
            agent.Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            // A timeout of 1000 must end the wait well inside the 3 s checked below.
            agent.Timeout = 1000;
            DateTime start = DateTime.Now;
            Assert.Equal(new byte[] { 0 }, agent.UploadData());
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(3));
            listener.Stop();
        }

        [Fact]
        public void SendDataByPostDeclaresTheLengthOfTheGb2312BytesItWrites()
        {
            // A port is taken and freed at once so that HttpListener can claim a prefix on it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                Thread peer = new Thread(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    // The form is read as GB2312, where kw=中文 is 7 bytes against 9 in UTF-8. A
                    // wrong declared length would cut the text or leave the read waiting.
                    string form = new StreamReader(context.Request.InputStream, Encoding.GetEncoding("gb2312")).ReadToEnd();
                    byte[] reply = Encoding.UTF8.GetBytes("first line\n" + form);
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                }) { IsBackground = true };
                peer.Start();
                // The peer puts a line before the echoed form, and SendDataByPost returns only
                // what follows that first line.
                Assert.Equal("kw=中文", new HttpWebAgent().SendDataByPost(url, "kw=中文", null));
            }
        }

        [Fact]
        public void UploadDataGivesOneZeroByteWhenNothingAnswers()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // The port is free again, so the connection is refused, and the agent returns one zero
            // byte instead of throwing.
            listener.Stop();
            HttpWebAgent agent = new HttpWebAgent();
            agent.Url = "http://127.0.0.1:" + port + "/";
            Assert.Equal(new byte[] { 0 }, agent.UploadData());
        }
    }
}

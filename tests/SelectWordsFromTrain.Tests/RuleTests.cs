using System;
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
                throw e.InnerException;
            }
        }

        static object NewForm()
        {
            return FormatterServices.GetUninitializedObject(typeof(frmSelWordsFromTrain));
        }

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
            Assert.Throws<FormatException>(() => Call(NewForm(), "ConverToPrc", "12a", 0));
        }

        [Fact]
        public void UrlToHexWritesEachUtf8ByteAsUnpaddedLowercaseHex()
        {
            Assert.Equal("%e4%b8%ad%41%20", frmSelWordsFromTrain.UrlToHex("中A "));
        }

        [Fact]
        public void GetTokenReadsTheTokenEntryOrReturnsTheWholeReply()
        {
            using (new PlatformStandIn())
            {
                HttpWebAgent home = new HttpWebAgent();
                home.Url = "http://subway.simba.taobao.com/";
                home.UploadData();
                object form = NewForm();
                FieldInfo cookie = typeof(frmSelWordsFromTrain).GetField("cookie", BindingFlags.NonPublic | BindingFlags.Instance);

                cookie.SetValue(form, home.Cookie);
                Assert.Matches("^[0-9a-f]{32}$", (string)Call(form, "getToken", ""));

                cookie.SetValue(form, "cookie2=unknown");
                Assert.Equal("{\"code\":\"401\",\"msg\":\"not signed in\"}", Call(form, "getToken", ""));
            }
        }

        /// <summary>
        /// Answers one request with the head, then the rest a moment later, and keeps the
        /// connection open, so that only the reply itself can tell the agent that it has ended.
        /// </summary>
        static HttpWebAgent Upload(string head, string rest, out string body)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread peer = new Thread(() =>
            {
                using (Socket socket = listener.AcceptSocket())
                {
                    socket.Receive(new byte[4096]);
                    socket.Send(Encoding.UTF8.GetBytes(head));
                    Thread.Sleep(200);
                    socket.Send(Encoding.UTF8.GetBytes(rest));
                    Thread.Sleep(3000);
                }
            }) { IsBackground = true };
            peer.Start();
            HttpWebAgent agent = new HttpWebAgent();
            agent.Method = "POST";
            agent.Url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/report";
            agent.PostData = "a=1";
            DateTime start = DateTime.Now;
            body = Encoding.UTF8.GetString(agent.UploadData());
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(2));
            listener.Stop();
            return agent;
        }

        [Fact]
        public void UploadDataReadsTheBodyByContentLengthAndKeepsTheSetCookies()
        {
            string body;
            HttpWebAgent agent = Upload("HTTP/1.1 200 OK\r\nSet-Cookie: sid=abc; Path=/\r\nSet-Cookie: u=1; HttpOnly\r\nContent-Length: 7\r\n\r\n", "中文!", out body);
            Assert.Equal("中文!", body);
            Assert.Equal("sid=abc; u=1", agent.Cookie);
        }

        [Fact]
        public void UploadDataEndsAChunkedReplyAtTheLastChunk()
        {
            string body;
            Upload("HTTP/1.1 200 OK\r\nTransfer-Encoding: chunked\r\n\r\n", "5\r\nhello\r\n0\r\n\r\n", out body);
            Assert.Equal("5\r\nhello\r\n0\r\n\r\n", body);
        }

        [Fact]
        public void UploadDataGivesOneZeroByteWhenNothingAnswers()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            HttpWebAgent agent = new HttpWebAgent();
            agent.Url = "http://127.0.0.1:" + port + "/";
            Assert.Equal(new byte[] { 0 }, agent.UploadData());
        }
    }
}

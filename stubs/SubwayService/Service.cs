// Stand-in for the ad platform's web service at subway.simba.taobao.com and
// new.subway.simba.taobao.com, which can't be reached here; sign-in is not rebuilt. It listens on
// 127.0.0.1 (port 80 unless a second argument names another), and /etc/hosts points the two host
// names at this machine. It serves:
//   GET /                                  a home page, served as signed in, that sets a new session cookie;
//   POST /bpenv/getLoginUserInfo.htm       the session's token, for a request carrying a session cookie;
//   POST /report/getNetworkPerspective.htm a keyword's PC and wireless figures for the session's token.
// The figures come from the data file named as the first argument: one line a keyword,
// "keyword,PC impression,click,ctr,competition,cvr,avgPrice,无线 impression,click,ctr,competition,cvr,avgPrice",
// the report's integers; lines starting with # are skipped. Each request's path and query is printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SubwayService
{
    public class Service
    {
        const string SessionCookie = "cookie2";

        private readonly Dictionary<string, string[]> figures;
        private readonly TextWriter log;
        private readonly HashSet<string> sessions = new HashSet<string>();
        private readonly Dictionary<string, string> tokenOfSession = new Dictionary<string, string>();
        private TcpListener listener;

        public Service(string dataFile, TextWriter log)
        {
            figures = new Dictionary<string, string[]>();
            foreach (string line in File.ReadAllLines(dataFile, Encoding.UTF8))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] fields = line.Split(',');
                if (fields.Length != 13)
                {
                    throw new FormatException("13 fields expected: " + line);
                }
                figures[fields[0]] = fields.Skip(1).Select(f => f.Trim()).ToArray();
            }
            this.log = log;
        }

        public static void Main(string[] args)
        {
            Service service = new Service(args[0], Console.Out);
            service.Start(args.Length > 1 ? int.Parse(args[1]) : 80);
            Console.WriteLine("listening on 127.0.0.1:" + (args.Length > 1 ? args[1] : "80"));
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(delegate { Serve(client); });
            }
        }

        /// <summary>
        /// Answers one request on the connection, then closes it.
        /// </summary>
        private void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream stream = client.GetStream();
                string head = ReadHead(stream);
                if (head == null)
                {
                    return;
                }
                string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
                string[] requestLine = lines[0].Split(' ');
                Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in lines.Skip(1))
                {
                    int colon = line.IndexOf(':');
                    if (colon > 0)
                    {
                        headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    }
                }
                string length;
                // Only Content-Length sets the body's size here, so a request body sent with
                // chunked transfer coding, which HTTP/1.1 requires a server to accept, is read as
                // empty.
                byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
                for (int read = 0; read < body.Length; )
                {
                    int n = stream.Read(body, read, body.Length - read);
                    if (n <= 0)
                    {
                        break;
                    }
                    read += n;
                }
                string target = requestLine.Length > 1 ? requestLine[1] : "/";
                lock (log)
                {
                    log.WriteLine(requestLine[0] + " " + target);
                }
                string cookies;
                headers.TryGetValue("Cookie", out cookies);
                string setCookie = null;
                string reply = Answer(target, Encoding.UTF8.GetString(body), cookies ?? "", ref setCookie);
                byte[] content = Encoding.UTF8.GetBytes(reply);
                string responseHead = "HTTP/1.1 200 OK\r\nContent-Type: text/html; charset=utf-8\r\n"
                    + (setCookie == null ? "" : "Set-Cookie: " + setCookie + "\r\n")
                    + "Content-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(responseHead);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(content, 0, content.Length);
            }
        }

        private static string ReadHead(Stream stream)
        {
            List<byte> head = new List<byte>();
            while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return null;
                }
                head.Add((byte)b);
            }
            return Encoding.UTF8.GetString(head.ToArray());
        }

        private string Answer(string target, string form, string cookies, ref string setCookie)
        {
            int question = target.IndexOf('?');
            string path = question < 0 ? target : target.Substring(0, question);
            Dictionary<string, string> query = Pairs(question < 0 ? "" : target.Substring(question + 1));
            string session;
            Pairs(cookies.Replace("; ", "&").Replace(";", "&")).TryGetValue(SessionCookie, out session);
            lock (sessions)
            {
                if (session != null && !sessions.Contains(session))
                {
                    session = null;
                }
                if (path == "/")
                {
                    string newSession = Guid.NewGuid().ToString("N");
                    sessions.Add(newSession);
                    setCookie = SessionCookie + "=" + newSession + "; Path=/; HttpOnly";
                    return "<html><head><meta charset=\"utf-8\"><title>直通车</title></head><body>"
                        + "<div>账号：演示店铺</div><ul><li>推广计划</li><li>报表</li><li>工具</li></ul></body></html>";
                }
                if (path == "/bpenv/getLoginUserInfo.htm")
                {
                    if (session == null)
                    {
                        return "{\"code\":\"401\",\"msg\":\"not signed in\"}";
                    }
                    if (!tokenOfSession.ContainsKey(session))
                    {
                        tokenOfSession[session] = Guid.NewGuid().ToString("N");
                    }
                    return "{\"code\":\"200\",\"token\":\"" + tokenOfSession[session] + "\",\"msg\":\"\"}";
                }
                if (path == "/report/getNetworkPerspective.htm")
                {
                    string token;
                    Pairs(form).TryGetValue("token", out token);
                    if (session == null || !tokenOfSession.ContainsKey(session) || tokenOfSession[session] != token)
                    {
                        return "{\"code\":\"601\",\"msg\":\"verify\",\"url\":\"https://sec.taobao.com/query.htm\"}";
                    }
                    return Report(query);
                }
            }
            return "{\"code\":\"404\"}";
        }

        /// <summary>
        /// The keyword's PC block, then its wireless block, each with the fields in the order that
        /// the report gives them; an unknown keyword gets an empty result.
        /// </summary>
        private string Report(Dictionary<string, string> query)
        {
            string keyword = FromHex(query.ContainsKey("bidwordstr") ? query["bidwordstr"] : "");
            string start = query.ContainsKey("startDate") ? query["startDate"] : "";
            string end = query.ContainsKey("endDate") ? query["endDate"] : "";
            string[] f;
            string result = "";
            if (figures.TryGetValue(keyword, out f))
            {
                result = Block("1", f, 0, start, end) + "," + Block("4", f, 6, start, end);
            }
            return "{\"code\":\"200\",\"bidwordstr\":\"" + keyword.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",\"result\":[" + result
                + "],\"perspectiveType\":\"" + (query.ContainsKey("perspectiveType") ? query["perspectiveType"] : "") + "\"}";
        }

        private static string Block(string network, string[] f, int at, string start, string end)
        {
            return "{\"network\":\"" + network + "\",\"impression\":\"" + f[at] + "\",\"startDate\":\"" + start
                + "\",\"click\":\"" + f[at + 1] + "\",\"endDate\":\"" + end + "\",\"ctr\":\"" + f[at + 2]
                + "\",\"competition\":\"" + f[at + 3] + "\",\"cvr\":\"" + f[at + 4] + "\",\"avgPrice\":\"" + f[at + 5] + "\"}";
        }

        /// <summary>
        /// Keys and values are kept exactly as sent. Unlike URL-encoded form and query decoding,
        /// '+' and %xx escapes are not turned back into characters here; of the values, only
        /// bidwordstr is decoded, by FromHex.
        /// </summary>
        private static Dictionary<string, string> Pairs(string text)
        {
            Dictionary<string, string> pairs = new Dictionary<string, string>();
            foreach (string pair in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    pairs[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                }
            }
            return pairs;
        }

        /// <summary>
        /// Reads "%e4%b8%ad" (each byte as "%" and hex digits, unpadded) back into text.
        /// </summary>
        private static string FromHex(string hex)
        {
            byte[] bytes = hex.Split(new[] { '%' }, StringSplitOptions.RemoveEmptyEntries).Select(h => Convert.ToByte(h, 16)).ToArray();
            return Encoding.UTF8.GetString(bytes);
        }
    }
}

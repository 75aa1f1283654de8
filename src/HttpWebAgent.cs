/*
 * Fetches web pages in two independent ways: hand-built requests over a raw TCP socket, and simple
 * helpers on HttpWebRequest. For the socket path, callers set Url and optionally Method, PostData,
 * Header, Referer, Other, Cookie, the proxy settings and UnZip, then call UploadData. UploadData
 * runs UploadData_Thread and polls the shared _complete flag until it is set or Timeout
 * milliseconds pass. The worker builds the header through CreateHeader, connects, sends, reads the
 * response, stores Set-Cookie values into Cookie through GetCookieID and leaves the body bytes in
 * acceptbuffer. Every failure, including a timeout, yields a one-byte array holding 0, and state
 * carries over between requests on one instance.
 */
using System;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using System.IO.Compression;
using System.Net.Security;

namespace SelectWordsFromTrain
{
    /// <summary>
    /// 本类是自己做的，主要是解决异步问题
    /// </summary>
    public class HttpWebAgent
    {
        #region //成员
        //以下数据由用户提供

        /// <summary>
        /// 代理主机
        /// </summary>
        string _proxyhost = null;

        /// <summary>
        /// Write-only switch read after the body has been cut out. When true, the body is run
        /// through a gzip decompressor and re-encoded with Encod, and any failure there turns the
        /// result into the one-byte failure marker.
        /// </summary>
        public bool UnZip
        {
            set
            {
                _unzip = value;
            }
        }

        /// <summary>
        /// 设置代理主机
        /// </summary>
        public string ProxyHost
        {
            // Used only when UseProxy is true. It is passed to IPAddress.Parse, so it must be a
            // literal IP address, not a host name, or parsing throws before any connection is
            // tried.
            set
            {
                _proxyhost = value;

            }
        }

        /// <summary>
        /// 设置代理端口
        /// </summary>
        public int ProxyPort
        {
            set
            {
                _proxyport = value;

            }
        }

        /// <summary>
        /// 设置是否使用代理
        /// </summary>
        public bool UseProxy
        {
            set
            {
                _useproxy = value;
            }
        }

        /// <summary>
        /// 网站服务器地址
        /// </summary>
        string _host;

        int _proxyport = 0;

        /// <summary>
        /// 访问路径
        /// </summary>
        string _spath = "/";

        /// <summary>
        /// 通讯协议端口，默认80
        /// </summary>
        int _port = 80;

        /// <summary>
        /// 标识是否是新头（包含有Cookie等信息）
        /// 防止其他分析只是提取Cookie信息分析
        /// 数据不被错乱
        /// </summary>
        bool _headerflag = false;
        private bool _unzip = false;
        /// <summary>
        /// Shared between the polling caller and the worker thread: UploadData clears it, the
        /// worker sets it once acceptbuffer is ready, and the timeout path also sets it.
        /// </summary>
        private bool _complete = false;
        private bool _useproxy = false;
        /// <summary>
        /// Set only by the Url setter; it selects TLS wrapping of the socket stream, and port 443
        /// when the Url carries no port.
        /// </summary>
        private bool _ssl = false;

        const string SPACE = " ";
        const string RN = "\r\n";

        /// <summary>
        /// 网站主机地址
        /// </summary>
        string _webhost;

        /// <summary>
        /// Sent as a Cookie header on each socket request and overwritten after each response by
        /// GetCookieID, which keeps the old value only when the response sets none.
        /// </summary>
        string _cookie;
        string _method;
        string _url;
        string _postdata;
        string _header;
        string _referer;
        string _other;
        System.Text.Encoding _encod;

        /// <summary>
        /// 超时时间,默认20000
        /// </summary>
        public int Timeout
        {
            get
            {
                return _timeout;
            }
            // Milliseconds UploadData waits for the worker, counting DNS lookup, connect, send and
            // receive together. With the default 20000, the DNS retry pauses of 50 s and 100 s
            // never finish before the timeout returns the failure marker.
            set
            {
                _timeout = value;
            }
        }

        /// <summary>
        /// 编码，默认是System.Text.Encoding.Default
        /// </summary>
        public System.Text.Encoding Encod
        {
            get
            {
                return _encod;
            }
            set
            {
                _encod = value;
            }
        }

        /// <summary>
        /// 连接方式，get或post,默认是get
        /// </summary>
        public string Method
        {
            get
            {
                return _method;
            }
            // CreateHeader and UploadData_Thread compare this with "POST" case-sensitively. Only
            // that exact value adds the form headers and sends PostData; any other text is sent as
            // the method with no body.
            set
            {
                _method = value;
            }
        }

        /// <summary>
        /// 反相连接地址，referer
        /// </summary>
        public string Referer
        {
            get
            {
                return _referer;
            }
            set
            {
                _referer = value;
            }
        }

        /// <summary>
        /// 浏览器Agent
        /// 默认
        /// </summary>
        private string _defaultheader = "Accept: image/gif, image/x-xbitmap, image/jpeg, image/pjpeg, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, application/x-shockwave-flash, */*\r\nAccept-Language: zh-cn\r\nUser-Agent: Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; Maxthon; .NET CLR 1.1.4322)";

        /// <summary>
        /// cookie的值
        /// </summary>
        public string Cookie
        {
            get
            {
                return _cookie;
            }
            set
            {
                _cookie = value;
            }
        }

        public string Url
        {
            get
            {
                return _url;
            }
            set
            {

                _url = value;
                _ssl = _url.StartsWith("https://");
            }
        }
        /// <summary>
        /// POST方式发送数据的字符串
        /// </summary>
        public string PostData
        {
            get
            {
                return _postdata;
            }
            set
            {
                _postdata = value;
            }
        }

        /// <summary>
        /// 编辑http头部
        /// </summary>
        public string Header
        {
            get
            {
                return _header;
            }
            set
            {
                // Clearing the flag makes the next CreateHeader build on this text instead of the
                // default. After that request completes the flag is set again, so the custom
                // header applies to one request unless it is assigned anew.
                _headerflag = false;
                _header = value;
            }
        }

        /// <summary>
        /// 其他信息
        /// </summary>
        public string Other
        {
            get
            {
                return _other;
            }
            set
            {
                // Appended verbatim after a CRLF, so it can carry several extra header lines if
                // they are themselves separated by CRLF.
                _other = value;
            }
        }

        /// <summary>
        /// Byte offset where the response body starts, that is, the header length including the
        /// empty line. It stays 0 when that empty line is not found, and then the whole buffer is
        /// treated as body.
        /// </summary>
        private int _ahl;
        /// <summary>
        /// 接收数据头长度
        /// </summary>
        public int AcHeaderLength
        {
            get
            {
                return _ahl;
            }
        }
        #endregion

        #region //构造函数
        public HttpWebAgent()
        {
            // Defaults: the system default encoding for request text and cookie parsing, a 20000
            // ms timeout, and GET.
            _encod = System.Text.Encoding.Default;
            _timeout = 20000;
            _method = "GET";
        }
        #endregion

        #region //方法
        #region //连接网站（POST方式）
        public byte[] UploadData(string postData)
        {
            // PostData is kept on the instance, so later parameterless UploadData calls send it
            // again while Method remains POST.
            _postdata = postData;
            return UploadData();
        }

        #endregion

        #region //编辑HTTP头部
        /// <summary>
        /// 编辑HTTP头部
        /// </summary>
        void CreateHeader()
        {
            // _header is appended to below. Without this reset after a completed request, each
            // call would stack another copy of the generated lines onto the previous ones.
            if (_headerflag)
            {
                _header = null;
            }
            if (_header == null)
            {

                _header = _defaultheader;
            }

            // Content-Length is counted with _encod, the same encoding later used for the whole
            // request, so it matches the bytes sent. A null PostData gives length 0 and an empty
            // body.
            if (_method == "POST")
            {
                int plength = 0;
                if (_postdata != null)
                {
                    plength = _encod.GetByteCount(_postdata);
                }
                _header += "\r\nAccept-Encoding: gzip, deflate";
                _header += "\r\nContent-Type: application/x-www-form-urlencoded";
                _header += "\r\nContent-Length: " + plength;
                _header += "\r\nCache-Control: no-cache";
            }
            if (_referer != null)
            {
                _header += "\r\nReferer: " + _referer;
            }
            if (_other != null)
            {
                _header += RN + _other;
            }
            // Strips the scheme from _url itself, so after the first request Url no longer starts
            // with it; _ssl, already set by the setter, is not recomputed.
            _url = _url.Substring(_url.StartsWith("http://") ? 7 : _url.StartsWith("https://") ? 8 : 0);
            // Example: "h:8080/p/q" splits into _webhost "h:8080" and _spath "/p/q". Without a
            // slash, _spath keeps whatever value it had, which is "/" on a fresh agent.
            int _index = _url.IndexOf("/");
            if (_index == -1)
            {
                _webhost = _url;
            }
            else
            {
                _webhost = _url.Substring(0, _index);
                _spath = _url.Substring(_index, _url.Length - _index);
            }
            // Continuing the example, _host becomes "h" and _port 8080. A port that does not parse
            // falls back to 80 even for https, and with no port the default follows _ssl.
            int _colon = _webhost.IndexOf(":");
            if (_colon > -1)
            {
                _host = _webhost.Substring(0, _colon);
                try
                {
                    _port = Int32.Parse(_webhost.Substring(_colon + 1, _webhost.Length - _colon - 1));
                }
                catch
                {
                    _port = 80;
                }
            }
            else
            {
                _host = _webhost;
                _port = _ssl ? 443 : 80;
            }
            // Host keeps the port text from the Url, while DNS resolution later uses _host alone.
            _header += "\r\nHost: " + _webhost;
            if (_cookie != null)
            {
                _header += "\r\nCookie: " + _cookie;
            }
            if (_useproxy)
                _header += "\r\nProxy-Connection: Keep-Alive";
            else
                _header += "\r\nConnection: Keep-Alive";
            // The header ends with one CRLF; UploadData_Thread adds a second to form the empty
            // line that separates the headers from the body.
            _header += RN;
        }
        #endregion

        private void myWriteCallBack(IAsyncResult obj)
        {

        }

        #region //连接网站
        /// <summary>
        /// 连接远端获得HTML信息
        /// </summary>
        /// <param name="url"></param>
        /// <param name="encoding">该网页的字符编码格式</param>
        /// <returns></returns>
        public string GetHtml(string url, Encoding encoding)
        {
            // Independent of the socket fields: uses HttpWebRequest with its own 5 second timeout
            // and returns decoded text or an empty string.
            HttpWebRequest oRequest = null;
            HttpWebResponse oResponse = null;
            StreamReader oSR = null;

            try
            {
                oRequest = (HttpWebRequest)WebRequest.Create(url);
                oRequest.Timeout = 5000;
                // Redirects are not followed, so a 3xx response, like any status other than 200,
                // falls through to the empty result.
                oRequest.AllowAutoRedirect = false;
                oResponse = (HttpWebResponse)oRequest.GetResponse();

                // Responses declaring 1048576 bytes or more are skipped; an unknown length,
                // reported as -1, passes the check.
                if (oResponse.StatusCode == HttpStatusCode.OK && oResponse.ContentLength < 1024 * 1024)
                {
                    // Only a gzip Content-Encoding is decompressed, and the text is decoded with
                    // the caller's encoding regardless of any charset the server names.
                    if (oResponse.ContentEncoding != null && oResponse.ContentEncoding.Equals("gzip", StringComparison.InvariantCultureIgnoreCase))
                        oSR = new StreamReader(
                                            new GZipStream(oResponse.GetResponseStream(), CompressionMode.Decompress),
                                            encoding
                                        );
                    else
                        oSR = new StreamReader(oResponse.GetResponseStream(), encoding);

                    string html = oSR.ReadToEnd();

                    return html;

                }
            }
            catch
            {

            }
            finally
            {
                // Runs after both the return inside try and the fall-through, so the response and
                // reader are closed before the text or the empty string reaches the caller.
                if (oResponse != null)
                {
                    oResponse.Close();
                    oResponse = null;
                }
                if (oSR != null)
                    oSR.Close();
                if (oRequest != null)
                    oRequest = null;
            }

            return String.Empty;
        }
        #endregion

        #region //发送数据

        /// <summary>
        /// 发送数据的具体函数
        /// </summary>
        void UploadData_Thread()
        {
            // CreateHeader must run first, because it derives _webhost, _host, _port and _spath
            // from Url, and the rest of this method uses them.
            CreateHeader();
            byte[] buf = null;
            byte[] send = null;
            if (_useproxy)
                _spath = "http://" + _webhost + _spath;
            // For a GET to "/p" the request is "GET /p HTTP/1.1\r\n", the header lines, then an
            // empty line. A POST puts PostData directly after that empty line.
            string header = _method + SPACE + _spath + SPACE + "HTTP/1.1" + RN;
            header += _header;
            if (_method == "POST")
            {
                header += RN + _postdata;
            }
            else
            {
                header += RN;
            }

            // The whole request, body included, is encoded with Encod.
            send = _encod.GetBytes(header);

            string result = "";
            int contentLength = -1;
            bool completed = false;
            int recv = 0;
            IPEndPoint ipEnd = null;
            Stream netstream = null;

            // An IPv4 TCP socket; only the first resolved address is tried.
            Socket sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            if (_useproxy)
            {
                Console.WriteLine("User Proxy");
                IPAddress ips = IPAddress.Parse(_proxyhost);
                ipEnd = new IPEndPoint(ips, _proxyport);
            }
            else
            {
                IPHostEntry ihe;
                IPAddress ia;
                // Name resolution is tried three times, waiting 50 s and then 100 s between tries.
                // If all three fail, the worker stores the one-byte 0 marker and signals
                // completion.
                try
                {
                    ihe = Dns.GetHostEntry(_host);
                    ia = ihe.AddressList[0];
                }
                catch
                {
                    Thread.Sleep(50000);
                    try
                    {
                        ihe = Dns.GetHostEntry(_host);
                        ia = ihe.AddressList[0];
                    }
                    catch
                    {
                        Thread.Sleep(100000);

                        try
                        {
                            ihe = Dns.GetHostEntry(_host);
                            ia = ihe.AddressList[0];
                        }
                        catch
                        {
                            sock.Close();
                            acceptbuffer = new Byte[1];
                            acceptbuffer[0] = 0;
                            _complete = true;
                            return;
                        }
                    }
                }
                ipEnd = new IPEndPoint(ia, _port);
            }

            try
            {
                sock.Connect(ipEnd);
                netstream = new NetworkStream(sock);
                if (_ssl)
                {
                    // For https, the network stream is wrapped in TLS and authenticated against
                    // _host, the name without the port.
                    SslStream ssl = new SslStream(netstream);
                    ssl.AuthenticateAsClient(_host);
                    netstream = ssl;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("连接" + _host + "失败，原因：" + e.ToString());
                sock.Close();
                // Each early exit sets the same marker and _complete, so UploadData stops polling
                // instead of waiting for the timeout.
                acceptbuffer = new Byte[1];
                acceptbuffer[0] = 0;
                _complete = true;
                return;
            }
            try
            {
                netstream.Write(send, 0, send.Length);
            }
            catch
            {
                Console.WriteLine("发送数据失败");
                sock.Close();
                acceptbuffer = new Byte[1];
                acceptbuffer[0] = 0;
                _complete = true;
                return;
            }
            // Reset because GetCookieID and body extraction rely on the _ahl of this response, not
            // the previous one.
            _ahl = 0;
            Byte[] retbuf = new Byte[1024];
            int retn = 0;
            completed = false;
            try
            {
                while (true)
                {
                    // Stops before reading again once the body is known to be complete. With
                    // Content-Length 523 and a 200-byte header, the loop ends when buf holds at
                    // least 723 bytes; a detected final chunk or a closed connection also ends it.
                    if (buf != null)
                    {
                        int bmlen = buf.Length;
                        if ((bmlen - _ahl >= contentLength && contentLength > -1) || completed)
                        {
                            break;
                        }
                    }
                    recv = netstream.Read(retbuf, 0, retbuf.Length);
                    if (recv <= 0)
                    {
                        break;
                    }
                    else
                    {
                        // Running total of bytes received, which becomes the new size of buf.
                        retn += recv;
                        //将接收到的数据写入数组
                        byte[] tempd = buf;
                        if (tempd != null)
                        {
                            // buf is reallocated on each read, with the old bytes copied in front
                            // of the new ones, so it always holds the full response received so
                            // far.
                            buf = new Byte[retn];
                            try
                            {
                                for (int j = 0; j < tempd.Length; j++)
                                {
                                    buf[j] = tempd[j];
                                }
                                for (int j = tempd.Length; j < retn; j++)
                                {
                                    buf[j] = retbuf[j - tempd.Length];
                                    // Looks in the new bytes for CR LF, '0', CR LF, CR LF, the
                                    // final zero-size chunk of chunked transfer coding. This marks
                                    // the end of a response that carries no Content-Length.
                                    if (retbuf.Length >= j - tempd.Length + 7)
                                    {
                                        try
                                        {
                                            if (retbuf[j - tempd.Length] == 13
                                            && retbuf[j - tempd.Length + 1] == 10
                                            && retbuf[j - tempd.Length + 2] == 48
                                            && retbuf[j - tempd.Length + 3] == 13
                                            && retbuf[j - tempd.Length + 4] == 10
                                            && retbuf[j - tempd.Length + 5] == 13
                                            && retbuf[j - tempd.Length + 6] == 10)
                                            {
                                                completed = true;
                                            }
                                        }
                                        catch
                                        {

                                        }
                                    }

                                }
                                // Until the header end is found, the whole accumulated buffer is
                                // rescanned, which catches a header that spans several reads.
                                if (_ahl == 0)
                                {
                                    for (int kk = 0; kk < buf.Length; kk++)
                                    {
                                        if (kk + 3 < buf.Length)
                                        {
                                            if (buf[kk] == 13 && buf[kk + 1] == 10
                                                      && buf[kk + 2] == 13 && buf[kk + 3] == 10
                                                      && _ahl == 0
                                                      )
                                            {
                                                // _ahl points just past the empty line; the header
                                                // part is decoded as UTF-8 here only to find
                                                // Content-Length.
                                                _ahl = kk + 4;
                                                result = Encoding.UTF8.GetString(buf, 0, kk + 4);

                                                if (result.IndexOf("Content-Length: ", StringComparison.OrdinalIgnoreCase) > -1)
                                                {
                                                    int index = result.IndexOf("Content-Length: ", StringComparison.OrdinalIgnoreCase);
                                                    string lengthText = result.Substring(index);
                                                    index = lengthText.IndexOf("\r");
                                                    // "Content-Length: " is 16 characters, so
                                                    // "Content-Length: 523\r\n" leaves "523" and
                                                    // contentLength becomes 523. A value that does not
                                                    // parse throws into the surrounding catch, leaving
                                                    // contentLength at -1.
                                                    lengthText = lengthText.Substring(16, index - 16);
                                                    contentLength = Int32.Parse(lengthText);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {

                            }
                        }
                        else//如果数组尚未赋值
                        {
                            // First read: buf takes exactly the received bytes, and the same
                            // terminator and header-end scans run inline.
                            buf = new Byte[recv];
                            for (int i = 0; i < recv; i++)
                            {
                                try
                                {
                                    buf[i] = retbuf[i];
                                    if (i + 6 < recv && retbuf[i] == 13 && retbuf[i + 1] == 10 && retbuf[i + 2] == 48
                                        && retbuf[i + 3] == 13 && retbuf[i + 4] == 10 && retbuf[i + 5] == 13 && retbuf[i + 6] == 10)
                                    {
                                        completed = true;
                                    }
                                    if (i + 3 < retbuf.Length)
                                    {
                                        if (retbuf[i] == 13 && retbuf[i + 1] == 10
                                          && retbuf[i + 2] == 13 && retbuf[i + 3] == 10
                                          && _ahl == 0)
                                        {
                                            _ahl = i + 4;
                                            result = Encoding.UTF8.GetString(retbuf, 0, i + 4);
                                            if (result.IndexOf("Content-Length: ", StringComparison.OrdinalIgnoreCase) > -1)
                                            {
                                                int index = result.IndexOf("Content-Length: ", StringComparison.OrdinalIgnoreCase);
                                                string lengthText = result.Substring(index);
                                                index = lengthText.IndexOf("\r");
                                                lengthText = lengthText.Substring(16, index - 16);
                                                contentLength = Int32.Parse(lengthText);
                                            }
                                        }
                                    }
                                }
                                catch
                                {

                                }
                            }
                        }

                        Thread.Sleep(1);
                    }
                }
            }
            catch (Exception ee)
            {
                // A read error ends the loop, but whatever arrived so far is still processed
                // below.
                Console.WriteLine(ee.ToString());
                sock.Close();
            }

            sock.Close();
            if (buf != null)
            {
                try
                {
                    //判断请求Cookie得到返回的Cookie字符串
                    GetCookieID(buf);
                    // Marks that a response arrived, so the next CreateHeader starts again from
                    // the default header plus the fresh cookie.
                    _headerflag = true;//选择新Cookie

                    try
                    {
                        // Copies everything after the header into acceptbuffer, the array the
                        // caller receives. Chunk-size lines of a chunked response remain in it.
                        acceptbuffer = new Byte[buf.Length - this._ahl];
                        for (int i = 0; i < acceptbuffer.Length; i++)
                        {
                            acceptbuffer[i] = buf[i + this._ahl];
                        }
                    }
                    catch
                    {

                    }

                    if (_unzip)
                    {
                        byte[] temp;
                        temp = acceptbuffer;
                        int startIndex = 0;
                        try
                        {
                            for (int i = 0; i < acceptbuffer.Length; i++)
                            {
                                // The first byte equal to 31, the first byte of a gzip header,
                                // marks where the compressed data begins. Bytes before it are cut
                                // off, and if none is found the whole body is used.
                                if (acceptbuffer[i] == 31)
                                {
                                    startIndex = i;
                                    break;
                                }

                            }

                            if (startIndex > 0)
                            {
                                temp = new byte[acceptbuffer.Length - startIndex];
                                for (int i = 0; i < temp.Length; i++)
                                {
                                    temp[i] = acceptbuffer[i + startIndex];
                                }
                            }
                        }
                        catch
                        {

                        }

                        System.IO.MemoryStream ms = new System.IO.MemoryStream(temp, 0, temp.Length);
                        System.IO.Stream stream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(ms);
                        System.IO.StreamReader sr = new System.IO.StreamReader(stream, _encod);
                        // The decompressed bytes are decoded and re-encoded with Encod, so the
                        // caller receives text bytes in that encoding.
                        acceptbuffer = _encod.GetBytes(sr.ReadToEnd());
                    }
                }
                catch
                {
                    // Any failure after receipt, including a failed decompression, replaces the
                    // result with the marker.
                    acceptbuffer = new Byte[1];
                    acceptbuffer[0] = 0;
                }
            }
            // Set last, so the polling thread sees completion only after acceptbuffer holds the
            // final result.
            _complete = true;
        }

        /// <summary>
        /// Written by the worker thread and read by UploadData after _complete is set.
        /// </summary>
        Byte[] acceptbuffer;
        int _timeout;

        /// <summary>
        /// Blocks the caller: starts the worker, then checks every 10 ms whether it has finished or
        /// whether more than Timeout ms have passed.
        /// </summary>
        public byte[] UploadData()
        {
            _complete = false;

            Thread thread = new Thread(new ThreadStart(UploadData_Thread));
            thread.Start();

            DateTime createTime = DateTime.Now;

            long passTicks = 0;

            while (true)
            {
                // Elapsed wall time in milliseconds. With Timeout 20000, the method returns once
                // more than 20000 ms have passed since the worker started.
                passTicks = DateTime.Now.Ticks - createTime.Ticks;
                if (passTicks / TimeSpan.TicksPerMillisecond > _timeout)
                {
                    _complete = true;

                    acceptbuffer = new Byte[1];
                    acceptbuffer[0] = 0;
                    try
                    {
                        // On timeout the marker is returned and the worker is asked to abort; any
                        // exception from Abort is ignored.
                        thread.Abort();
                    }
                    catch
                    {

                    }
                    return acceptbuffer;
                }
                if (_complete)
                {
                    break;
                }

                Thread.Sleep(10);
            }
            try
            {
                // The worker has already finished here; the abort attempt and any exception it
                // raises are ignored.
                thread.Abort();
            }
            catch
            {

            }
            return acceptbuffer;
        }
        #endregion

        #region //取Cookie
        /// <summary>
        /// 用此方法取头部的Cookie值
        /// </summary>
        /// <param name="buf"></param>
        private void GetCookieID(byte[] buf)
        {
            // Collects every Set-Cookie name=value pair from the header part of buf into one
            // string joined by "; ", dropping the attributes after the first ';'.
            try
            {
                string last = _cookie;
                _cookie = "";
                if (buf != null)
                {
                    // Only the first _ahl bytes are decoded, with Encod; with _ahl 0 nothing is
                    // parsed and the previous cookie is kept.
                    string Strbuf = _encod.GetString(buf, 0, this._ahl);
                    string cookiePair;
                    string setCookie = "Set-Cookie: ";
                    while (true)
                    {
                        int ind = Strbuf.IndexOf(setCookie);
                        if (ind > -1)
                        {
                            Strbuf = Strbuf.Substring(ind + setCookie.Length, Strbuf.Length - ind - setCookie.Length);
                            // Example: "Set-Cookie: a=1; path=/\r\nSet-Cookie: b=2\r\n" yields
                            // "a=1" and then "b=2", so _cookie becomes "a=1; b=2". The search for
                            // the header name is case-sensitive.
                            ind = Strbuf.IndexOfAny(new char[] { ';', '\r' });

                            cookiePair = Strbuf.Substring(0, ind);
                            Strbuf = Strbuf.Substring(ind);

                            if (cookiePair.Length > 0)
                            {
                                if (_cookie != "")
                                {
                                    _cookie = _cookie + "; " + cookiePair;
                                }
                                else
                                {
                                    _cookie = cookiePair;
                                }
                            }
                        }
                        else
                        {
                            break;
                        }
                        Thread.Sleep(1);
                    }
                    // When the response set no cookie, the value sent with the request is kept.
                    if (_cookie == "")
                    {
                        _cookie = last;
                    }
                }
            }
            catch
            {

                // Any exception while parsing clears the cookie entirely.
                _cookie = "";
            }
        }
        #endregion

        #region 发送HTTP的GET请求
        /// <summary>
        /// 发送HTTP的GET请求
        /// </summary>
        /// <param name="url">要访问的URL</param>
        /// <param name="cookies">附带上传的Cookies值，多个值之间需要使用分号分隔</param>        
        /// <param name="encoding">发送和接收消息时的编码方式</param>
        /// <returns></returns>
        public string GetHtml_Get(string url, string cookies, Encoding encoding)
        {
            // A null or empty url returns an empty string without making a request.
            string result = "";
            if (!String.IsNullOrEmpty(url))
            {
                try
                {
                    // Sets the process-wide limit on concurrent connections per host, which
                    // affects every later HttpWebRequest in the application.
                    ServicePointManager.DefaultConnectionLimit = 100;
                    HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                    myHttpWebRequest.KeepAlive = false;
                    myHttpWebRequest.Timeout = 30000;
                    myHttpWebRequest.Headers.Set("Pragma", "no-cache");
                    if (!String.IsNullOrEmpty(cookies))
                    {
                        // The caller's cookie string is trimmed and sent as a raw header, without
                        // parsing.
                        myHttpWebRequest.Headers.Add("cookie:" + cookies.Trim());
                    }

                    using (HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse())
                    {
                        Stream receiveStream = myHttpWebResponse.GetResponseStream();
                        StreamReader readerOfStream = new StreamReader(receiveStream, encoding);
                        result = readerOfStream.ReadToEnd();
                    }
                }
                catch (Exception ex)
                {
                    // Failures surface as a plain Exception carrying only the original message.
                    throw new Exception(ex.Message);
                }
            }

            return result;
        }
        #endregion

        #region 发送HTTP的Post请求
        /// <summary>
        /// 发送Post请求
        /// </summary>
        /// <param name="Url">请求URL</param>
        /// <param name="postDataStr">Post时通过表单提交的数据</param>
        /// <returns>返回请求的响应</returns>
        public string SendDataByPost(string Url, string postDataStr, string cookies)
        {
            // Unlike the other helpers, this one does not catch exceptions.
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(Url);
            if (!String.IsNullOrEmpty(cookies))
            {
                myHttpWebRequest.Headers.Add("cookie:" + cookies.Trim());
            }
            myHttpWebRequest.Method = "POST";
            myHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
            // The length is counted in GB2312, the same encoding the writer uses below, so the
            // declared size matches the bytes written.
            myHttpWebRequest.ContentLength = System.Text.Encoding.GetEncoding("gb2312").GetByteCount(postDataStr);

            Stream myRequestStream = myHttpWebRequest.GetRequestStream();
            StreamWriter myStreamWriter = new StreamWriter(myRequestStream, System.Text.Encoding.GetEncoding("gb2312"));
            myStreamWriter.Write(postDataStr);
            myStreamWriter.Close();


            using (HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse())
            {
                Stream myResponseStream = myHttpWebResponse.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream, System.Text.Encoding.GetEncoding("utf-8"));
                // The first line of the response is read and discarded, so only the text after it
                // is returned.
                string retString = myStreamReader.ReadLine();
                string ret2 = myStreamReader.ReadToEnd();//增加一行
                myStreamReader.Close();
                myResponseStream.Close();

                return ret2;
            }
        }

        #endregion

        #region 发送HTTP的Get请求
        /// <summary>
        /// 发送Get请求
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="postDataStr">必须是字符串的形式(变量=值)，否则会出错</param>
        /// <returns></returns>
        public string SendDataByGET(string Url, string postDataStr, ref CookieContainer cookie)
        {
            // "?" is omitted only when postDataStr is exactly empty; a null value still appends a
            // bare "?".
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(Url + (postDataStr == "" ? "" : "?") + postDataStr);
            // cookie must not be null. An empty container is replaced by a fresh one handed back
            // through ref; otherwise the caller's container is used, so cookies set by responses
            // accumulate in it for later calls.
            if (cookie.Count == 0)
            {
                myHttpWebRequest.CookieContainer = new CookieContainer();
                cookie = myHttpWebRequest.CookieContainer;
            }
            else
            {
                myHttpWebRequest.CookieContainer = cookie;
            }
            myHttpWebRequest.Method = "GET";
            myHttpWebRequest.ContentType = "text/html;charset=UTF-8";

            using (HttpWebResponse myHttpWebResponse = (HttpWebResponse)myHttpWebRequest.GetResponse())
            {
                Stream myResponseStream = myHttpWebResponse.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));
                string retString = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();

                return retString;
            }
        }
        #endregion
        #endregion
    }
}

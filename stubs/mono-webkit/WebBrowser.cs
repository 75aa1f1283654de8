// Stand-in for the browser engine behind System.Windows.Forms.WebBrowser under Mono, where no engine
// runs on this machine. Mono.WebBrowser loads the assembly "mono-webkit" and creates
// Mono.WebKit.WebBrowser when MONO_BROWSER_ENGINE=webkit. It draws nothing: navigating fetches the
// page over HTTP with the engine's own cookie jar, then raises the load events so that the control's
// Document is ready with its address, the body's HTML and the body's text. A page that can't be
// fetched becomes a document whose body says so. Members that nothing calls have the plainest body.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

#pragma warning disable 67 // events of the interfaces that the stand-in never raises

namespace Mono.WebKit
{
    public class WebBrowser : IWebBrowser, INavigation
    {
        /// <summary>
        /// The cookies that replies set, kept for the whole process as a browser keeps them.
        /// </summary>
        public static readonly CookieContainer Cookies = new CookieContainer();

        private Document document;

        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseClick;
        public event NodeEventHandler MouseDoubleClick;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseUp;
        public event EventHandler Focus;
        public event CreateNewWindowEventHandler CreateNewWindow;
        public event AlertEventHandler Alert;
        public event LoadStartedEventHandler LoadStarted;
        public event LoadCommitedEventHandler LoadCommited;
        public event ProgressChangedEventHandler ProgressChanged;
        public event LoadFinishedEventHandler LoadFinished;
        public event StatusChangedEventHandler StatusChanged;
        public event SecurityChangedEventHandler SecurityChanged;
        public event ContextMenuEventHandler ContextMenuShown;
        public event NavigationRequestedEventHandler NavigationRequested;

        public bool Initialized { get { return true; } }
        public IWindow Window { get { return null; } }
        public IDocument Document { get { return document; } }
        public bool Offline { get; set; }
        public INavigation Navigation { get { return this; } }

        public bool Load(IntPtr handle, int width, int height) { return true; }
        public void Shutdown() { }
        public void FocusIn(FocusOption focus) { }
        public void FocusOut() { }
        public void Activate() { }
        public void Deactivate() { }
        public void Resize(int width, int height) { }
        public void Render(byte[] data) { }
        public void Render(string html) { }
        public void Render(string html, string uri, string contentType) { }
        public void ExecuteScript(string script) { }

        /// <summary>
        /// No history is kept: CanGoBack, CanGoForward and HistoryCount stay false, false and 0
        /// however many pages load, whereas a browser records each page it visits.
        /// </summary>
        public bool CanGoBack { get { return false; } }
        public bool CanGoForward { get { return false; } }
        public int HistoryCount { get { return 0; } }
        public bool Back() { return false; }
        public bool Forward() { return false; }
        public void Home() { }
        public void Reload() { }
        public void Reload(ReloadOption option) { }
        public void Stop() { }
        public void Go(int index) { }
        public void Go(int index, bool relative) { }
        public void Go(string url, LoadFlags flags) { Go(url); }

        /// <summary>
        /// Starts loading: the page is fetched on a worker thread, and the document is handed over on
        /// the caller's thread (the UI thread) when its message loop runs.
        /// </summary>
        public void Go(string url)
        {
            SynchronizationContext caller = SynchronizationContext.Current;
            if (LoadStarted != null)
            {
                LoadStarted(this, new LoadStartedEventArgs(url, null));
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                Document page = Fetch(url);
                SendOrPostCallback finish = delegate
                {
                    document = page;
                    if (LoadCommited != null)
                    {
                        LoadCommited(this, new LoadCommitedEventArgs(url));
                    }
                    if (LoadFinished != null)
                    {
                        LoadFinished(this, new LoadFinishedEventArgs(url));
                    }
                };
                if (caller != null)
                {
                    caller.Post(finish, null);
                }
                else
                {
                    finish(null);
                }
            });
        }

        private static Document Fetch(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.CookieContainer = Cookies;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return new Document(url, reader.ReadToEnd());
                }
            }
            catch (System.Exception e)
            {
                return new Document(url, "<html><body><h1>无法访问此页面</h1><p>" + WebUtility.HtmlEncode(url + ": " + e.Message) + "</p></body></html>");
            }
        }
    }

    public class Node : INode
    {
        public event NodeEventHandler Click;
        public event NodeEventHandler DoubleClick;
        public event NodeEventHandler KeyDown;
        public event NodeEventHandler KeyPress;
        public event NodeEventHandler KeyUp;
        public event NodeEventHandler MouseDown;
        public event NodeEventHandler MouseEnter;
        public event NodeEventHandler MouseLeave;
        public event NodeEventHandler MouseMove;
        public event NodeEventHandler MouseOver;
        public event NodeEventHandler MouseUp;
        public event NodeEventHandler OnFocus;
        public event NodeEventHandler OnBlur;

        public IAttributeCollection Attributes { get { return null; } }
        public INodeList ChildNodes { get { return null; } }
        public INode FirstChild { get { return null; } }
        public INode LastChild { get { return null; } }
        public string LocalName { get { return null; } }
        public INode Next { get { return null; } }
        public IDocument Owner { get { return null; } }
        public INode Parent { get { return null; } }
        public INode Previous { get { return null; } }
        public NodeType Type { get { return NodeType.Element; } }
        public string Value { get; set; }
        public IntPtr AccessibleObject { get { return IntPtr.Zero; } }

        public INode InsertBefore(INode newChild, INode refChild) { return null; }
        public INode ReplaceChild(INode newChild, INode oldChild) { return null; }
        public INode RemoveChild(INode child) { return null; }
        public INode AppendChild(INode child) { return null; }
        public void FireEvent(string eventName) { }
        public void AttachEventHandler(string eventName, EventHandler handler) { }
        public void DetachEventHandler(string eventName, EventHandler handler) { }
        public void AttachEventHandler(string eventName, Delegate handler) { }
        public void DetachEventHandler(string eventName, Delegate handler) { }
    }

    public class Document : Node, IDocument
    {
        private readonly string url;
        private readonly Element body;

        /// <summary>
        /// A loaded page: its address and its HTML, whose body (or the whole page where it has no
        /// body tag) becomes the body element.
        /// </summary>
        public Document(string url, string html)
        {
            this.url = url;
            Match match = Regex.Match(html, "<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            body = new Element(match.Success ? match.Groups[1].Value : html);
        }

        public event EventHandler LoadStopped;

        public IElement Active { get { return null; } }
        public string ActiveLinkColor { get; set; }
        public IElementCollection Anchors { get { return null; } }
        public IElementCollection Applets { get { return null; } }
        public string Background { get; set; }
        public string BackColor { get; set; }
        public IElement Body { get { return body; } }
        public string Charset { get; set; }
        /// <summary>
        /// This is a plain property with no link to the Cookies jar; in a browser, document.cookie
        /// reads and writes the page's cookies that are not HttpOnly.
        /// </summary>
        public string Cookie { get; set; }
        /// <summary>
        /// This gives the body element, whereas in a browser DocumentElement is the page's root
        /// html element.
        /// </summary>
        public IElement DocumentElement { get { return body; } }
        public IDocumentType DocType { get { return null; } }
        public string Domain { get { return null; } }
        public string ForeColor { get; set; }
        public IElementCollection Forms { get { return null; } }
        public IElementCollection Images { get { return null; } }
        public IDOMImplementation Implementation { get { return null; } }
        public string LinkColor { get; set; }
        public IElementCollection Links { get { return null; } }
        public IStylesheetList Stylesheets { get { return null; } }
        /// <summary>
        /// Title is not taken from the page's title tag as a browser would take it: the head is
        /// dropped at load, so Title stays null until it is set.
        /// </summary>
        public string Title { get; set; }
        public string Url { get { return url; } }
        public string VisitedLinkColor { get; set; }
        public IWindow Window { get { return null; } }

        public IAttribute CreateAttribute(string name) { return null; }
        public IElement CreateElement(string tagName) { return null; }
        public IElement GetElementById(string id) { return null; }
        public IElement GetElement(int x, int y) { return null; }
        public IElementCollection GetElementsByTagName(string id) { return null; }
        public void Write(string text) { }
        public string InvokeScript(string script) { return null; }
    }

    public class Element : Node, IElement
    {
        public Element(string html)
        {
            InnerHTML = html;
        }

        public IElementCollection All { get { return null; } }
        public IElementCollection Children { get { return null; } }
        public int ClientWidth { get { return 0; } }
        public int ClientHeight { get { return 0; } }
        public int ScrollHeight { get { return 0; } }
        public int ScrollWidth { get { return 0; } }
        public int ScrollLeft { get; set; }
        public int ScrollTop { get; set; }
        public int OffsetHeight { get { return 0; } }
        public int OffsetWidth { get { return 0; } }
        public int OffsetLeft { get { return 0; } }
        public int OffsetTop { get { return 0; } }
        public IElement OffsetParent { get { return null; } }
        public string InnerHTML { get; set; }
        public string OuterText { get; set; }
        public string OuterHTML { get; set; }
        public string Style { get; set; }
        public int TabIndex { get; set; }
        public string TagName { get { return "BODY"; } }
        public bool Disabled { get; set; }
        public Stream ContentStream { get { return null; } }

        /// <summary>
        /// The text a reader sees: the HTML without scripts, styles and tags, entities decoded.
        /// </summary>
        public string InnerText
        {
            get
            {
                // Tags are only deleted, so block elements get no line breaks: "<p>a</p><p>b</p>"
                // reads "ab", where a browser's innerText puts the two on separate lines.
                string text = Regex.Replace(InnerHTML, "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                return WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            }
            set { InnerHTML = WebUtility.HtmlEncode(value); }
        }

        public IElement AppendChild(IElement child) { return null; }
        public void Blur() { }
        public void Focus() { }
        public bool HasAttribute(string name) { return false; }
        public string GetAttribute(string name) { return null; }
        public IElementCollection GetElementsByTagName(string id) { return null; }
        public void ScrollIntoView(bool alignWithTop) { }
        public void SetAttribute(string name, string value) { }
    }
}

/*
 * Shows HTML in an embedded web browser and turns clicks on special links in the page into view
 * events. The Text setter loads a new page and marks the view as loading until LoadCompleted
 * fires. Script calls made while loading are held on a background task until that load ends.
 * Navigating cancels link clicks and reads their target as a copy request, a request for more
 * content, or a "target,button" pair. A copy request rebuilds the clipboard's HTML selection as
 * plain text. When a loaded page is too short to scroll, the view raises RequestMore.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Xml.Linq;

using SharpSword;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;

namespace WideMargin.Gui.Wpf
{
    public partial class GenericView : UserControl, IGenericView
    {
        private static readonly int InstalledIEVersion = new System.Windows.Forms.WebBrowser().Version.Major;
        /// <summary>
        /// Caps the emulated browser mode at 10, so an installed major version of 11 still gives
        /// "IE=10" in the header.
        /// </summary>
        private static readonly int IEVersion = InstalledIEVersion > 10 ? 10 : InstalledIEVersion;
        /// <summary>
        /// Swapped in for the literal lowercase "&lt;head&gt;" tag in the Text setter; a page
        /// without that exact tag gets no compatibility header.
        /// </summary>
        private static readonly string IECompatibleHeader = "<head>" +
            "<meta http-equiv=\"X-UA-Compatible\" content=\"IE=" + IEVersion + "\">" +
            "<meta charset=\"utf-8\">";

        [DllImport("urlmon.dll")]
        [PreserveSig]
        [return: MarshalAs(UnmanagedType.Error)]
        private static extern int CoInternetSetFeatureEnabled(
            int FeatureEntry,
            [MarshalAs(UnmanagedType.U4)] int dwFlags,
            bool fEnable);

        const int FEATURE_DISABLE_NAVIGATION_SOUNDS = 21;
        const int SET_FEATURE_ON_PROCESS = 0x00000002;

        /// <summary>
        /// Starts signalled so script calls made before any page load never block; the Text setter
        /// resets it and LoadCompleted sets it again.
        /// </summary>
        private ManualResetEvent _waitForLoad;
        /// <summary>
        /// Volatile because ExecuteScript reads it on the UI thread while load state changes
        /// through browser events.
        /// </summary>
        private volatile bool _loading;

        public event EventHandler<RequestVersificationEventArgs> RequestVersification;

        public event EventHandler<LinkClickedEventArgs<IVerseIdentifier>> VerseLinkClicked;
        public event EventHandler<LinkClickedEventArgs<String>> ActionLinkClicked;
        public event EventHandler<EventArgs> RequestMore;

        public GenericView()
        {
            InitializeComponent();
            _browserControl.Navigating += BrowserControl_Navigating;
            _browserControl.LoadCompleted += BrowserControlLoadCompleted;
            _waitForLoad = new ManualResetEvent(true);
            //Turns off windows auditory feedback
            CoInternetSetFeatureEnabled(FEATURE_DISABLE_NAVIGATION_SOUNDS, SET_FEATURE_ON_PROCESS, true);
        }

        private void BrowserControlLoadCompleted(object sender, NavigationEventArgs e)
        {
            // The flag is cleared before the event is set, so a caller of ExecuteScript that sees
            // _loading false runs its script at once rather than queueing behind a wait.
            _loading = false;
            _waitForLoad.Set();
            
            // If the page doesn't have a scroll bar (i.e. enough content to scroll) then
            // request more content.
            if (!IsScrollbarVisible())
            {
                EventHelper.Fire(RequestMore, this, EventArgs.Empty);
            }
        }

        private bool IsScrollbarVisible()
        {
            // Compares the rendered body height with the control's height; only a body strictly
            // taller than the control counts as scrolling.
            var doc = (mshtml.IHTMLDocument2)_browserControl.Document;
            var bodyHeight = doc.body.offsetHeight;
            if (bodyHeight > _browserControl.ActualHeight) // Scroll bar present
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops footnote markup from copied text; a class value must equal "note" or "notelink"
        /// exactly, so a combined value such as "note x" is kept.
        /// </summary>
        private bool ShouldIncludeElement(XElement element)
        {            
            if (element.Attributes("class").Any())
            {
                var classValue = element.Attributes("class").First().Value;
                if (classValue == "note" || classValue == "notelink")
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A line break follows a BR element, an element whose class is "line" or "firstLine", and
        /// the element with id "heading".
        /// </summary>
        private bool ShouldAppendLine(XElement element)
        {
            if (element.Name == "BR")
            {
                return true;
            }

            if (element.Attributes("class").Any())
            {
                var classValue = element.Attributes("class").First().Value;
                if (classValue == "line" || classValue == "firstLine")
                {
                    return true;
                }
            }

            if (element.Attributes("id").Any())
            {
                var idValue = element.Attributes("id").First().Value;

                // Adds a line break after section heading for readability.
                if (idValue == "heading")
                {
                    return true;
                }
            }

            return false;
        }

        private bool IsVerseNumber(XElement element)
        {
            if (element.Attributes("class").Any())
            {
                var classValue = element.Attributes("class").First().Value;
                if (classValue == "verseNumber")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the tree depth first, keeping text nodes and skipping excluded subtrees. For
        /// example, a verseNumber span holding "3" followed by the text "In the beginning" yields "
        /// 3. In the beginning". Comments and other node types are ignored.
        /// </summary>
        private void ParseHtmlToPlainText(XElement element, StringBuilder builder)
        {
            foreach (var child in element.Nodes())
            {
                if (child.NodeType == System.Xml.XmlNodeType.Element)
                {
                    var childElement = child as XElement;
                    if (ShouldIncludeElement(childElement))
                    {
                        if (IsVerseNumber(childElement))
                        {
                            builder.Append(" ");
                        }
                        ParseHtmlToPlainText(childElement, builder);
                        if (IsVerseNumber(childElement))
                        {
                            builder.Append(". ");
                        }
                        if (ShouldAppendLine(childElement))
                        {
                            builder.AppendLine();
                        }
                    }
                }
                else if (child.NodeType == System.Xml.XmlNodeType.Text)
                {
                    builder.Append(((XText)child).Value);
                }
            }
        }

        private void BrowserControl_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Every navigation is cancelled unless a branch below lets it through, so link clicks
            // never leave the loaded page.
            e.Cancel = true;

            if (e.Uri == null)
            {
                // Navigations with no Uri are let through.
                e.Cancel = false;
                return;
            }

            var target = e.Uri.ToString();
            
            var versificationArgs = new RequestVersificationEventArgs();
            EventHelper.Fire(RequestVersification, this, versificationArgs);
            var versification = versificationArgs.Versification;            
            // Link targets arrive with an "about:" prefix, which is removed before they are
            // matched.
            target = target.Replace("about:", string.Empty);
            
            // Has the user asked to copy?
            if (target == "Copy")
            {
                // The clipboard work is dispatched back to the UI thread from a task, so it runs
                // only after this handler has returned.
                Action checkAction = () =>
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        string htmlText = (string)Clipboard.GetData(DataFormats.Html);
                        if (htmlText == null || htmlText.IndexOf("<BODY") == -1)
                        {
                            // No body to read: the browser's own copy stays on the clipboard.
                            return;
                        }

                        //The Clipboard HTML format may not actually start from "<HTML>",
                        //it is necessary to only get the body of the HTML that actually
                        //contains the content.
                        htmlText = htmlText.Substring(htmlText.IndexOf("<BODY"), htmlText.IndexOf("</BODY>") + 7 - htmlText.IndexOf("<BODY"));
                        // Turns HTML-style BR tags into self-closing ones so the body can be
                        // parsed as XML.
                        htmlText = htmlText.Replace("<BR>", "<BR />");
                        var htmlElement = System.Xml.Linq.XElement.Parse(htmlText);

                        var textBuilder = new StringBuilder();
                        ParseHtmlToPlainText(htmlElement, textBuilder);

                        Clipboard.SetText(textBuilder.ToString());
                    }));
                };
                new System.Threading.Tasks.Task(checkAction).Start();
                return;
            }

            // Has the user requested more?
            if (target == "RequestMore")
            {
                e.Cancel = true;
                EventHelper.Fire(RequestMore, this, EventArgs.Empty);
                return;
            }
            
            // A click target has the form "target,button", e.g. "Gen 1:1,0" gives the target "Gen
            // 1:1" and button 0. A target with no comma is treated as ordinary navigation and
            // allowed.
            var targetParts = target.Split(',');
            if (targetParts.Count() < 2)
            {
                e.Cancel = false;
                return;
            }

            //translate IE mousebuttons to WPF mousebuttons
            var mouseButton = int.Parse(targetParts[1]) + 1;

            IVerseIdentifier identifier;
            if (versification.TryCreateVerseIdentifier(targetParts[0], out identifier))
            {
                // Fire the event.
                var linkClickedArgs = new LinkClickedEventArgs<IVerseIdentifier>(identifier, MapIEMouseButtons(mouseButton));
                // Link events are raised on thread-pool tasks, so their handlers run off the UI
                // thread.
                new System.Threading.Tasks.Task(() => EventHelper.Fire(VerseLinkClicked, this, linkClickedArgs)).Start();
            }
            else
            {
                // Fire the event.
                new System.Threading.Tasks.Task(() => EventHelper.Fire(ActionLinkClicked, this, 
                    new LinkClickedEventArgs<string>(targetParts[0], MapIEMouseButtons(mouseButton)))).Start();
            }
        }

        /// <summary>
        /// Works on the value already raised by one. Tracing a click: an IE value of 1 becomes 2
        /// and maps to 1, a value of 4 becomes 5 and maps to 2, and a value of 0 becomes 1 and
        /// passes through unchanged.
        /// </summary>
        private int MapIEMouseButtons(int button)
        {
            if (button == 5)
            {
                return 2;
            }
            if (button == 2)
            {
                return 1;
            }
            return button;
        }

        /// <summary>
        /// Single quotes are turned into the HTML entity "&amp;#39;" before the markup is handed to
        /// the page's AppendMarkup script.
        /// </summary>
        public void AppendText(string text)
        {
            // Can't handle newlines.
            text = text.Replace(Environment.NewLine, string.Empty)
                .Replace("'", "&#39;");
                
            ExecuteScript("AppendMarkup", text); 
        }

        public string Text
        {
            set
            {
                // The view is marked busy and the wait handle reset before navigation starts, so
                // any ExecuteScript call made in between is queued until LoadCompleted fires.
                _loading = true;
                _waitForLoad.Reset();
                var documentValue = value.Replace("<head>", IECompatibleHeader);
                _browserControl.NavigateToString(documentValue);
            }
        }

        /// <summary>
        /// While a page is loading, a task blocks a pool thread until the load ends and then runs
        /// the script through the dispatcher. Otherwise the script runs at once on the calling
        /// thread.
        /// </summary>
        internal void ExecuteScript(string script, params object[] args)
        {
            if (_loading)
            {
                // Browser is busy loading, do this once it's free
                Action act = () =>
                {
                    _waitForLoad.WaitOne();
                    this.Dispatcher.Invoke(new Action(()=>
                    {_browserControl.InvokeScript(script, args);}));
                };                
                new System.Threading.Tasks.Task(act).Start();
                return;
            }

            _browserControl.InvokeScript(script, args);
        }
    }
}

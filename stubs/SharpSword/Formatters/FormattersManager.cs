// Stand-in for the SharpSword library, which no registry serves: only the members Wide Margin calls.
namespace SharpSword.Formatters
{
    /// <summary>
    /// Hands out the formatters.
    /// </summary>
    public static class FormattersManager
    {
        private static readonly IFormatter html = new HtmlFormatter();

        public static IFormatter Html
        {
            get { return html; }
        }

        /// <summary>
        /// The page around the markup. Its script gives the browser view scrollTo and AppendMarkup,
        /// and turns link clicks, copying and scrolling to the end into navigations to
        /// about:target,button, about:Copy and about:RequestMore. Buttons are sent as old IE
        /// numbers: left 1, middle 4, right 2.
        /// </summary>
        private class HtmlFormatter : IFormatter
        {
            public string Header()
            {
                return "<html><head><script type='text/javascript'>" +
                    "function scrollTo(id) { var anchor = document.getElementsByName(id)[0]; if (anchor) { anchor.scrollIntoView(); } }" +
                    "function AppendMarkup(markup) { document.body.insertAdjacentHTML('beforeEnd', markup); }" +
                    "function go(target) { window.location.href = 'about:' + target; }" +
                    "document.onclick = function () { return false; };" +
                    "document.onmouseup = function (e) { e = e || window.event; var link = e.target || e.srcElement;" +
                    " while (link && !link.href) { link = link.parentNode; }" +
                    " if (link) { go(link.getAttribute('href') + ',' + [0, 1, 4, 2][e.which]); } };" +
                    "document.oncopy = function () { setTimeout(function () { go('Copy'); }, 0); };" +
                    "window.onscroll = function () { var root = document.documentElement;" +
                    " if ((root.scrollTop || document.body.scrollTop) + root.clientHeight >= root.scrollHeight) { go('RequestMore'); } };" +
                    "</script></head><body>";
            }

            public string Footer()
            {
                return "</body></html>";
            }
        }
    }
}

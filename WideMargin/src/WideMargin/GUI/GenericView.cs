/*
 * Turns a small HTML-like markup into plain text in a GTK text buffer, remembering where links and
 * anchors fall as character offsets so that later clicks and scroll requests can be matched to
 * them. AppendText walks the string, inserting the text between tags and pushing each opening tag
 * on a stack. A closing tag pops the latest open tag, and ApplyTag makes it a link, an anchor or a
 * bold verse number. A click becomes a buffer offset that ActivateLink looks up among the links,
 * and the owner's versification, got through RequestVersification, decides which click event is
 * raised.
 */
using System;
using System.Collections.Generic;
using Gtk;
using SharpSword;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;

namespace WideMargin.GUI
{
    /// <summary>
    /// Shows markup in a text view, each tag read with XmlTag: links (a href), anchors (a name),
    /// verse numbers (span class='verseNumber') and line breaks (br).
    /// </summary>
    public class GenericView : VBox, IGenericView
    {
        #region Constructor

        public GenericView ( )
        {
            _textView = new TextView ( );
            _textView.Editable = false;
            _textView.CursorVisible = false;
            _textView.WrapMode = WrapMode.Word;
            _textView.ButtonReleaseEvent += HandleTextViewButtonReleaseEvent;
            _buffer = _textView.Buffer;
            _linkTag = new TextTag ( "link" );
            _linkTag.Underline = Pango.Underline.Single;
            _linkTag.Foreground = "blue";
            _buffer.TagTable.Add ( _linkTag );
            _verseNumberTag = new TextTag ( "verseNumber" );
            _verseNumberTag.Weight = Pango.Weight.Bold;
            _buffer.TagTable.Add ( _verseNumberTag );
            // The scroll mark starts at the buffer start; ScrollToAnchor moves it to an anchor's
            // offset before scrolling.
            _scrollMark = _buffer.CreateMark ( null, _buffer.StartIter, true );
            _scrolledWindow = new ScrolledWindow ( );
            _scrolledWindow.SetPolicy ( PolicyType.Automatic, PolicyType.Automatic );
            _scrolledWindow.Add ( _textView );
            PackStart ( _scrolledWindow, true, true, 0 );
        }
        #endregion

        #region IGenericView implementation

        public event EventHandler<LinkClickedEventArgs<IVerseIdentifier>> VerseLinkClicked;

        public event EventHandler<LinkClickedEventArgs<string>> ActionLinkClicked;

        public event EventHandler<RequestVersificationEventArgs> RequestVersification;

        public string Text
        {
            set
            {
                // Setting Text starts again from the top and clears the recorded links and
                // anchors, because their offsets point into the old buffer and would match the
                // wrong characters in the new text.
                _scrolledWindow.Vadjustment.Value = 0;
                _buffer.Text = string.Empty;
                _links.Clear ( );
                _anchors.Clear ( );
                AppendText ( value );
            }
        }

        public void AppendText (string text)
        {
            // Insert advances this iterator past what it inserts, so end.Offset is always the
            // offset where the next text lands and where a tag opens or closes.
            TextIter end = _buffer.EndIter;
            Stack<XmlTag> openTags = new Stack<XmlTag> ( );
            int index = 0;
            while ( index < text.Length )
            {
                // With no '<' left, the rest of the string is treated as plain text and the loop
                // ends after inserting it.
                int tagStart = text.IndexOf ( '<', index );
                if ( tagStart == -1 )
                {
                    tagStart = text.Length;
                }
                _buffer.Insert ( ref end, text.Substring ( index, tagStart - index ) );
                if ( tagStart == text.Length )
                {
                    break;
                }

                int tagEnd = text.IndexOf ( '>', tagStart );
                // Example: for "<a href='x'>Gen</a> 1" in an empty buffer, the tag opens at offset
                // 0, "Gen" moves end to 3, the closing tag gives the link the range 0 to 3, and "
                // 1" follows.
                string tagText = text.Substring ( tagStart + 1, tagEnd - tagStart - 1 );
                index = tagEnd + 1;
                if ( tagText == "br" )
                {
                    _buffer.Insert ( ref end, "\n" );
                }
                else if ( tagText.StartsWith ( "/" ) )
                {
                    // The name after "/" is not read: a closing tag closes the latest open tag, so
                    // tags must nest. Tags still open when the text ends are never applied.
                    XmlTag tag = openTags.Pop ( );
                    tag.EndIndex = end.Offset;
                    ApplyTag ( tag );
                }
                else
                {
                    XmlTag tag = new XmlTag ( tagText );
                    tag.StartingIndex = end.Offset;
                    openTags.Push ( tag );
                }
            }
        }
        #endregion

        /// <summary>
        /// Raises the click of the link at the offset, if one is there: VerseLinkClicked when the
        /// versification makes a verse of its target, else ActionLinkClicked.
        /// </summary>
        public void ActivateLink (int offset, int button)
        {
            // The range is half-open, so the offset just after a link's last character is outside
            // it; the first link in recording order wins.
            XmlTag link = _links.Find ( tag => tag.StartingIndex <= offset && offset < tag.EndIndex );
            if ( link == null )
            {
                return;
            }

            string target = link.Attributes["href"];
            RequestVersificationEventArgs versificationArgs = new RequestVersificationEventArgs ( );
            EventHelper.Fire ( RequestVersification, this, versificationArgs );
            IVerseIdentifier identifier;
            // A target the versification accepts becomes a verse link; anything else, such as a
            // book name, is passed on as plain text.
            if ( versificationArgs.Versification.TryCreateVerseIdentifier ( target, out identifier ) )
            {
                EventHelper.Fire ( VerseLinkClicked, this, new LinkClickedEventArgs<IVerseIdentifier> ( identifier, button ) );
            }
            else
            {
                EventHelper.Fire ( ActionLinkClicked, this, new LinkClickedEventArgs<string> ( target, button ) );
            }
        }

        public void ScrollToAnchor (string name)
        {
            // The name must belong to an anchor recorded from the current text.
            _buffer.MoveMark ( _scrollMark, _buffer.GetIterAtOffset ( _anchors[name] ) );
            // GTK lays the text out when idle, at a higher priority than this.
            GLib.Idle.Add ( ( ) =>
            {
                _textView.ScrollToMark ( _scrollMark, 0, true, 0, 0 );
                return false;
            } );
        }

        void ApplyTag (XmlTag tag)
        {
            string value;
            // The name attribute is checked first, so a tag with both name and href is only an
            // anchor.
            if ( tag.Attributes.TryGetValue ( "name", out value ) )
            {
                // A later anchor with the same name replaces the earlier offset.
                _anchors[value] = tag.StartingIndex;
            }
            else if ( tag.Attributes.TryGetValue ( "href", out value ) )
            {
                _links.Add ( tag );
                _buffer.ApplyTag ( _linkTag, _buffer.GetIterAtOffset ( tag.StartingIndex ), _buffer.GetIterAtOffset ( tag.EndIndex ) );
            }
            else if ( tag.Attributes.TryGetValue ( "class", out value ) && value == "verseNumber" )
            {
                _buffer.ApplyTag ( _verseNumberTag, _buffer.GetIterAtOffset ( tag.StartingIndex ), _buffer.GetIterAtOffset ( tag.EndIndex ) );
            }
        }

        /// <summary>
        /// ConnectBefore runs this ahead of the text view's own release handling.
        /// </summary>
        [GLib.ConnectBefore]
        void HandleTextViewButtonReleaseEvent (object o, ButtonReleaseEventArgs args)
        {
            int x, y;
            // Window coordinates become buffer coordinates, so the click finds the right character
            // even when the view is scrolled.
            _textView.WindowToBufferCoords ( TextWindowType.Widget, (int)args.Event.X, (int)args.Event.Y, out x, out y );
            // The mouse button number is passed on so listeners can treat buttons differently.
            ActivateLink ( _textView.GetIterAtLocation ( x, y ).Offset, (int)args.Event.Button );
        }

        #region Private Fields

        /// <summary>
        /// Protected so subclasses can watch its vertical adjustment.
        /// </summary>
        protected readonly ScrolledWindow _scrolledWindow;
        readonly TextView _textView;
        readonly TextBuffer _buffer;
        readonly TextTag _linkTag;
        readonly TextTag _verseNumberTag;
        readonly TextMark _scrollMark;
        readonly List<XmlTag> _links = new List<XmlTag> ( );
        readonly Dictionary<string, int> _anchors = new Dictionary<string, int> ( );
        #endregion
    }
}

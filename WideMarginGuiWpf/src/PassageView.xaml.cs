/*
 * Shows a passage of verses by building one HTML page and loading it into an inner GenericView. It
 * passes versification requests and verse link clicks from that view on to its own listeners, with
 * itself as the sender. It also raises RequestPrevious and RequestNext from its navigation
 * buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

using SharpSword;
using SharpSword.Formatters;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;

namespace WideMargin.Gui.Wpf
{
    public partial class PassageView : UserControl, IPassageView, IGenericView
    {
        public event EventHandler<EventArgs> RequestNext;
        public event EventHandler<EventArgs> RequestPrevious;

        public PassageView() 
        {
            InitializeComponent();
            _genericView.RequestVersification += GenericViewRequestVersification;
            _genericView.VerseLinkClicked += GenericViewVerseLinkClicked;
        }

        private void GenericViewVerseLinkClicked(object sender, LinkClickedEventArgs<IVerseIdentifier> e)
        {
            // Handlers receive the inner view's event arguments unchanged, only the sender
            // differs.
            EventHelper.Fire(VerseLinkClicked, this, e);
        }

        private void GenericViewRequestVersification(object sender, RequestVersificationEventArgs e)
        {
            EventHelper.Fire(RequestVersification, this, e);
        }

        public void ShowVerses(IEnumerable<IVerse> searchResults)
        {
            // The page is built on the calling thread, and only the browser update is marshalled
            // to the UI thread. Dispatcher.Invoke blocks the caller until the new text has been
            // set.
            StringBuilder passageBuilder = new StringBuilder();    
            IFormatter formatter = FormattersManager.Html;
            passageBuilder.Append(formatter.Header());
            foreach (IVerse verse in searchResults)
            {
                passageBuilder.Append(" ");
                passageBuilder.Append(verse.Contents);
            }
            passageBuilder.Append(formatter.Footer());
            
            this.Dispatcher.Invoke(new Action(()=>
                {_genericView.Text = passageBuilder.ToString();}));
        }

        public void ScrollToVerse(IVerse verse)
        {
            this.Dispatcher.Invoke(new Action(()=>
                {_genericView.ExecuteScript("scrollTo", verse.Identifier.ToString());}));
        }

        public void AppendText(string text)
        {
            throw new NotSupportedException();
        }

        public string Text
        {
            set
            {
                _genericView.Text = value;
            }
        }

        public event EventHandler<LinkClickedEventArgs<IVerseIdentifier>> VerseLinkClicked;

        public event EventHandler<LinkClickedEventArgs<String>> ActionLinkClicked;

        public event EventHandler<RequestVersificationEventArgs> RequestVersification;

        private void PrevButton_Click(object sender, RoutedEventArgs e)
        {
            EventHelper.Fire(RequestPrevious, this, EventArgs.Empty);
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            EventHelper.Fire(RequestNext, this, EventArgs.Empty);
        }
    }
}

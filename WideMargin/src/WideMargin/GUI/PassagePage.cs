/*
 * Adds Previous and Next buttons under the generic view that only raise events, so the listener
 * chooses which chapter to show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Gtk;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;

namespace WideMargin.GUI
{
    /// <summary>
    /// A chapter's verses, with Previous and Next buttons below.
    /// </summary>
    public class PassagePage : GenericView, IPassageView
    {
        public PassagePage ( )
        {
            HBox buttons = new HBox ( );
            Button previousButton = new Button ( "Previous" );
            previousButton.Clicked += (sender, e) => EventHelper.Fire ( RequestPrevious, this, EventArgs.Empty );
            buttons.PackStart ( previousButton, false, false, 0 );
            Button nextButton = new Button ( "Next" );
            nextButton.Clicked += (sender, e) => EventHelper.Fire ( RequestNext, this, EventArgs.Empty );
            buttons.PackEnd ( nextButton, false, false, 0 );
            PackStart ( buttons, false, false, 0 );
        }

        #region IPassageView implementation

        public event EventHandler<EventArgs> RequestNext;

        public event EventHandler<EventArgs> RequestPrevious;

        public void ShowVerses (IEnumerable<IVerse> searchResults)
        {
            // Each verse's Contents is joined with a single space into one markup string that
            // replaces the view's text.
            Text = string.Join ( " ", searchResults.Select ( verse => verse.Contents ) );
        }

        public void ScrollToVerse (IVerse verse)
        {
            // Scrolling works only when a verse's Contents holds an anchor named exactly as its
            // identifier's string.
            ScrollToAnchor ( verse.Identifier.ToString ( ) );
        }
        #endregion
    }
}

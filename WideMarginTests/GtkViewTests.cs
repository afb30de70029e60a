/*
 * Drives the GTK views directly: link activation by character offset in the shown text, filter
 * buttons, scroll reset when text is replaced, and scrolling a passage to a verse.
 */
using System.Linq;
using Gtk;
using WideMargin.Database;
using WideMargin.GUI;
using WideMargin.MVCInterfaces;
using Xunit;

namespace WideMargin.Tests
{
    public class GtkViewTests : GtkTest
    {
        [Fact]
        public void GenericViewShowsLinksAndRaisesTheirClicks()
        {
            var view = new GenericView();
            view.Text = "<a href='John 3:16'>John 3:16</a> <span class='verseNumber'>1</span>text<br><a href='Genesis'>Genesis</a>";
            // The verse-number span adds only its digit and the br becomes a newline, so "Genesis"
            // starts at offset 16.
            Assert.Equal("John 3:16 1text\nGenesis", ShownText(view));
            string clicked = null;
            view.RequestVersification += (sender, e) => e.Versification = BookList.Get();
            view.VerseLinkClicked += (sender, e) => clicked = "verse " + e.LinkTarget + " " + e.Button;
            view.ActionLinkClicked += (sender, e) => clicked = "action " + e.LinkTarget + " " + e.Button;
            // Offset 9 is the space after the first link, so nothing fires; offset 8 is that
            // link's last character.
            view.ActivateLink(9, 1);
            Assert.Null(clicked);
            view.ActivateLink(8, 2);
            Assert.Equal("verse John 3:16 2", clicked);
            // Genesis is refused by the versification, so its link arrives as an action rather
            // than a verse.
            view.ActivateLink(16, 1);
            Assert.Equal("action Genesis 1", clicked);
            // Covers an unquoted href and a class attribute placed before href; offset 7 is the
            // first letter of Leviticus.
            view.Text = "<a href=Exodus class='book'>Exodus</a> <a class='book' href='Leviticus'>Leviticus</a>";
            view.ActivateLink(0, 1);
            Assert.Equal("action Exodus 1", clicked);
            view.ActivateLink(7, 1);
            Assert.Equal("action Leviticus 1", clicked);
        }

        [Fact]
        public void FilteredViewRunsTheFilterItShows()
        {
            var view = new FilteredView();
            string chosen = null;
            view.SetResults("results", new[] { new Filter("Old Testament", () => chosen = "old"), new Filter("New Testament", () => chosen = "new") });
            Click(view, "New Testament");
            Assert.Equal("new", chosen);
        }

        [Fact]
        public void NewTextShowsFromItsStart()
        {
            var view = new FilteredView();
            ShowInWindow(view);
            string chapter = string.Join(" ", Database.GetChapter("Psalms", 119).Select(verse => verse.Contents));
            view.Text = chapter;
            Pump();
            view.MoreResultsRequired += (sender, e) => view.AppendText("more");
            Adjustment adjustment = Find<ScrolledWindow>(view).Single().Vadjustment;
            // Scrolls almost to the bottom, so the new text must reset the position instead of
            // keeping this offset.
            adjustment.Value = adjustment.Upper - adjustment.PageSize - 1;
            Pump();
            view.Text = "new " + chapter;
            Pump();
            Assert.StartsWith("new ", ShownText(view));
            Assert.Equal(0, Find<TextView>(view).Single().VisibleRect.Y);
        }

        [Fact]
        public void PassagePageScrollsToTheAnchor()
        {
            var page = new PassagePage();
            ShowInWindow(page);
            var verses = Database.GetChapter("Psalms", 119).ToList();
            page.ShowVerses(verses);
            // verses[99] is verse 100.
            page.ScrollToVerse(verses[99]);
            Pump();
            var textView = Find<TextView>(page).Single();
            // The +1 skips the space before the number, so the iterator lands on the verse number
            // itself.
            Gdk.Rectangle verse = textView.GetIterLocation(textView.Buffer.GetIterAtOffset(textView.Buffer.Text.IndexOf(" 100 ") + 1));
            Assert.InRange(verse.Y, textView.VisibleRect.Y, textView.VisibleRect.Bottom);
        }
    }
}

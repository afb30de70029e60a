/*
 * Runs the program as Main joins it, the GTK view plus a controller over the shared database, and
 * checks what a user sees: tabs, the bar, tab titles, shown text and buttons. Each test calls
 * Start first, since it creates the view and finds the notebook the helpers read. Widgets are
 * located by type and position through Find, so the helpers expect exactly one Frame, Entry and
 * tab-label Button per tab.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Gtk;
using WideMargin.Controllers;
using WideMargin.GUI;
using Xunit;

namespace WideMargin.Tests
{
    /// <summary>
    /// What a user does, through GTKWideMarginView and the controllers as Main joins them.
    /// </summary>
    public class ProgramTests : GtkTest
    {
        GTKWideMarginView _view;
        Notebook _notebook;

        /// <summary>
        /// Only SearchPage children are kept, so the plus page is left out.
        /// </summary>
        List<SearchPage> Tabs
        {
            get { return _notebook.Children.OfType<SearchPage>().ToList(); }
        }

        SearchPage Tab
        {
            // Indexes Tabs by the notebook's current page, which lines up only while every
            // SearchPage comes before any other page.
            get { return Tabs[_notebook.CurrentPage]; }
        }

        [Fact]
        public void StartShowsOneTabWithTheBooksOnceTheTextIsLoaded()
        {
            Start();
            Assert.True(_view.Editable);
            Assert.Single(Tabs);
            Assert.StartsWith("Genesis\nExodus\n", ShownText(Shown(Tab)));
        }

        [Fact]
        public void ThePlusPageOpensATab()
        {
            Start();
            // Selects the last page, the plus page; Pump delivers the switch so the new tab can be
            // added.
            _notebook.CurrentPage = _notebook.NPages - 1;
            Pump();
            Assert.Equal(2, Tabs.Count);
            // The new tab is selected, at index 1.
            Assert.Equal(1, _notebook.CurrentPage);
        }

        [Fact]
        public void ClosingTheLastTabQuits()
        {
            Start();
            _notebook.CurrentPage = _notebook.NPages - 1;
            CloseTab(Tabs[1]);
            Assert.Single(Tabs);
            // The last close is queued to run inside Application.Run, which returns either when
            // closing ends the loop or when the 5-second guard quits it.
            Application.Invoke(delegate { CloseTab(Tabs[0]); });
            uint guard = GLib.Timeout.Add(5000, () => { Application.Quit(); return false; });
            Application.Run();
            Assert.Empty(Window.ListToplevels().OfType<MainWindow>());
            // If the loop ended before the guard fired, the guard is still pending and is removed
            // here.
            GLib.Source.Remove(guard);
        }

        [Fact]
        public void AReferenceShowsItsChapter()
        {
            Start();
            Tab.ChangeBibleBar("John 3:16");
            Assert.IsType<PassagePage>(Shown(Tab));
            // Verse numbers are shown between spaces.
            Assert.Contains(" 16 ¶ For God so loved", ShownText(Shown(Tab)));
            Assert.Equal("John 3", Title(Tab));
        }

        [Fact]
        public void OtherTextListsTheMatchingVersesOrSaysThereAreNone()
        {
            Start();
            Tab.ChangeBibleBar("love one another");
            Assert.StartsWith("John 13:34 A new commandment", ShownText(Shown(Tab)));
            Tab.ChangeBibleBar("xylophone");
            Assert.Equal("No verses found.", ShownText(Shown(Tab)));
            Tab.ChangeBibleBar("John 22");
            // A chapter past the book's end gets its own message.
            Assert.Equal("John has no chapter 22.", ShownText(Shown(Tab)));
        }

        [Fact]
        public void ScrollingToTheEndAppendsTheNextPage()
        {
            Start();
            Tab.ChangeBibleBar("love");
            Pump();
            // Results come 50 lines at a time; Lines counts newlines.
            Assert.Equal(50, Lines(Shown(Tab)));
            Adjustment adjustment = Find<ScrolledWindow>(Shown(Tab)).Single().Vadjustment;
            adjustment.Value = adjustment.Upper - adjustment.PageSize;
            // No Pump runs after the scroll, so the next page has to be appended while the value
            // changes.
            Assert.Equal(100, Lines(Shown(Tab)));
        }

        [Fact]
        public void TheFirstEditGetsTheBookNames()
        {
            Start();
            Tab.ChangeBibleBar("g");
            // The completion holds all 66 book names after the first edit.
            Assert.Equal(66, Find<Entry>(Tab).Single().Completion.Model.IterNChildren());
        }

        [Fact]
        public void AnEmptyBarShowsTheBooksAndABookLinkOpensItsFirstChapter()
        {
            Start();
            Tab.ChangeBibleBar("love");
            Tab.ChangeBibleBar("");
            var books = (GenericView)Shown(Tab);
            // Button 1 on a book link opens its chapter 1 in this tab and puts the book name in
            // the bar.
            books.ActivateLink(ShownText(books).IndexOf("Exodus"), 1);
            Assert.Equal("Exodus 1", Title(Tab));
            Assert.Equal("Exodus", Bar(Tab));
        }

        [Fact]
        public void FiltersNarrowTheBooksAndTheResultsToATestament()
        {
            Start();
            Click(Shown(Tab), "New Testament");
            Assert.StartsWith("Matthew\n", ShownText(Shown(Tab)));
            // 27 New Testament books, one line each.
            Assert.Equal(27, Lines(Shown(Tab)));
            Tab.ChangeBibleBar("grace");
            Assert.StartsWith("Genesis 6:8 ", ShownText(Shown(Tab)));
            Click(Shown(Tab), "New Testament");
            Assert.StartsWith("Luke 2:40 ", ShownText(Shown(Tab)));
        }

        [Fact]
        public void AVerseLinkOpensItsChapterHereOrWithTheMiddleButtonInANewTab()
        {
            Start();
            Tab.ChangeBibleBar("love one another");
            var results = (GenericView)Shown(Tab);
            // Button 2 opens the chapter in a new tab but leaves the first tab selected.
            results.ActivateLink(ShownText(results).IndexOf("1 John 4:7"), 2);
            Assert.Equal(2, Tabs.Count);
            Assert.Equal(0, _notebook.CurrentPage);
            Assert.Equal("1 John 4", Title(Tabs[1]));
            // Offset 0 is the first result, John 13:34; button 1 opens its chapter here and puts
            // the full reference in the bar.
            results.ActivateLink(0, 1);
            Assert.Equal("John 13", Title(Tab));
            Assert.Equal("John 13:34", Bar(Tab));
        }

        /// <summary>
        /// Previous at Genesis 1 and Next at Revelation 22 stay put; between Malachi 4 and Matthew
        /// 1 the buttons cross into the neighbouring book.
        /// </summary>
        [Theory]
        [InlineData("Genesis 1", "Previous", "Genesis 1")]
        [InlineData("Matthew 1", "Previous", "Malachi 4")]
        [InlineData("Malachi 4", "Next", "Matthew 1")]
        [InlineData("Revelation 22", "Next", "Revelation 22")]
        public void NextAndPreviousCrossBookEnds(string chapter, string button, string shown)
        {
            Start();
            Tab.ChangeBibleBar(chapter);
            Click(Shown(Tab), button);
            Assert.Equal(shown, Title(Tab));
        }

        [Fact]
        public void BackAndForwardWalkTheTabsHistory()
        {
            Start();
            Tab.ChangeBibleBar("John 3");
            Tab.ChangeBibleBar("love");
            Tab.ChangeBibleBar("Genesis 2");
            // Back and forward are the first two buttons Find returns in the tab, so the order of
            // the tab's widgets matters.
            Button back = Find<Button>(Tab).ElementAt(0), forward = Find<Button>(Tab).ElementAt(1);
            back.Click();
            // One step back from Genesis 2 returns to the results for "love".
            Assert.IsType<SearchResultsWidget>(Shown(Tab));
            back.Click();
            Assert.Equal("John 3", Title(Tab));
            Assert.Equal("John 3", Bar(Tab));
            forward.Click();
            forward.Click();
            Assert.Equal("Genesis 2", Title(Tab));
            Assert.Equal("Genesis 2", Bar(Tab));
        }

        [Fact]
        public void AboutShowsTheNameAndVersion()
        {
            Start();
            string shown = null;
            // The variable shown is read just after Activate returns, with no Pump, so this
            // timeout has to fire inside the loop the dialog runs during Activate; it reads the
            // dialog's first label and closes it.
            GLib.Timeout.Add(100, () =>
            {
                var dialog = Window.ListToplevels().OfType<Dialog>().Single();
                shown = Find<Label>(dialog).First().Text;
                dialog.Respond(ResponseType.Close);
                return false;
            });
            // The third button in the tab opens a menu whose single item shows the dialog.
            Find<Button>(Tab).ElementAt(2).Click();
            Window.ListToplevels().SelectMany(Find<MenuItem>).Single().Activate();
            Assert.Equal("Wide Margin 1.0.0.0", shown);
        }

        /// <summary>
        /// Starts the program as Main does, and waits until the text is loaded.
        /// </summary>
        void Start()
        {
            _view = new GTKWideMarginView();
            new WideMarginController(_view, Database);
            // The view starts not editable while the text loads.
            Assert.False(_view.Editable);
            // Polls for at most 1000 rounds of about 10 ms each, pumping GTK events so the view
            // can become editable once loading ends.
            for (int wait = 0; wait < 1000 && !_view.Editable; wait++)
            {
                Pump();
                Thread.Sleep(10);
            }
            // Exactly one MainWindow must be open.
            _notebook = Find<Notebook>(Window.ListToplevels().OfType<MainWindow>().Single()).Single();
        }

        static Widget Shown(SearchPage tab)
        {
            // A tab shows its current view as the child of its single Frame.
            return Find<Frame>(tab).Single().Child;
        }

        static int Lines(Widget view)
        {
            return ShownText(view).Count(character => character == '\n');
        }

        string Title(SearchPage tab)
        {
            // The title is the single label in the notebook's tab label for that page.
            return Find<Label>(_notebook.GetTabLabel(tab)).Single().Text;
        }

        static string Bar(SearchPage tab)
        {
            return Find<Entry>(tab).Single().Text;
        }

        void CloseTab(SearchPage tab)
        {
            // The tab label's single button is its close button.
            Find<Button>(_notebook.GetTabLabel(tab)).Single().Click();
        }
    }
}

/*
 * Drives one tab: text from the Bible bar, a link or a button goes through Navigate into the
 * history, and Show then picks the book list, a chapter, or a text search. Search results are kept
 * whole and sent to the view a page at a time, with more appended as the results view asks for
 * them. The testament filters redraw the current view without adding to the history. Back and
 * forward move the history index and show the stored text again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using WideMargin.Database;
using WideMargin.MVCInterfaces;

namespace WideMargin.Controllers
{
    /// <summary>
    /// Answers one tab: what the Bible bar asks for, links, filters, paging, next and previous,
    /// and the tab's history.
    /// </summary>
    public class BibleController
    {
        /// <summary>
        /// Example: 120 matches are shown as 50, then 50 more, then 20.
        /// </summary>
        private const int PageSize = 50;

        private readonly WideMarginController _main;
        private readonly IBibleView _view;
        private readonly BibleDatabase _database;

        /// <summary>
        /// Each text the tab showed, from the bar, a link or a button; _historyIndex is the one shown.
        /// </summary>
        private readonly List<string> _history = new List<string>();
        /// <summary>
        /// Minus one means the history is empty; the first Navigate makes it 0.
        /// </summary>
        private int _historyIndex = -1;

        /// <summary>
        /// The first verse of the chapter in the passage view.
        /// </summary>
        private IVerse _chapter;

        /// <summary>
        /// Every match of the last search; the testament filter and paging work on this list
        /// without searching again.
        /// </summary>
        private List<Verse> _results = new List<Verse>();
        /// <summary>
        /// Null shows both testaments.
        /// </summary>
        private string _testament;
        /// <summary>
        /// How many filtered results the earlier pages have covered.
        /// </summary>
        private int _shown;

        public BibleController(WideMarginController main, IBibleView view, BibleDatabase database)
        {
            _main = main;
            _view = view;
            _database = database;
            _view.SearchRequest += (sender, e) => Navigate(e.Text);
            _view.Browse += (sender, e) => Open(string.Empty);
            _view.NavigateBackwards += (sender, e) => GoTo(_historyIndex - 1);
            _view.NavigateForwards += (sender, e) => GoTo(_historyIndex + 1);
            _view.RequestAutoCompleteList += (sender, e) => _view.ShowAutoCompleteList(BookList.Get().Books);
            _view.RequestAboutInfo += (sender, e) => _view.ShowAboutInfo("Wide Margin " + GetType().Assembly.GetName().Version);
            // Next and Previous work from the chapter shown last.
            _view.PassageView.RequestNext += (sender, e) => OpenChapter(_database.GetNextChapter(_chapter.Book, _chapter.Chapter));
            _view.PassageView.RequestPrevious += (sender, e) => OpenChapter(_database.GetPreviousChapter(_chapter.Book, _chapter.Chapter));
            // Scrolling the results to their end appends the next page.
            _view.SearchView.MoreResultsRequired += (sender, e) => _view.SearchView.AppendText(NextPage());
            foreach (IGenericView genericView in new IGenericView[] { _view.PassageView, _view.SearchView, _view.GenericView, _view.BooksView })
            {
                // Every view gets the same versification, so BookList decides whether a clicked
                // target is a verse.
                genericView.RequestVersification += (sender, e) => e.Versification = BookList.Get();
                // Links may be clicked off the UI thread.
                genericView.VerseLinkClicked += (sender, e) => _view.RunOnUiThread(() => OpenLink(e.LinkTarget.ToString(), e.Button));
                genericView.ActionLinkClicked += (sender, e) => _view.RunOnUiThread(() => OpenLink(e.LinkTarget, e.Button));
            }
            // The tab starts on the book list, with an empty text as its first history entry.
            Navigate(string.Empty);
        }

        /// <summary>
        /// Shows what the text stands for and puts it in the Bible bar.
        /// </summary>
        public void Open(string text)
        {
            Navigate(text);
            _view.ChangeBibleBar(text);
        }

        /// <summary>
        /// The bar raises SearchRequest again when ChangeBibleBar sets it: the text shown now is no
        /// new step.
        /// </summary>
        private void Navigate(string text)
        {
            // Case is ignored, so "john 3" after "John 3" adds no entry.
            if (_historyIndex >= 0 && string.Equals(_history[_historyIndex], text, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // Entries after the current one are dropped. Example: history a, b, c at index 0;
            // Navigate("d") leaves a, d at index 1.
            _history.RemoveRange(_historyIndex + 1, _history.Count - _historyIndex - 1);
            _history.Add(text);
            _historyIndex++;
            Show(text);
        }

        private void GoTo(int index)
        {
            // Out of range is ignored, so Back on the first entry or Forward on the last does
            // nothing.
            if (index < 0 || index >= _history.Count)
            {
                return;
            }

            _historyIndex = index;
            Show(_history[index]);
            // The bar is set after the index moves, so the SearchRequest it raises matches the
            // current entry and Navigate leaves the forward entries alone.
            _view.ChangeBibleBar(_history[index]);
        }

        /// <summary>
        /// The middle button opens the link in a new tab, left behind this one.
        /// </summary>
        private void OpenLink(string target, int button)
        {
            (button == 2 ? _main.OpenTab(false) : this).Open(target);
        }

        private void OpenChapter(IVerse verse)
        {
            if (verse != null)
            {
                // The chapter is opened as "Book chapter" text, so it enters the history and the
                // bar like typed text.
                Open(verse.Book + " " + verse.Chapter);
            }
        }

        private void Show(string text)
        {
            PassageResult passage;
            if (string.IsNullOrWhiteSpace(text))
            {
                // Empty or blank text shows every book.
                ShowBooks(null);
            }
            else if (PassageResult.TryParse(text, out passage))
            {
                ShowPassage(passage);
            }
            else
            {
                ShowSearch(text);
            }
        }

        private void ShowBooks(string testament)
        {
            var markup = new StringBuilder();
            foreach (string book in BookList.Get().Books.Where(book => IsIn(book, testament)))
            {
                markup.AppendFormat("<a href='{0}'>{0}</a><br>", book);
            }

            // The filters call back into ShowBooks with a testament, redrawing only those books.
            _view.BooksView.SetResults(markup.ToString(), Filters(ShowBooks));
            _view.ChangeTitle("Books");
            _view.ShowBooksView();
        }

        private void ShowPassage(PassageResult passage)
        {
            List<IVerse> verses = passage.GetVerses(_database).ToList();
            if (verses.Count == 0)
            {
                ShowMessage(string.Format("{0} has no chapter {1}.", passage.Book, passage.Chapter));
                return;
            }

            // The first verse stands for the chapter when Next or Previous is pressed.
            _chapter = verses[0];
            _view.PassageView.ShowVerses(verses);
            // Falls back to the first verse when no verse has the requested number.
            _view.PassageView.ScrollToVerse(verses.Find(verse => verse.VerseNumber == passage.Verse) ?? _chapter);
            _view.ChangeTitle(_chapter.Book + " " + _chapter.Chapter);
            _view.ShowPassageView();
        }

        private void ShowSearch(string text)
        {
            _view.ChangeTitle(text);
            _results = _database.Search(text).ToList();
            if (_results.Count == 0)
            {
                ShowMessage("No verses found.");
                return;
            }

            ShowResults(null);
        }

        private void ShowResults(string testament)
        {
            // A filter change restarts paging from the first matching result.
            _testament = testament;
            _shown = 0;
            _view.SearchView.SetResults(NextPage(), Filters(ShowResults));
            _view.ShowSearchView();
        }

        private string NextPage()
        {
            var markup = new StringBuilder();
            // The filter runs before Skip, so paging counts only matching verses. Example: 70 New
            // Testament matches give 0 to 49, then 50 to 69, then nothing.
            foreach (Verse verse in _results.Where(verse => IsIn(verse.Book, _testament)).Skip(_shown).Take(PageSize))
            {
                markup.AppendFormat("<a href='{0}'>{0}</a> {1}<br>", verse.Identifier, verse.Text);
            }

            // The count grows by a full page even when fewer verses came back; later calls then
            // return empty markup.
            _shown += PageSize;
            return markup.ToString();
        }

        private void ShowMessage(string message)
        {
            _view.GenericView.Text = message;
            _view.ShowGenericView();
        }

        private static bool IsIn(string book, string testament)
        {
            // A null testament matches every book.
            return testament == null || BookList.Get().GetTestament(book) == testament;
        }

        private static IEnumerable<Filter> Filters(Action<string> filter)
        {
            // Both filters call the same action with a testament name, so one pair serves both the
            // books view and the results view.
            return new[]
            {
                new Filter(BookList.OldTestament, () => filter(BookList.OldTestament)),
                new Filter(BookList.NewTestament, () => filter(BookList.NewTestament))
            };
        }
    }
}

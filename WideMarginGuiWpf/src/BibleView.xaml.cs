/*
 * A WPF user control for one Bible tab: a search box with a book-name auto-complete popup, a
 * settings popup, back, forward and browse buttons, and a content area that swaps between four
 * child views. User actions are raised as events (search, navigation, about, browse, book list,
 * tab close) to whoever subscribes, and the callbacks come back through the interface methods to
 * switch views, set text and supply the book list. Most of those methods marshal onto the UI
 * thread through the Dispatcher. Each popup closes when its owning control loses focus or capture,
 * and both close when the hosting window moves or resizes, which is tracked only while the control
 * is loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;
using System.Linq;

namespace WideMargin.Gui.Wpf
{
    /// <summary>
    /// Interaction logic for BibleView.xaml
    /// </summary>
    public partial class BibleView : UserControl, IBibleView
    {
        /// <summary>
        /// The four child views are built once in the constructor and kept; ShowWidget moves them
        /// in and out of the grid rather than recreating them, so each keeps its own state between
        /// switches.
        /// </summary>
        private FilteredView _searchResultsWidget;
        private PassageView _passageView;
        private GenericView _genericView;
        private FilteredView _booksView;

        /// <summary>
        /// Created by CreateTabTitle and written by ChangeTitle.
        /// </summary>
        private TabTitle _tabTitle;
        /// <summary>
        /// Set after the first text change so that the book list is requested only once; _books
        /// then holds the list handed back through ShowAutoCompleteList.
        /// </summary>
        private bool _completionInitialised = false;
        IEnumerable<string> _books;
        /// <summary>
        /// The child view currently placed in the grid, or null before the first Show call.
        /// </summary>
        private UserControl _currentControl;
        /// <summary>
        /// The window whose moves close the popups, from Loaded until Unloaded.
        /// </summary>
        private System.Windows.Window _parentWindow;

        public BibleView()
        {
            InitializeComponent();
            _searchResultsWidget = new FilteredView();
            _passageView = new PassageView();
            _genericView = new GenericView();
            _booksView = new FilteredView();
            // Any loss of focus, keyboard focus or mouse capture on the search box closes the
            // auto-complete popup, so it does not linger after the user clicks or tabs away.
            _searchBox.TextChanged += new TextChangedEventHandler(SearchBox_TextChanged);
            _searchBox.LostFocus += new RoutedEventHandler(SearchBox_LostFocus);            
            _searchBox.LostMouseCapture+= new MouseEventHandler(SearchBox_LostMouseCapture);
            _searchBox.LostKeyboardFocus+=new KeyboardFocusChangedEventHandler(SearchBox_LostKeyboardFocus);
            _searchBox.KeyUp += new System.Windows.Input.KeyEventHandler(SearchBox_KeyUp);
            Loaded += new RoutedEventHandler(BibleView_Loaded);
            Unloaded += new RoutedEventHandler(BibleView_Unloaded);

            // The settings popup is closed the same way when the settings button loses focus or
            // capture.
            _settingsButton.LostFocus += new RoutedEventHandler(SettingsButton_LostFocus);
            _settingsButton.LostMouseCapture += new MouseEventHandler(SettingsButton_LostMouseCapture);
            _settingsButton.LostKeyboardFocus += new KeyboardFocusChangedEventHandler(SettingsButton_LostKeyboardFocus);
        }

        internal TabItem TabPage { get; set; }

        void SettingsButton_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _settingsPopup.IsOpen = false;
        }

        void SettingsButton_LostMouseCapture(object sender, MouseEventArgs e)
        {
            _settingsPopup.IsOpen = false;
        }

        void SettingsButton_LostFocus(object sender, RoutedEventArgs e)
        {
            _settingsPopup.IsOpen = false;
        }

        /// <summary>
        /// Moves the selection down and wraps: with 3 items and index 2 selected, index becomes 3,
        /// which is past the end, so selection resets to 0.
        /// </summary>
        private void SelectNextItem()
        {
            var index = _autoCompleteList.SelectedIndex + 1;
            _autoCompleteList.SelectedIndex = index;
            if (index >= _autoCompleteList.Items.Count)
            {
                _autoCompleteList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Moves the selection up and wraps to the last item; with nothing selected (index -1) this
        /// also lands on the last item.
        /// </summary>
        private void SelectPreviousItem()
        {
            var index = _autoCompleteList.SelectedIndex - 1;
            if (index < 0)
            {
                _autoCompleteList.SelectedIndex = _autoCompleteList.Items.Count - 1;
            }
            else
            {
                _autoCompleteList.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Up and Down move through the suggestions while focus stays in the search box; Return
        /// accepts the selected suggestion, if any.
        /// </summary>
        private void SearchBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Down)
            {
                SelectNextItem();
                return;
            }

            if (e.Key == Key.Up)
            {
                SelectPreviousItem();
                return;
            }

            if (e.Key == Key.Return)
            {
                var selection = _autoCompleteList.SelectedItem;
                if (selection != null)
                {
                    // Items are the Label controls built in SearchBox_TextChanged. Setting Text
                    // raises TextChanged, which may reopen the popup for longer names sharing the
                    // chosen prefix, so the popup is closed after it.
                    _searchBox.Text = ((Label)selection).Content.ToString();
                    _autoComplete.IsOpen = false;
                }
            }
        }

        /// <summary>
        /// Hooks the window on every load so that moving or resizing it closes the popups rather
        /// than leaving them at their old screen position.
        /// </summary>
        void BibleView_Loaded(object sender, RoutedEventArgs e)
        {
            _searchBox.Focus();
            _parentWindow = System.Windows.Window.GetWindow(this);
            _parentWindow.LocationChanged += new EventHandler(Window_LocationChanged);
            _parentWindow.SizeChanged += new SizeChangedEventHandler(Window_SizeChanged);
        }

        /// <summary>
        /// A view is unloaded when its tab is switched away from or closed; the window then lets
        /// it go, and the next Loaded hooks it up again.
        /// </summary>
        void BibleView_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing a newly created delegate works because delegates compare equal when their
            // target and method match.
            _parentWindow.LocationChanged -= new EventHandler(Window_LocationChanged);
            _parentWindow.SizeChanged -= new SizeChangedEventHandler(Window_SizeChanged);
        }

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _autoComplete.IsOpen = false;
            _settingsPopup.IsOpen = false;
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            _autoComplete.IsOpen = false;
            _settingsPopup.IsOpen = false;
        }

        void SearchBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            _autoComplete.IsOpen = false;
        }

        void SearchBox_LostMouseCapture(object sender, MouseEventArgs e)
        {
            _autoComplete.IsOpen = false;
        }

        void SearchBox_LostFocus(object sender, RoutedEventArgs e)
        {
            _autoComplete.IsOpen = false;
        }

        /// <summary>
        /// Refilters the suggestions on every edit and forwards the text as a search. The first
        /// call fires RequestAutoCompleteList, and the query below enumerates _books as set by
        /// ShowAutoCompleteList.
        /// </summary>
        void SearchBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!_completionInitialised)
            {
                EventHelper.Fire(RequestAutoCompleteList, this, new EventArgs());
                _completionInitialised = true;
            }

            _autoComplete.IsOpen = true;
            var searchText = _searchBox.Text;
            _autoCompleteList.Items.Clear();
            searchText = searchText.ToLower();
            // Case-insensitive prefix match that leaves out an exact match: "jo" keeps "John" and
            // "Job", while "job" drops "Job", so a fully typed name shows no popup.
            var bookList = from book in _books
                           select new { book, bookLower = book.ToLower() };
            var resultList = from item in bookList
                             where item.bookLower.StartsWith(searchText) && item.bookLower != searchText
                             select item.book;

            string[] resultArray = resultList.ToArray();
            // An empty box or no matches keeps the popup closed.
            bool showPopUp = searchText != string.Empty && resultArray.Length > 0;
            if (showPopUp)
            {
                // Matches the popup width to the search box so the list lines up under it.
                _autoComplete.Width = _searchBox.ActualWidth;
            }

            _autoComplete.IsOpen = showPopUp;
            foreach (var book in resultArray)
            {
                var label = new Label { Content = book };
                label.MouseDown += new MouseButtonEventHandler(Label_MouseDown);
                _autoCompleteList.Items.Add(label);
            }

            // Fires on every change, including an empty box, and carries the lower-cased text, not
            // the text as typed.
            EventHelper.Fire(SearchRequest, this, new StringEventArgs(searchText));
        }

        /// <summary>
        /// Clicking a suggestion fills it in just as Return does.
        /// </summary>
        void Label_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _searchBox.Text = ((Label)sender).Content.ToString();
            _autoComplete.IsOpen = false;
        }

        #region IBibleView Members

        public event EventHandler<EventArgs> NavigateBackwards;

        public event EventHandler<EventArgs> NavigateForwards;

        public event EventHandler<StringEventArgs> SearchRequest;

        public event EventHandler<System.EventArgs> RequestAutoCompleteList;

        public event EventHandler<EventArgs> RequestAboutInfo;

        public event EventHandler<EventArgs> Browse;

        public IPassageView PassageView
        {
            get { return _passageView; }
        }

        public IFilteredView SearchView
        {
            get { return _searchResultsWidget; }
        }

        public IGenericView GenericView
        {
            get { return _genericView; }
        }

        public IFilteredView BooksView
        {
            get { return _booksView; }
        }

        public void ShowPassageView()
        {
            ThreadSafeShow(_passageView);
        }

        public void ShowSearchView()
        {
            ThreadSafeShow(_searchResultsWidget);
        }

        public void ShowGenericView()
        {
            ThreadSafeShow(_genericView);
        }

        /// <summary>
        /// Dispatcher.Invoke runs the switch synchronously on the UI thread, so callers on other
        /// threads block until the view is swapped.
        /// </summary>
        private void ThreadSafeShow(UserControl userControl)
        {
            Dispatcher.Invoke(new Action(() => ShowWidget(userControl)));
        }

        /// <summary>
        /// Showing the view already in place does nothing.
        /// </summary>
        private void ShowWidget(UserControl userControl)
        {
            if (_currentControl == userControl)
            {
                return;
            }

            // Only one child view is in the grid at a time; the new one goes in row 1 across 4
            // columns.
            _grid.Children.Remove(_currentControl);
            _grid.Children.Add(userControl);
            Grid.SetRow(userControl, 1);
            Grid.SetColumnSpan(userControl, 4);
            _currentControl = userControl;
        }

        public void ShowBooksView()
        {
            ThreadSafeShow(_booksView);
        }

        #endregion

        #region IView Members

        /// <summary>
        /// ChangeTitle writes into the title created here, and its close button is relayed as
        /// TabCloseRequested with this view as sender.
        /// </summary>
        public UserControl CreateTabTitle()
        {
            _tabTitle = new TabTitle();
            _tabTitle.CloseClicked += new EventHandler<EventArgs>(TabTitle_CloseClicked);
            return _tabTitle;
        }

        internal event EventHandler<EventArgs> TabCloseRequested;

        void TabTitle_CloseClicked(object sender, EventArgs e)
        {
            EventHelper.Fire(TabCloseRequested, this, e);
        }

        #endregion

        #region IBibleBarView Members

        public void ChangeTitle(string title)
        {
            Dispatcher.Invoke(new Action(
                          () => _tabTitle.Text = title
                          ));
        }

        /// <summary>
        /// Setting Text raises TextChanged, so this also refilters the suggestions and fires
        /// SearchRequest.
        /// </summary>
        public void ChangeBibleBar(string text)
        {
            Dispatcher.Invoke(new Action(() => _searchBox.Text = text));
        }

        /// <summary>
        /// Stores the reference only; the filter in SearchBox_TextChanged enumerates it again on
        /// each keystroke.
        /// </summary>
        public void ShowAutoCompleteList(IEnumerable<string> list)
        {
            _books =list;
        }

        public void ShowAboutInfo(string text)
        {
            Dispatcher.Invoke(new Action(() => MessageBox.Show(text)));
        }

        /// <summary>
        /// Invoke is synchronous, so the caller waits until the action has run on the UI thread.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Disabling the control greys out the whole tab, search box and buttons included.
        /// </summary>
        public bool Editable
        {
            get
            {
                return IsEnabled;
            }
            set
            {
                Dispatcher.Invoke(new Action( () => IsEnabled =value));
            }
        }
        #endregion

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            EventHelper.Fire(NavigateBackwards, this, EventArgs.Empty);
        }

        private void ForwardButton_Click(object sender, RoutedEventArgs e)
        {
            EventHelper.Fire(NavigateForwards, this, EventArgs.Empty);
        }

        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            _settingsPopup.IsOpen = true;
        }

        private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
        {
            EventHelper.Fire(RequestAboutInfo, this, EventArgs.Empty);
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e)
        {
            EventHelper.Fire(Browse, this, EventArgs.Empty);
        }

        /// <summary>
        /// Places the popup below the target with their right edges aligned: a 100x30 target at
        /// offset (0,0) with a 200-wide popup gives (-100, 30).
        /// </summary>
        CustomPopupPlacement[] SettingsPopupPlacement(Size popupSize, Size targetSize, Point offset)
        {
            return new[] { 
                new CustomPopupPlacement() {Point = new Point(
                    offset.X  - popupSize.Width +targetSize.Width, 
                    offset.Y  + targetSize.Height), }
            };
        }
    }
}

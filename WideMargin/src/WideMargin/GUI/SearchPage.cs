/*
 * Builds one tab's contents: a toolbar with back, forward and menu buttons around an entry called
 * the bible bar, above a frame that shows one of four content views at a time. User actions become
 * events. Each edit of the bar raises SearchRequest with its text, and the first edit also asks
 * once for the auto-complete list. A controller answers through the public Show*, Change* and
 * ShowAutoCompleteList methods, which route their widget work through Invoke. Every event's add
 * and remove go through one EventLocker over private backing events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Gtk;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;

namespace WideMargin.GUI
{
    [System.ComponentModel.ToolboxItem(true)]//visible in gtkdesigner
    public partial class SearchPage : Gtk.Bin, IBibleView
    {
        #region Constructor

        public SearchPage ( )
        {
            Build ( );

            // Build creates _bibleBar, so the Changed handler can only be attached after Build has
            // run.
            _bibleBar.Changed += BibleBarChanged;

            _passagePage = new PassagePage ( );
            _searchResultsWidget = new SearchResultsWidget ( );
            _genericView = new GenericView ( );
            _booksView = new FilteredView ( );
            _closeImage = ImageCache.Get ( ).CloseImage;
            CanFocus = true;

            // The drop-down shows column 0 of a single-column string store, which
            // ShowAutoCompleteList fills later.
            EntryCompletion completion = new EntryCompletion ( );
            completion.TextColumn = 0;
            _completionStore = new ListStore ( typeof ( string ) );
            completion.Model = _completionStore;
            _bibleBar.Completion = completion;
            _backButton.Image = new Image ( ImageCache.Get ( ).BackArrow );
            _forwardButton.Image = new Image ( ImageCache.Get ( ).ForwardArrow );
            _menuButton.Image = new Image ( ImageCache.Get ( ).Settings );
            _frame = new Frame ( );//just used to hold the different content views
            _frame.ShadowType = ShadowType.EtchedIn;
            // vbox4.Add appends, so the frame sits below the toolbar row and the button box that
            // Build placed there.
            vbox4.Add ( _frame );
        }

        /// <summary>
        /// Used to focus bible bar on the correct tab when creating new bible view
        /// </summary>
        public void FocusBibleBar ( )
        {
            // The focus grab is not done here: a pool thread calls FocusBibleBarCallback, which
            // hands the grab to Invoke.
            ThreadPool.QueueUserWorkItem ( FocusBibleBarCallback );
        }

        /// <summary>
        /// Thread called to focus Bible Bar
        /// </summary>
        /// <param name="state"></param>
        public void FocusBibleBarCallback (object state)
        {
            Invoke ( ( ) => _bibleBar.GrabFocus ( ) );
        }
        #endregion

        #region IBibleView implementation

        public event EventHandler<EventArgs> RequestAboutInfo
        {
            add
            {
                _eventLocker.Add ( ref _requestAboutInfo, value );
            }
            remove
            {
                _eventLocker.Remove ( ref _requestAboutInfo, value );
            }
        }


        public event EventHandler<EventArgs> Closing
        {
            add
            {
                _eventLocker.Add ( ref _closing, value );
            }
            remove
            {
                _eventLocker.Remove ( ref _closing, value );
            }
        }

        public event EventHandler<EventArgs> RequestAutoCompleteList
        {
            add
            {
                _eventLocker.Add ( ref _requestAutoCompleteList, value );
            }
            remove
            {
                _eventLocker.Remove ( ref _requestAutoCompleteList, value );
            }
        }
        #endregion

        /// <summary>
        /// Builds the notebook tab header: a label reading "New Tab" and a flat close button. The
        /// label is kept in _tabLabel so that ChangeTitle can rename the tab, and a second call
        /// replaces that reference.
        /// </summary>
        public Widget CreateTabTitle ( )
        {
            HBox box= new Gtk.HBox ( false, 0 );
            box.BorderWidth = 0;

            _tabLabel = new Gtk.Label ( "New Tab" );
            _tabLabel.ClearFlag ( Gtk.WidgetFlags.CanFocus );
            _tabLabel.SetPadding ( 0, 0 );
            box.PackStart ( _tabLabel, true, true, 0 );

            //create the close button
            Gtk.Button closeButton = new Gtk.Button ( );
            Gtk.Image closeImage = new Gtk.Image ( _closeImage );
            closeImage.SetPadding ( 0, 0 );
            closeButton.Image = closeImage;
            // The click only raises Closing; MainWindow.OnTabClosing does the removal from the
            // notebook.
            closeButton.Clicked += OnCloseClicked;
            closeButton.Relief = ReliefStyle.None;
            closeButton.CanDefault = false;
            closeButton.BorderWidth = 0;
            box.PackEnd ( closeButton, false, true, 0 );


            //box is now full we can see it.
            box.ClearFlag ( Gtk.WidgetFlags.CanFocus );
            box.CanFocus = false;
            box.ShowAll ( );
            return box;
        }

        void OnCloseClicked (object sender, EventArgs args)
        {
            EventHelper.Fire ( _closing, this, args );
        }

        protected virtual void BibleBarActivated (object sender, EventArgs e)
        {
            BibleBarChanged ( sender, e );
        }

        protected virtual void BibleBarChanged (object sender, EventArgs e)
        {
            // The flag lets the auto-complete request fire only on the first change, while
            // SearchRequest fires on every change; for example, typing three letters raises one
            // auto-complete request and three searches.
            if ( !_completionInitialised )
            {
                EventHelper.Fire ( _requestAutoCompleteList, this, new EventArgs ( ) );
                _completionInitialised = true;
            }
            EventHelper.Fire ( _searchRequest, this, new StringEventArgs ( _bibleBar.Text ) );
        }

        /// <summary>
        /// A Frame holds a single child, so the old content is removed before the new one is added.
        /// Showing the view that is already shown does nothing, and on the first call there is no
        /// content to remove.
        /// </summary>
        void ShowWidget (Widget widget)
        {
            if ( _content != null && widget != _content )
            {
                _frame.Remove ( _content );
            }
            if ( widget != _content )
            {
                _frame.Add ( widget );
                _content = widget;
                // ShowAll makes the newly added view and all of its children visible.
                vbox4.ShowAll ( );
            }
        }

        #region IBibleView implementation

        public event EventHandler<StringEventArgs> SearchRequest
        {
            add
            {
                _eventLocker.Add ( ref _searchRequest, value );
            }
            remove
            {
                _eventLocker.Remove ( ref _searchRequest, value );
            }
        }

        public event EventHandler<EventArgs> NavigateBackwards
        {
            add
            {
                _eventLocker.Add ( ref _navigateBackwards, value );
            }
            remove
            {
                _eventLocker.Remove ( ref _navigateBackwards, value );
            }
        }

        public event EventHandler<EventArgs> NavigateForwards
        {
            add
            {
                _eventLocker.Add ( ref _navigateForwards, value );
            }
            remove
            {
                _eventLocker.Remove ( ref _navigateForwards, value );
            }
        }

        /// <summary>
        /// The four view properties return widgets created in the constructor; one appears in the
        /// frame only after its Show* method is called.
        /// </summary>
        public IPassageView PassageView
        {
            get
            {
                return _passagePage;
            }
        }

        public IFilteredView SearchView
        {
            get
            {
                return _searchResultsWidget;
            }
        }

        public IGenericView GenericView
        {
            get
            {
                return _genericView;
            }
        }

        public IFilteredView BooksView
        {
            get
            {
                return _booksView;
            }
        }

        public void ShowPassageView ( )
        {
            ThreadSafeShow ( _passagePage );
        }

        public void ShowSearchView ( )
        {
            ThreadSafeShow ( _searchResultsWidget );
        }

        public void ShowBooksView ( )
        {
            ThreadSafeShow ( _booksView );
        }

        public void ShowGenericView ( )
        {
            ThreadSafeShow ( _genericView );
        }
        #endregion

        /// <summary>
        /// Every Show* method comes through here, so the frame swap always happens inside Invoke.
        /// </summary>
        public void ThreadSafeShow (Widget widget)
        {
            Invoke ( ( ) => ShowWidget ( widget ) );
        }

        public void ChangeTitle (string title)
        {
            Invoke ( ( ) => _tabLabel.Text = title );//to change the tab name
        }

        public void ChangeBibleBar (string text)
        {
            Invoke ( ( ) => _bibleBar.Text = text );/*change the text in the bible bar*/
        }

        /// <summary>
        /// Items are appended, so a second call adds to the list instead of replacing it.
        /// </summary>
        public void ShowAutoCompleteList (IEnumerable<string> list)
        {
            Invoke ( ( ) =>
            {
                foreach ( string s in list ) _completionStore.AppendValues ( s );//populate drop down
            } );
        }

        protected virtual void HandleForwardButtonClicked (object sender, EventArgs e)
        {
            EventHelper.Fire ( _navigateForwards, this, EventArgs.Empty );
        }

        protected virtual void HandleBackButtonClicked (object sender, EventArgs e)
        {
            EventHelper.Fire ( _navigateBackwards, this, EventArgs.Empty );
        }

        protected virtual void HandleMenuClicked (object sender, EventArgs e)
        {
            // A new menu is built on every click, and destroyed once it is done with.
            Menu menu = new Menu ( );
            menu.SelectionDone += (o, args) => menu.Destroy ( );
            MenuItem aboutItem = new MenuItem ( "About" );
            aboutItem.Activated += HandleAboutMenuItemActivated;
            menu.Add ( aboutItem );
            menu.ShowAll ( );
            // Pops up with no parent menu or item, placed by MenuPosition, with button 0 and time
            // 0.
            menu.Popup ( null, null, MenuPosition, 0, 0 );
        }

        void HandleAboutMenuItemActivated (object sender, EventArgs args)
        {
            EventHelper.Fire ( _requestAboutInfo, this, args );
        }

        /// <summary>
        /// Places the menu right-aligned under the menu button. The origin of the button's parent
        /// GDK window plus the button's allocation gives the button's screen position, and the
        /// menu's width is then subtracted. For example, origin (100, 50), button at x 300 with
        /// width 30, y 5 with height 25, and a menu 120 wide give x = 100 + 300 − 120 + 30 = 310
        /// and y = 50 + 5 + 25 = 80.
        /// </summary>
        void MenuPosition (Menu menu, out int x, out int y, out bool pushIn)
        {
            _menuButton.ParentWindow.GetOrigin ( out x, out y );
            int width=menu.SizeRequest().Width;
            x += _menuButton.Allocation.X - width + _menuButton.Allocation.Width ;
            y += _menuButton.Allocation.Y + _menuButton.Allocation.Height;
            // pushIn tells GTK to move the menu back inside the screen if it would run past an
            // edge.
            pushIn = true;
        }

        public void ShowAboutInfo (string text)
        {
            Invoke ( ( ) =>
                {
                    // Run blocks until the dialog is answered; Destroy then removes its window,
                    // and the using block disposes the wrapper.
                    using ( AboutDialog aboutDialog = new AboutDialog ( text ) )
                    {
                        aboutDialog.ParentWindow = this.ParentWindow;
                        aboutDialog.Run ( );
                        aboutDialog.Destroy ( );
                    }
                } );
        }

        /// <summary>
        /// Lets a controller run its own code on GTK's thread through the same Invoke that the
        /// page's methods use.
        /// </summary>
        public void RunOnUiThread (System.Action action)
        {
            Invoke ( action );
        }

        /// <summary>
        /// The page's own calls run on GTK's thread through the Widget extension.
        /// </summary>
        void Invoke (System.Action action)
        {
            WidgetExtensions.Invoke ( this, action );
        }

        public bool Editable
        {
            get
            {
                return Sensitive;
            }
            set
            {
                // Setting Sensitive to false greys out and disables the whole page, including its
                // child widgets.
                Invoke ( ( ) => Sensitive = value );
            }
        }

        /// <summary>
        /// Declared for IBibleView; this page has no Browse button: an empty bar shows the books.
        /// </summary>
        public event EventHandler<EventArgs> Browse;

        #region Private Fields

        /// <summary>
        /// Handles the add and remove of every event declared on this page.
        /// </summary>
        readonly EventLocker _eventLocker = new EventLocker ( );

        bool _completionInitialised = false;
        ListStore _completionStore;
        /// <summary>
        /// Holds the view currently in _frame, or null before the first Show* call; ShowWidget
        /// compares against it.
        /// </summary>
        Gtk.Widget _content;
        Label _tabLabel;
        Gdk.Pixbuf _closeImage;
        SearchResultsWidget _searchResultsWidget;
        PassagePage _passagePage;
        GenericView _genericView;
        FilteredView _booksView;

        Frame _frame;

        event EventHandler<EventArgs> _requestAboutInfo;
        event EventHandler<EventArgs> _closing;
        event EventHandler<StringEventArgs> _searchRequest;
        event EventHandler<EventArgs> _requestAutoCompleteList;
        event EventHandler<EventArgs> _navigateBackwards;
        event EventHandler<EventArgs> _navigateForwards;
        #endregion
    }
}

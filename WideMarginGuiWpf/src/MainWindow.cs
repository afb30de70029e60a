using System;
using System.Windows;
using System.Windows.Controls;
using WideMargin.Controllers;
using WideMargin.Database;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;

namespace WideMargin.Gui.Wpf
{
    /// <summary>
    /// The main window: a tab a BibleView, and a last "+" tab that asks for another.
    /// </summary>
    public class MainWindow : Window, IWideMarginView
    {
        private readonly TabControl _tabControl = new TabControl();
        private readonly TabItem _newTab = new TabItem { Header = "+" };

        public MainWindow()
        {
            Title = "Wide Margin";
            Width = 800;
            Height = 672;
            _tabControl.Items.Add(_newTab);
            _tabControl.SelectionChanged += TabControl_SelectionChanged;
            Content = _tabControl;
        }

        public event EventHandler<EventArgs> NewTabRequest;

        /// <summary>
        /// As in BibleView, the getter reads IsEnabled without the dispatcher.
        /// </summary>
        public bool Editable
        {
            get
            {
                return IsEnabled;
            }
            set
            {
                Dispatcher.Invoke(new Action(() => IsEnabled = value));
            }
        }

        [STAThread]
        public static void Main()
        {
            using (var window = new MainWindow())
            {
                new WideMarginController(window, new BibleDatabase());
                window.Run();
            }
        }

        public void Run()
        {
            new Application().Run(this);
        }

        public IBibleView CreateBibleView(bool show)
        {
            var bibleView = new BibleView();
            bibleView.TabPage = new TabItem { Header = bibleView.CreateTabTitle(), Content = bibleView };
            bibleView.TabCloseRequested += BibleView_TabCloseRequested;
            _tabControl.Items.Insert(_tabControl.Items.Count - 1, bibleView.TabPage);
            if (show)
            {
                _tabControl.SelectedItem = bibleView.TabPage;
            }
            return bibleView;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Selecting "+" asks for a new tab. Selectors inside the tabs raise this event too.
        /// </summary>
        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource == _tabControl && _tabControl.SelectedItem == _newTab)
            {
                EventHelper.Fire(NewTabRequest, this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Closing the last tab closes the window, which ends the program. When the selected tab
        /// before "+" closes, its left neighbour is selected first, so the removal does not land on "+".
        /// </summary>
        private void BibleView_TabCloseRequested(object sender, EventArgs e)
        {
            if (_tabControl.Items.Count == 2)
            {
                Close();
                return;
            }
            TabItem tabPage = ((BibleView)sender).TabPage;
            int index = _tabControl.Items.IndexOf(tabPage);
            if (_tabControl.SelectedItem == tabPage && index == _tabControl.Items.Count - 2)
            {
                _tabControl.SelectedIndex = index - 1;
            }
            _tabControl.Items.Remove(tabPage);
        }
    }
}

/*
 * Puts a row of filter buttons above a GenericView and presents the pair as one filtered results
 * view. Setting Filters rebuilds the buttons, and each button runs its own filter when clicked.
 * Text wraps HTML in the formatter's header and footer before handing it to the inner view, while
 * AppendText passes fragments through unwrapped. Link and versification events go straight to the
 * inner view, and its RequestMore is re-raised as MoreResultsRequired.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using SharpSword.Formatters;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;

namespace WideMargin.Gui.Wpf
{
    /// <summary>
    /// A button a filter above a GenericView, whose events it passes on.
    /// </summary>
    public class FilteredView : UserControl, IFilteredView
    {
        /// <summary>
        /// Docked to the top of the panel, so the inner view added after it fills the remaining
        /// space.
        /// </summary>
        private readonly StackPanel _filterPanel = new StackPanel { Orientation = Orientation.Horizontal };
        private readonly GenericView _genericView = new GenericView();
        private IEnumerable<Filter> _filters;

        public FilteredView()
        {
            var panel = new DockPanel();
            DockPanel.SetDock(_filterPanel, Dock.Top);
            panel.Children.Add(_filterPanel);
            panel.Children.Add(_genericView);
            Content = panel;
            // Re-raised with this control as sender, so listeners see the FilteredView rather than
            // the inner view.
            _genericView.RequestMore += (sender, e) => EventHelper.Fire(MoreResultsRequired, this, e);
        }

        public event EventHandler<EventArgs> MoreResultsRequired;

        /// <summary>
        /// Handlers are attached to the inner view itself, so the sender they receive is the
        /// GenericView, not this control.
        /// </summary>
        public event EventHandler<LinkClickedEventArgs<IVerseIdentifier>> VerseLinkClicked
        {
            add { _genericView.VerseLinkClicked += value; }
            remove { _genericView.VerseLinkClicked -= value; }
        }

        public event EventHandler<LinkClickedEventArgs<string>> ActionLinkClicked
        {
            add { _genericView.ActionLinkClicked += value; }
            remove { _genericView.ActionLinkClicked -= value; }
        }

        public event EventHandler<RequestVersificationEventArgs> RequestVersification
        {
            add { _genericView.RequestVersification += value; }
            remove { _genericView.RequestVersification -= value; }
        }

        public IEnumerable<Filter> Filters
        {
            get
            {
                return _filters;
            }
            set
            {
                _filters = value;
                // Old buttons are removed first, so each assignment replaces the row instead of
                // adding to it.
                _filterPanel.Children.Clear();
                foreach (Filter filter in value)
                {
                    var button = new Button { Content = filter.Name };
                    // Clicking a button calls PerformFilter on the filter it was created for.
                    button.Click += (sender, e) => filter.PerformFilter();
                    _filterPanel.Children.Add(button);
                }
            }
        }

        /// <summary>
        /// The page's script, which the formatter's header holds, handles links, copying and paging.
        /// </summary>
        public string Text
        {
            set
            {
                // Only full documents get the header and footer; AppendText adds fragments to the
                // page already loaded.
                _genericView.Text = FormattersManager.Html.Header() + value + FormattersManager.Html.Footer();
            }
        }

        public void AppendText(string text)
        {
            _genericView.AppendText(text);
        }

        public void SetResults(string resultsHtml, IEnumerable<Filter> filters)
        {
            Text = resultsHtml;
            Filters = filters;
        }
    }
}

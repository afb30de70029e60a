using System;
using System.Collections.Generic;
using Gtk;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;

namespace WideMargin.GUI
{
    /// <summary>
    /// A button a filter above the text. Asks for more results when scrolled to the end, or when
    /// the text doesn't fill the view.
    /// </summary>
    public class FilteredView : GenericView, IFilteredView
    {
        public FilteredView ( )
        {
            _filterBox = new HButtonBox ( );
            _filterBox.Layout = ButtonBoxStyle.Start;
            PackStart ( _filterBox, false, false, 0 );
            ReorderChild ( _filterBox, 0 );
            _scrolledWindow.Vadjustment.Changed += HandleAdjustmentChanged;
            _scrolledWindow.Vadjustment.ValueChanged += (sender, e) => CheckForEnd ( );
        }

        #region IFilteredView implementation

        public event EventHandler<EventArgs> MoreResultsRequired;

        public IEnumerable<Filter> Filters
        {
            get
            {
                return _filters;
            }
            set
            {
                _filters = value;
                foreach ( Widget button in _filterBox.Children )
                {
                    _filterBox.Remove ( button );
                }
                foreach ( Filter filter in value )
                {
                    Button button = new Button ( filter.Name );
                    button.Clicked += (sender, e) => filter.PerformFilter ( );
                    _filterBox.Add ( button );
                }
                _filterBox.ShowAll ( );
            }
        }

        public void SetResults (string resultsHtml, IEnumerable<Filter> filters)
        {
            Text = resultsHtml;
            Filters = filters;
        }
        #endregion

        /// <summary>
        /// The text's height grows while GTK lays it out, first when idle: the end is looked for
        /// once it is done.
        /// </summary>
        void HandleAdjustmentChanged (object sender, EventArgs e)
        {
            if ( !_checkQueued )
            {
                _checkQueued = true;
                GLib.Idle.Add ( CheckForEnd );
            }
        }

        bool CheckForEnd ( )
        {
            _checkQueued = false;
            Adjustment adjustment = _scrolledWindow.Vadjustment;
            if ( adjustment.Value + adjustment.PageSize >= adjustment.Upper )
            {
                EventHelper.Fire ( MoreResultsRequired, this, EventArgs.Empty );
            }
            return false;
        }

        #region Private Fields

        readonly HButtonBox _filterBox;
        IEnumerable<Filter> _filters;
        bool _checkQueued;
        #endregion
    }
}

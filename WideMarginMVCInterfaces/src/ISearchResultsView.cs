/*
 * Describes a view of verse search results, which can be cleared, extended through AppendResults,
 * or replaced along with filters through SetResults.
 */
using System;
using System.Collections.Generic;

namespace WideMargin.MVCInterfaces
{
    public interface ISearchResultsView : IFilteredView, IGenericView
    {
        void Clear();
        void AppendResults(IEnumerable<IVerse> verses);
        void SetResults(IEnumerable<IVerse> verses, IEnumerable<Filter> filters);
        /// <summary>
        /// Signals that the view wants verses beyond those it shows.
        /// </summary>
        event EventHandler<EventArgs> MoreResultsRequired;
    }
}

namespace WideMargin.MVCInterfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The base interface for a view which has filters--usually searching and the 'books' view.
    /// </summary>
    public interface IFilteredView : IGenericView
    {
        /// <summary>
        /// Gets or sets the Filter objects associated with this view.
        /// </summary>
        /// <value>The filters to use.</value>
        IEnumerable<Filter> Filters { get; set; }

        /// <summary>
        /// Sets the search results, or information that goes where the search results go.
        /// </summary>
        /// <param name="resultsHtml">Results.</param>
        /// <param name="filters">Filters.</param>
        void SetResults(string resultsHtml, IEnumerable<Filter> filters);

        /// <summary>
        /// Occurs when more results are required.
        /// </summary>
        event EventHandler<EventArgs> MoreResultsRequired;
    }
}

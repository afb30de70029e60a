namespace WideMargin.MVCInterfaces
{
    using System;
    using System.Collections.Generic;
    using SharpSword;

    /// <summary>
    /// Base interface for a view that contains Bible passages.
    /// </summary>
    public interface IPassageView : IGenericView
    {
        /// <summary>
        /// Requests the next passage in the book order.
        /// </summary>
        event EventHandler<EventArgs> RequestNext;

        /// <summary>
        /// Requests the previous passage in the book order.
        /// </summary>
        event EventHandler<EventArgs> RequestPrevious;

        /// <summary>
        /// Shows Bible passages.
        /// </summary>
        /// <param name="searchResults">Search results.</param>
        void ShowVerses(IEnumerable<IVerse> searchResults);

        /// <summary>
        /// Scrolls to the verse.
        /// </summary>
        /// <param name="verse">Verse.</param>
        void ScrollToVerse(IVerse verse);
    }
}

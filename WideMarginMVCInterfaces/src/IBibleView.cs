namespace WideMargin.MVCInterfaces
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The main interface for a Bible view.
    /// </summary>
    public interface IBibleView
    {
        /// <summary>
        /// Occurs when the user wants to navigate backwards.
        /// </summary>
        event EventHandler<EventArgs> NavigateBackwards;

        /// <summary>
        /// Occurs when the user wants to navigate forwards.
        /// </summary>
        event EventHandler<EventArgs> NavigateForwards;

        /// <summary>
        /// Occurs when the user requests to display a passage.
        /// </summary>
        event EventHandler<EventArgs> Browse;
        
        /// <summary>
        /// Occurs when the user requests a search for the given text.
        /// </summary>
        event EventHandler<StringEventArgs> SearchRequest;

        /// <summary>
        /// Occurs when the user requests a list with which to autocomplete the
        /// search text.
        /// </summary>
        event EventHandler<EventArgs> RequestAutoCompleteList;

        /// <summary>
        /// Occurs when the user requests information about the program.
        /// </summary>
        event EventHandler<EventArgs> RequestAboutInfo;

        /// <summary>
        /// Each of these four panes is shown alone through its matching Show method.
        /// </summary>
        IPassageView PassageView { get; }

        /// <summary>
        /// The search and books panes share the filtered contract, so one controller path can drive
        /// both.
        /// </summary>
        IFilteredView SearchView { get; }

        /// <summary>
        /// Shows content that is neither a passage, a search, nor the book list.
        /// </summary>
        IGenericView GenericView { get; }

        IFilteredView BooksView { get; }

        /// <summary>
        /// Displays the passage view while hiding the others.
        /// </summary>
        void ShowPassageView();

        /// <summary>
        /// Displays the search view while hiding the others.
        /// </summary>
        void ShowSearchView();

        /// <summary>
        /// Displays the 'other' view while hiding the others.
        /// </summary>
        void ShowGenericView();

        /// <summary>
        /// Displays the books view while hiding the others.
        /// </summary>
        void ShowBooksView();

        /// <summary>
        /// Changes the title of the window.
        /// </summary>
        /// <param name="title">Any text at all.</param>
        void ChangeTitle(string title);

        /// <summary>
        /// Change the text inside the Bible bar at the top of the Bible view.
        /// </summary>
        /// <param name="text">Text.</param>
        void ChangeBibleBar(string text);

        /// <summary>
        /// Show auto-completion list.
        /// </summary>
        /// <param name="list">List.</param>
        void ShowAutoCompleteList(IEnumerable<string> list);

        /// <summary>
        /// Shows information about the program, asked for by RequestAboutInfo.
        /// </summary>
        void ShowAboutInfo(string text);

        /// <summary>
        /// Runs the method on the UI thread. Useful for when we don't have access to a
        /// particular class's Invoke method.
        /// </summary>
        /// <param name="action">Action.</param>
        void RunOnUiThread(Action action);

        /// <summary>
        /// Whether the user may edit the content of this view.
        /// </summary>
        bool Editable { get; set; }
    }
}

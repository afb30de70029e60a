namespace WideMargin.MVCInterfaces
{
    using System;
    using SharpSword;

    /// <summary>
    /// Base interface for a generic text view.
    /// </summary>
    public interface IGenericView
    {
        /// <summary>
        /// Adds to the current content, whereas setting Text replaces it.
        /// </summary>
        void AppendText(string text);

        /// <summary>
        /// Write-only, so the view's content cannot be read back through this contract.
        /// </summary>
        string Text { set; }

        /// <summary>
        /// Occurs when the user clicks on a verse hyperlink.
        /// </summary>
        event EventHandler<LinkClickedEventArgs<IVerseIdentifier>> VerseLinkClicked;

        /// <summary>
        /// Occurs when the user clicks on a link that requests an action rather than a
        /// resource to open.
        /// </summary>
        event EventHandler<LinkClickedEventArgs<string>> ActionLinkClicked;

        /// <summary>
        /// Occurs when the user requests for this document to be versified.
        /// </summary>
        event EventHandler<RequestVersificationEventArgs> RequestVersification;
    }
}

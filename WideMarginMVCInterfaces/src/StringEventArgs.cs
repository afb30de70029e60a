/*
 * Carries a single string, such as the search text for IBibleView.SearchRequest, fixed once the
 * constructor sets it.
 */
namespace WideMargin.MVCInterfaces
{
    using System;

    public class StringEventArgs : EventArgs
    {
        private string text;

        public StringEventArgs(string text)
        {
            Text = text;
        }

        public string Text
        {
            get { return text; }
            private set { text = value; }
        }
    }
}

/*
 * Event data naming a requested page number and the button used to ask for it, both set once by
 * the constructor.
 */
namespace WideMargin.MVCInterfaces
{
    using System;

    public class PageRequestEventArgs : EventArgs
    {
        private int button;
        private int pageNumber;

        public PageRequestEventArgs(int pageNumber, int button)
        {
            PageNumber = pageNumber;
            Button = button;
        }

        public int Button
        {
            get { return button; }
            // The private setter does no range check, so any int passes through unchanged.
            private set { button = value; }
        }

        public int PageNumber
        {
            get { return pageNumber; }
            private set { pageNumber = value; }
        }
    }
}

/*
 * Event data for a clicked link: the target, typed as IVerseIdentifier or string by the generic
 * view's events, plus the number of the button that clicked it.
 */
namespace WideMargin.MVCInterfaces
{
    using System;

    public class LinkClickedEventArgs<Target> : EventArgs
    {
        private int button;
        private Target target;

        public LinkClickedEventArgs(Target target, int button)
        {
            LinkTarget = target;
            Button = button;
        }

        public int Button
        {
            get { return button; }
            // The setters are private, so both values are fixed once the constructor sets them.
            private set { button = value; }
        }

        public Target LinkTarget
        {
            get { return target; }
            private set { target = value; }
        }
    }
}

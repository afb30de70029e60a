/*
 * Event data that a handler fills in with a versification when a view raises RequestVersification.
 */
namespace WideMargin.MVCInterfaces
{
    using SharpSword;
    using System;

    public class RequestVersificationEventArgs : EventArgs
    {
        private IVersification versification;

        public IVersification Versification
        {
            get { return this.versification; }
            set { this.versification = value; }
        }
    }
}

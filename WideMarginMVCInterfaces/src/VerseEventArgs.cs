/*
 * Event data holding one verse identifier, set only by the constructor through the private setter,
 * so handlers can read it but not change it.
 */
namespace WideMargin.MVCInterfaces
{
    using System;
    using SharpSword;

    public class VerseEventArgs : EventArgs
    {
        private IVerseIdentifier verse;

        public VerseEventArgs(IVerseIdentifier verse)
        {
            Verse = verse;
        }

        public IVerseIdentifier Verse
        {
            get { return verse; }
            private set { verse = value; }
        }
    }
}

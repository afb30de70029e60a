using System;
using WideMargin.MVCInterfaces;

namespace WideMargin.Database
{
    /// <summary>
    /// One verse of the text.
    /// </summary>
    public class Verse : IVerse
    {
        private VerseIdentifier identifier;

        private string text;

        public Verse(string book, int chapter, int verseNumber, string text)
        {
            identifier = new VerseIdentifier(book, chapter, verseNumber);
            Text = text;
        }

        public string Book { get { return identifier.Book; } }
        public int Chapter { get { return identifier.Chapter; } }
        public int VerseNumber { get { return identifier.VerseNumber; } }
        public IVerseIdentifier Identifier { get { return identifier; } }

        /// <summary>
        /// The plain text, without the verse number.
        /// </summary>
        public string Text { get { return text; } private set { text = value; } }

        /// <summary>
        /// The verse as a passage shows it: its anchor, its number, then its text.
        /// </summary>
        public string Contents
        {
            get
            {
                return string.Format("<a name='{0}'></a><span class='verseNumber'>{1}</span> {2}", identifier, VerseNumber, Text);
            }
        }
    }
}

using System;
using System.Linq;

namespace WideMargin.MVCInterfaces
{
    /// <summary>
    /// This class is used to uniquely identify verses using the book, chapter, and verse number. While the values are of
    /// type string &amp; int, they should be thought of as the same type as they are essentially symbols.
    /// </summary>
    public class VerseIdentifier : IVerseIdentifier
    {
        private string book;
        private int chapter;
        private int verseNumber;

        public VerseIdentifier(string book, int chapter, int verseNumber)
        {
            this.Book = book;
            this.Chapter = chapter;
            this.VerseNumber = verseNumber;
        }

        public VerseIdentifier(string verse)
        {
            var splitVerse = verse.Split(':');
            this.VerseNumber = int.Parse(splitVerse[1]);

            var bookChapterStr = splitVerse[0];
            this.Chapter = int.Parse(bookChapterStr.Split(' ').Last());
            this.Book = bookChapterStr.Substring(0, bookChapterStr.LastIndexOf(' '));
        }

        public string Book { get { return this.book; } private set { this.book = value; } }
        public int Chapter { get { return this.chapter; } private set { this.chapter = value; } }
        public int VerseNumber { get { return this.verseNumber; } private set { this.verseNumber = value; } }

        public override string ToString()
        {
            return string.Format("{0} {1}:{2}", this.Book, this.Chapter, this.VerseNumber);
        }
    }
}

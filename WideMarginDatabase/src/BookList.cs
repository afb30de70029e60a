/*
 * Holds the book names in order as a single shared instance, finds them in any case, and assigns
 * the testament by a book's position. Views receive it as their versification: a link target with
 * chapter and verse becomes an identifier that carries the book's own spelling, while other
 * targets are refused.
 */
using System;
using System.Collections.Generic;
using SharpSword;
using WideMargin.MVCInterfaces;

namespace WideMargin.Database
{
    /// <summary>
    /// The 66 books in order, and the program's versification: a verse is named "Book chapter:verse".
    /// </summary>
    public class BookList : IVersification
    {
        public const string OldTestament = "Old Testament";

        public const string NewTestament = "New Testament";

        /// <summary>
        /// Genesis to Malachi, the first 39 books, are the Old Testament.
        /// </summary>
        private const int OldTestamentBooks = 39;

        private static readonly BookList bookList = new BookList();

        private readonly string[] books =
        {
            "Genesis", "Exodus", "Leviticus", "Numbers", "Deuteronomy", "Joshua", "Judges", "Ruth",
            "1 Samuel", "2 Samuel", "1 Kings", "2 Kings", "1 Chronicles", "2 Chronicles", "Ezra",
            "Nehemiah", "Esther", "Job", "Psalms", "Proverbs", "Ecclesiastes", "Song of Solomon",
            "Isaiah", "Jeremiah", "Lamentations", "Ezekiel", "Daniel", "Hosea", "Joel", "Amos",
            "Obadiah", "Jonah", "Micah", "Nahum", "Habakkuk", "Zephaniah", "Haggai", "Zechariah",
            "Malachi", "Matthew", "Mark", "Luke", "John", "Acts", "Romans", "1 Corinthians",
            "2 Corinthians", "Galatians", "Ephesians", "Philippians", "Colossians", "1 Thessalonians",
            "2 Thessalonians", "1 Timothy", "2 Timothy", "Titus", "Philemon", "Hebrews", "James",
            "1 Peter", "2 Peter", "1 John", "2 John", "3 John", "Jude", "Revelation"
        };

        public static BookList Get()
        {
            return bookList;
        }

        public IEnumerable<string> Books { get { return books; } }

        public bool IsBook(string name)
        {
            return IndexOf(name) != -1;
        }

        public string GetTestament(string book)
        {
            // Example: "Malachi" is at index 38, below 39, so it is Old Testament; "Matthew" at 39
            // is New Testament.
            return IndexOf(book) < OldTestamentBooks ? OldTestament : NewTestament;
        }

        /// <summary>
        /// Accepts a reference with chapter and verse ("John 3:16"), in any case.
        /// </summary>
        public bool TryCreateVerseIdentifier(string text, out IVerseIdentifier verseIdentifier)
        {
            PassageResult passage;
            verseIdentifier = null;
            // A colon is required, so a chapter such as "John 3" is refused and handled as an
            // action link.
            if (!text.Contains(":") || !PassageResult.TryParse(text, out passage))
            {
                return false;
            }

            // The book is replaced by its spelling in the list, so "john 3:16" gives an identifier
            // for "John".
            verseIdentifier = new VerseIdentifier(books[IndexOf(passage.Book)], passage.Chapter, passage.Verse);
            return true;
        }

        private int IndexOf(string name)
        {
            // Returns minus one when no book matches.
            return Array.FindIndex(books, book => string.Equals(book, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}

/*
 * Turns free-text queries such as "John 3:16", "1 John 2" or "Genesis" into a book, chapter and
 * verse, and returns the verses for a parsed passage. TryParse splits the query on spaces, builds
 * the book name from the leading words, checks it against the BookList, then reads an optional
 * chapter or chapter:verse token. Parts that are left out default to 1 through the chained private
 * constructors. GetVerses fetches the whole chapter, so Verse does not narrow the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WideMargin.MVCInterfaces;

namespace WideMargin.Database
{
    /// <summary>
    /// A search result that points at a passage: book, chapter and verse.
    /// </summary>
    public class PassageResult : BibleBarResult
    {
        private string book;

        private int chapter;

        private int verse;
        
        /// <summary>
        /// Used when the query names only a book, so chapter and verse both become 1.
        /// </summary>
        private PassageResult(string queryText, string book)
            : this(queryText, book, 1, 1)
        {
        }

        private PassageResult(string queryText, string book, int chapter)
            : this(queryText, book, chapter, 1)
        {
        }

        private PassageResult(string queryText, string book, int chapter, int verse)
            :base(queryText)
        {
            Book = book;
            Chapter = chapter;
            Verse = verse;
        }

        public string Book { get { return book; } private set { book = value; } }
        public int Chapter { get { return chapter; } private set { chapter = value; } }
        public int Verse { get { return verse; } private set { verse = value; } }

        public static bool TryParse(string queryText, out PassageResult passageResult)
        {
            // Runs of spaces produce empty tokens, and these become part of the book name.
            string[] items = queryText.Split(new char[]{ ' ' });

            int i = 0;

            if (items.Length == 0)
            {
                passageResult = null;
                return false;
            }

            string book = items[0]; i++;
            int chapter;

            // Special case: Maybe it's two parts ( 1 John )
            if (int.TryParse(book, out chapter))
            {
                // A query that is only a number, such as "2", has no book and is rejected.
                if (items.Length == 1)
                {
                    passageResult = null;
                    return false;
                }

                // For "1 John 3" the book becomes "1 John" and parsing continues at "3" with i =
                // 2.
                book = book + " " + items[1];
                i++;
            }

            // Add the following words to the book name until a number or chapter:verse is reached
            for (; i < items.Length && !IsInteger(items[i]) && !items[i].Contains(":"); i++)
            {
                // For "Song of Solomon 2" words are added until "2" stops the loop.
                book = book + " " + items[i];
            }

            // Look for a match in the BookList, return fail on none.
            if (!BookList.Get().IsBook(book))
            {
                passageResult = null;
                return false;
            }
            
            // Return successful match on just Book
            if (items.Length == i)
            {
                passageResult = new PassageResult(queryText, book);
                return true;
            }

            // Only the first token after the book is read, so any later tokens are ignored.
            if (!items[i].Contains(":"))
            {
                if(!int.TryParse(items[i], out chapter))
                {
                    passageResult = null;
                    return false;
                }

                passageResult = new PassageResult(queryText, book, chapter);
                return true;
            }

            // For "3:16" the parts are "3" and "16"; any part after a second colon is ignored.
            string[] parts = items[i].Split(new char[]{ ':'});
            if(!int.TryParse(parts[0], out chapter))
            {
                passageResult = null;
                return false;
            }

            int verse;
            // A token such as "3:" leaves an empty verse part, which fails to parse.
            if(!int.TryParse(parts[1], out verse))
            {
                passageResult = null;
                return false;
            }

            passageResult = new PassageResult(queryText, book, chapter, verse);

            return true;
        }
        
        public override IEnumerable<IVerse> GetVerses(BibleDatabase database)
        {
            return database.GetChapter(Book, Chapter);
        }

        /// <summary>
        /// Accepts anything int.TryParse accepts with default settings, including a leading sign as
        /// in "-2".
        /// </summary>
        private static bool IsInteger(string text)
        {
            int x = 0;
            if(int.TryParse(text, out x))
            {
                return true;
            }
            return false;
        }
    }
}

/*
 * Checks reference parsing, chapter lookup, phrase search and verse-identifier creation against
 * the real text, loaded once into a static BibleDatabase that every test in the class shares.
 */
using System.Linq;
using WideMargin.Database;
using WideMargin.MVCInterfaces;
using Xunit;

namespace WideMargin.Tests
{
    public class DatabaseTests
    {
        static readonly BibleDatabase Database = new BibleDatabase();

        /// <summary>
        /// The last case shows a bare book name parsing to chapter 1, verse 1, with the book kept
        /// as typed; the second shows a missing verse becoming 1.
        /// </summary>
        [Theory]
        [InlineData("John 3:16", "John", 3, 16)]
        [InlineData("1 John 2", "1 John", 2, 1)]
        [InlineData("Song of Solomon 2:4", "Song of Solomon", 2, 4)]
        [InlineData("genesis", "genesis", 1, 1)]
        public void TryParseReadsReferences(string text, string book, int chapter, int verse)
        {
            PassageResult passage;
            Assert.True(PassageResult.TryParse(text, out passage));
            Assert.Equal(new object[] { book, chapter, verse }, new object[] { passage.Book, passage.Chapter, passage.Verse });
        }

        [Theory]
        [InlineData("Foo 3")]
        [InlineData("John x")]
        [InlineData("1")]
        public void TryParseRefusesWhatIsNoReference(string text)
        {
            PassageResult passage;
            Assert.False(PassageResult.TryParse(text, out passage));
        }

        [Fact]
        public void GetChapterMatchesTheBookInAnyCase()
        {
            // Book lookup ignores case; the list is zero-based, so index 15 holds verse 16.
            var verses = Database.GetChapter("john", 3).ToList();
            Assert.Equal(36, verses.Count);
            Assert.Equal(16, verses[15].VerseNumber);
            Assert.Contains("For God so loved", verses[15].Contents);
            // A chapter past the end of the book gives an empty sequence rather than an exception.
            Assert.Empty(Database.GetChapter("John", 22));
        }

        [Fact]
        public void SearchFindsThePhrase()
        {
            Assert.Contains(Database.Search("love one another"), verse => verse.Identifier.ToString() == "John 13:34");
            Assert.Empty(Database.Search("xylophone"));
        }

        [Fact]
        public void VersificationAcceptsOnlyAVerse()
        {
            IVerseIdentifier identifier;
            Assert.True(BookList.Get().TryCreateVerseIdentifier("john 3:16", out identifier));
            Assert.Equal("John 3:16", identifier.ToString());
            // A book name alone is refused here even though TryParse accepts it, so only a full
            // verse reference yields an identifier.
            Assert.False(BookList.Get().TryCreateVerseIdentifier("Genesis", out identifier));
            Assert.False(BookList.Get().TryCreateVerseIdentifier("love one another", out identifier));
        }
    }
}

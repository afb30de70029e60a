using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using WideMargin.MVCInterfaces;

namespace WideMargin.Database
{
    /// <summary>
    /// The King James text, read from kjv.tsv.gz: one verse a line, book, chapter, verse and text
    /// separated by tabs.
    /// </summary>
    public class BibleDatabase
    {
        private readonly Lazy<List<Verse>> verses;

        public BibleDatabase()
            : this(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "kjv.tsv.gz"))
        {
        }

        public BibleDatabase(string path)
        {
            verses = new Lazy<List<Verse>>(() => Read(path));
        }

        /// <summary>
        /// Reads the text. Every other method waits until it is read.
        /// </summary>
        public void Load()
        {
            GC.KeepAlive(verses.Value);
        }

        /// <summary>
        /// The chapter's verses, the book matched in any case; none where there is no such chapter.
        /// </summary>
        public IEnumerable<IVerse> GetChapter(string book, int chapter)
        {
            return verses.Value.Where(verse => IsIn(verse, book, chapter)).ToList();
        }

        /// <summary>
        /// The verses whose text holds the given text, in any case, in book order.
        /// </summary>
        public IEnumerable<Verse> Search(string text)
        {
            return verses.Value.Where(verse => verse.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) != -1).ToList();
        }

        /// <summary>
        /// The first verse of the chapter after the given one, the next book's first at a book's end;
        /// null after the last chapter.
        /// </summary>
        public IVerse GetNextChapter(string book, int chapter)
        {
            int last = verses.Value.FindLastIndex(verse => IsIn(verse, book, chapter));
            return last + 1 < verses.Value.Count ? verses.Value[last + 1] : null;
        }

        /// <summary>
        /// The last verse of the chapter before the given one; null before the first chapter.
        /// </summary>
        public IVerse GetPreviousChapter(string book, int chapter)
        {
            int first = verses.Value.FindIndex(verse => IsIn(verse, book, chapter));
            return first > 0 ? verses.Value[first - 1] : null;
        }

        private static bool IsIn(IVerse verse, string book, int chapter)
        {
            return verse.Chapter == chapter && string.Equals(verse.Book, book, StringComparison.OrdinalIgnoreCase);
        }

        private static List<Verse> Read(string path)
        {
            var read = new List<Verse>();
            using (var reader = new StreamReader(new GZipStream(File.OpenRead(path), CompressionMode.Decompress)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] fields = line.Split('\t');
                    read.Add(new Verse(fields[0], int.Parse(fields[1]), int.Parse(fields[2]), fields[3]));
                }
            }
            return read;
        }
    }
}

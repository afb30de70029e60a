using System;
using System.Collections.Generic;
using WideMargin.MVCInterfaces;

namespace WideMargin.Database
{
    /// <summary>
    /// What the text typed in the Bible bar stands for.
    /// </summary>
    public abstract class BibleBarResult
    {
        private string queryText;

        protected BibleBarResult(string queryText)
        {
            QueryText = queryText;
        }

        public string QueryText { get { return queryText; } private set { queryText = value; } }

        public abstract IEnumerable<IVerse> GetVerses(BibleDatabase database);
    }
}

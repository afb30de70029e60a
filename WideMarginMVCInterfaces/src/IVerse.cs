/*
 * Exposes a verse's book, chapter, number and text, plus an IVerseIdentifier.
 */
namespace WideMargin.MVCInterfaces
{
    public interface IVerse
    {
        string Book { get; }
        int Chapter { get; }
        int VerseNumber { get; }
        string Contents { get; }
        IVerseIdentifier Identifier { get; }
    }
}

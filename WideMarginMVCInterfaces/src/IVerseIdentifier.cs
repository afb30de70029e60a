/*
 * Names a verse by book, chapter and verse number alone, without its text.
 */
namespace WideMargin.MVCInterfaces
{
    public interface IVerseIdentifier
    {
        string Book { get; }
        int Chapter { get; }
        int VerseNumber { get; }
    }
}

// Stand-in for the SharpSword library, which no registry serves: only the members Wide Margin calls.
namespace SharpSword
{
    using WideMargin.MVCInterfaces;

    /// <summary>
    /// Knows which texts name a verse.
    /// </summary>
    public interface IVersification
    {
        bool TryCreateVerseIdentifier(string text, out IVerseIdentifier verseIdentifier);
    }
}

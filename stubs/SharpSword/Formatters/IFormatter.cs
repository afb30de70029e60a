// Stand-in for the SharpSword library, which no registry serves: only the members Wide Margin calls.
namespace SharpSword.Formatters
{
    /// <summary>
    /// Wraps a page of passage markup.
    /// </summary>
    public interface IFormatter
    {
        string Header();

        string Footer();
    }
}

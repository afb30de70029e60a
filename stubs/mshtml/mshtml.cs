// Stand-in for mshtml, Windows' browser engine, so that the WPF program compiles off Windows: only
// what GenericView calls. A build on Windows references the real Microsoft.mshtml instead.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        IHTMLElement body { get; }
    }

    public interface IHTMLElement
    {
        int offsetHeight { get; }
    }
}

namespace WideMargin.GUI
{
    /// <summary>
    /// The search results of a tab.
    /// </summary>
    public class SearchResultsWidget : FilteredView
    {
    }
}

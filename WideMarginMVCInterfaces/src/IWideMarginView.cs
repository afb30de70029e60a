/*
 * Application view contract: it runs, creates Bible views on demand, and reports requests for new
 * tabs.
 */
namespace WideMargin.MVCInterfaces
{
    using System;
    
    public interface IWideMarginView : IDisposable
    {
        void Run();

        IBibleView CreateBibleView(bool show);

        event EventHandler<EventArgs> NewTabRequest;

        bool Editable { get; set; }
    }
}

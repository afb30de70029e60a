using System;
using System.Threading;
using WideMargin.Database;
using WideMargin.MVCInterfaces;

namespace WideMargin.Controllers
{
    /// <summary>
    /// Joins the main window to the Bible text: loads the text while the window is not editable,
    /// and gives every tab a BibleController.
    /// </summary>
    public class WideMarginController
    {
        private readonly IWideMarginView _view;
        private readonly BibleDatabase _database;

        public WideMarginController(IWideMarginView view, BibleDatabase database)
        {
            _view = view;
            _database = database;
            _view.NewTabRequest += HandleNewTabRequest;
            _view.Editable = false;
            OpenTab(true);
            ThreadPool.QueueUserWorkItem(state =>
            {
                _database.Load();
                _view.Editable = true;
            });
        }

        /// <summary>
        /// Opens a tab, shown at once or left behind the current one.
        /// </summary>
        public BibleController OpenTab(bool show)
        {
            return new BibleController(this, _view.CreateBibleView(show), _database);
        }

        private void HandleNewTabRequest(object sender, EventArgs e)
        {
            OpenTab(true);
        }
    }
}

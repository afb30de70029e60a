/*
 * Adapts the GTK main window to IWideMarginView. The constructor initializes GTK and builds the
 * window. Run shows the window and then blocks in the GTK main loop. CreateBibleView adds a tab
 * whose SearchPage is returned as the IBibleView. The window's new-tab request is raised again as
 * this view's NewTabRequest, with this view as sender.
 */
using System;
using WideMargin.MVCInterfaces;
using WideMargin.Utilities;

namespace WideMargin.GUI
{
    public class GTKWideMarginView : IWideMarginView, IDisposable
    {
        #region Constructors

        public GTKWideMarginView ( )
        {

            // GTK must be initialized before any widget is created, so this comes before
            // MainWindow is built.
            Gtk.Application.Init ( );
            _mainWindow = new MainWindow ( );
            _mainWindow.NewTabRequest += HandleMainWindowNewTabRequest;
        }
        #endregion

        void HandleMainWindowNewTabRequest (object sender, EventArgs e)
        {
            EventHelper.Fire ( _newTabRequest, this, e );
        }

        #region IWideMarginView implementation

        public void Run ( )
        {
            _mainWindow.InitializeInvoke ( );
            _mainWindow.Show ( );
            Gtk.Application.Run ( );
        }

        public IBibleView CreateBibleView (bool show)
        {
            return _mainWindow.AddTab ( show );
        }

        public event EventHandler<EventArgs> NewTabRequest
        {
            add
            {
                _eventLock.Add ( ref _newTabRequest, value );
            }
            remove
            {
                _eventLock.Remove ( ref _newTabRequest, value );
            }
        }

        public bool Editable
        {
            get
            {
                return _mainWindow.Sensitive;
            }
            set
            {
                // The setter goes through the window's Invoke extension, so the change to
                // Sensitive is made on GTK's thread.
                _mainWindow.Invoke ( ( ) => _mainWindow.Sensitive = value );
            }
        }
        #endregion

        #region IDisposable implementation

        public void Dispose ( )
        {
        }
        #endregion

        #region Private Fields

        MainWindow _mainWindow;
        event EventHandler<EventArgs> _newTabRequest;
        EventLocker _eventLock = new EventLocker ( );
        #endregion

    }
}

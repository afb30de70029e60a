using System;
using System.Threading;
using Gtk;

namespace WideMargin.GUI
{
    /// <summary>
    /// Runs actions on GTK's thread.
    /// </summary>
    public static class WidgetExtensions
    {
        static Thread _guiThread;

        /// <summary>
        /// Takes the calling thread as GTK's thread; Run calls it before the main loop starts.
        /// </summary>
        public static void InitializeInvoke (this Widget widget)
        {
            _guiThread = Thread.CurrentThread;
        }

        /// <summary>
        /// Runs the action at once on GTK's thread. From any other thread, or before
        /// InitializeInvoke, the main loop runs it, in the order asked, once it runs.
        /// </summary>
        public static void Invoke (this Widget widget, System.Action action)
        {
            if ( Thread.CurrentThread == _guiThread )
            {
                action ( );
            }
            else
            {
                Application.Invoke ( delegate { action ( ); } );
            }
        }
    }
}

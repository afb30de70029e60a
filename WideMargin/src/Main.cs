using System;
using WideMargin.Controllers;
using WideMargin.Database;
using WideMargin.GUI;

namespace WideMargin
{
    /// <summary>
    /// Starts the GTK program: the database, the main window and the main controller.
    /// </summary>
    public static class MainClass
    {
        public static void Main (string[] args)
        {
            using ( GTKWideMarginView view = new GTKWideMarginView ( ) )
            {
                new WideMarginController ( view, new BibleDatabase ( ) );
                view.Run ( );
            }
        }
    }
}

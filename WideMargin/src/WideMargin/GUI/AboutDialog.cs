using System;
using Gtk;

namespace WideMargin.GUI
{
    /// <summary>
    /// Shows the text with a close button.
    /// </summary>
    public class AboutDialog : Dialog
    {
        public AboutDialog (string text)
        {
            Title = "About";
            VBox.PackStart ( new Label ( text ), true, true, 12 );
            AddButton ( Stock.Close, ResponseType.Close );
            VBox.ShowAll ( );
        }
    }
}

/*
 * Builds a tab header from a label, which starts as "New Tab", and a close button that raises
 * CloseClicked.
 */
using System;
using System.Windows.Controls;
using WideMargin.Utilities;

namespace WideMargin.Gui.Wpf
{
    /// <summary>
    /// A tab's header: its title and a close button.
    /// </summary>
    public class TabTitle : UserControl
    {
        private readonly Label _label = new Label { Content = "New Tab" };

        public TabTitle()
        {
            var closeButton = new Button { Content = "x" };
            // The sender is the TabTitle, not the button.
            closeButton.Click += (sender, e) => EventHelper.Fire(CloseClicked, this, EventArgs.Empty);
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(_label);
            panel.Children.Add(closeButton);
            Content = panel;
        }

        public event EventHandler<EventArgs> CloseClicked;

        /// <summary>
        /// Write-only; the label's content is the only place the title is kept.
        /// </summary>
        public string Text
        {
            set { _label.Content = value; }
        }
    }
}

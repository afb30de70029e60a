using System;
using System.Collections.Generic;
using System.Linq;
using Gtk;
using WideMargin.Database;
using WideMargin.GUI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WideMargin.Tests
{
    /// <summary>
    /// Reads the GTK widgets as a user sees them. Every test's widgets run on its own thread.
    /// </summary>
    public abstract class GtkTest : IDisposable
    {
        /// <summary>
        /// The text, read once for all the GTK tests.
        /// </summary>
        protected static readonly BibleDatabase Database = new BibleDatabase();

        protected GtkTest()
        {
            Application.Init();
            new Label().InitializeInvoke();
        }

        public void Dispose()
        {
            Pump();
            foreach (Window window in Window.ListToplevels())
            {
                window.Destroy();
            }
            Pump();
        }

        protected static void Pump()
        {
            while (Application.EventsPending())
            {
                Application.RunIteration();
            }
        }

        /// <summary>
        /// Shows the widget in a small window, so that GTK lays it out and it can scroll.
        /// </summary>
        protected static void ShowInWindow(Widget widget)
        {
            var window = new Window("test");
            window.Add(widget);
            window.SetDefaultSize(300, 200);
            window.ShowAll();
        }

        protected static IEnumerable<T> Find<T>(Widget widget) where T : Widget
        {
            var children = widget is Container ? ((Container)widget).Children : new Widget[0];
            return children.OfType<T>().Concat(children.SelectMany(Find<T>));
        }

        protected static string ShownText(Widget view)
        {
            return Find<TextView>(view).Single().Buffer.Text;
        }

        protected static void Click(Widget parent, string label)
        {
            Find<Button>(parent).Single(button => button.Label == label).Click();
        }
    }
}

namespace WideMargin.Utilities
{
    using System;

    /// <summary>
    /// Raises events that may have no handlers.
    /// </summary>
    public static class EventHelper
    {
        public static void Fire<T>(EventHandler<T> handler, object sender, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(sender, args);
            }
        }
    }
}

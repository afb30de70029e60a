namespace WideMargin.Utilities
{
    using System;

    /// <summary>
    /// Adds and removes event handlers under one lock, for events with their own accessors.
    /// </summary>
    public class EventLocker
    {
        private readonly object _lock = new object();

        public void Add<T>(ref EventHandler<T> handler, EventHandler<T> value) where T : EventArgs
        {
            lock (_lock)
            {
                handler += value;
            }
        }

        public void Remove<T>(ref EventHandler<T> handler, EventHandler<T> value) where T : EventArgs
        {
            lock (_lock)
            {
                handler -= value;
            }
        }
    }
}

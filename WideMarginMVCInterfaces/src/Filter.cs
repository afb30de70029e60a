namespace WideMargin.MVCInterfaces
{
    using System;

    /// <summary>
    /// Represents a filter that may be applied to text or searches.
    /// </summary>
    public class Filter
    {
        /// <summary>
        /// Held readonly, so a filter's name and action never change after construction.
        /// </summary>
        private readonly Action _filterAction;
        private readonly string _name;

        /// <summary>
        /// Initializes a new instance of the <see cref="Filter"/> class.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="filterAction">Function.</param>
        public Filter(string name, Action filterAction)
        {
            _filterAction = filterAction;
            _name = name;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Performs the filter action.
        /// </summary>
        public void PerformFilter()
        {
            // Throws if the filter was built with a null action, since no check is made
            // beforehand.
            _filterAction.Invoke();
        }
    }
}

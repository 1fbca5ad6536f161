using System;

namespace LanviTix.Programming.Editor.Ui
{
    /// <summary>
    /// A class to communicate information provided with a search options changed event.
    /// </summary>
    public class SearchOptionsChangedEventArgs : EventArgs
    {
        #region Properties

        /// <summary>
        /// Gets the search pattern that was input.
        /// </summary>
        public string SearchPattern { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the Match Case determined by the end user.
        /// </summary>
        public bool MatchCase { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the use of regular expressions was determined by the end user.
        /// </summary>
        public bool UseRegex { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the Whole Words option was determined by the end user.
        /// </summary>
        public bool WholeWords { get; private set; }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchOptionsChangedEventArgs"/> class.
        /// </summary>
        /// <param name="searchPattern">The search pattern that was input.</param>
        /// <param name="matchCase">A value indicating whether the Match Case determined by the end user.</param>
        /// <param name="useRegex">A value indicating whether the use of regular expressions was determined by the end user.</param>
        /// <param name="wholeWords">A value indicating whether the Whole Words option was determined by the end user.</param>
        public SearchOptionsChangedEventArgs(
            string searchPattern, 
            bool matchCase, 
            bool useRegex, 
            bool wholeWords)
        {
            // These values are set only here, so the object does not change after construction;
            // the pattern may be null.
            this.SearchPattern = searchPattern;
            this.MatchCase = matchCase;
            this.UseRegex = useRegex;
            this.WholeWords = wholeWords;
        }
    }
}

/*
 * Search settings: capability flags say which settings apply, while the setting properties raise
 * SearchOptionsChanged on every assignment. The capability flags are plain auto properties and
 * raise no event. A shared static Empty instance starts with every flag false and the default
 * search mode.
 */
using System;
using System.Diagnostics;

namespace BelneVel.AtomsServices.Interfaces.Search
{
    [DebuggerDisplay("SearchOptions (CanSearch = {CanSearch}; CanReplace = {CanReplace}; SearchMode = {SearchMode})")]
    public class SearchOptions : ISearchOptions
    {
        /// <summary>
        /// Holds the enum's default value until SearchMode is first set.
        /// </summary>
        private SearchMode searchMode;

        public event EventHandler SearchOptionsChanged;
        private Boolean matchCase;
        private Boolean matchWholeWord;
        private Boolean searchBackwards;
        private Boolean useRegEx;

        public Boolean CanMatchCase{ get; set; }
        public Boolean CanMatchWholeWord { get; set; }
        public Boolean CanSearchBackwards { get; set; }
        public Boolean CanUseRegEx { get; set; }
        public Boolean CanSearch { get; set; }
        public Boolean CanReplace { get; set; }

        public SearchMode SearchMode
        {
            get { return searchMode; }
            set
            {
                searchMode = value;
                // The event fires even when the new value equals the old one, so listeners can get
                // repeated notifications for unchanged settings.
                this.InvokeSearchOptionsChanged(EventArgs.Empty);
            }
        }

        public Boolean MatchCase
        {
            get { return matchCase; }
            set
            {
                matchCase = value;
                InvokeSearchOptionsChanged(EventArgs.Empty);
            }
        }

        public Boolean MatchWholeWord
        {
            get { return matchWholeWord; }
            set
            {
                matchWholeWord = value;
                InvokeSearchOptionsChanged(EventArgs.Empty);
            }
        }

        public Boolean SearchBackwards
        {
            get { return searchBackwards; }
            set
            {
                searchBackwards = value;
                InvokeSearchOptionsChanged(EventArgs.Empty);
            }
        }

        public Boolean UseRegEx
        {
            get { return useRegEx; }
            set
            {
                useRegEx = value;
                InvokeSearchOptionsChanged(EventArgs.Empty);
            }
        }
        /// <summary>
        /// One instance shared by every caller of Empty; because it is mutable, a change made
        /// through it is seen by all other users.
        /// </summary>
        private static readonly ISearchOptions emptySearchOptions = new SearchOptions();

        public static ISearchOptions Empty
        {
            get
            {
                return emptySearchOptions;
            }
        }

        public void InvokeSearchOptionsChanged(EventArgs args)
        {
            // Copying the delegate to a local first means a handler unsubscribing on another
            // thread between the null check and the call cannot cause a NullReferenceException.
            EventHandler handler = SearchOptionsChanged;
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}

namespace BelneVel.Controls.ComboBox {
    
    
    /// <summary>
    /// SearchTextCache.
    /// </summary>
    public class SearchTextCache {
        
        /// <summary>
        /// List of cached strings.
        /// </summary>
        protected System.Collections.Generic.IList<string> cachedStrings;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchTextCache" /> class.
        /// </summary>
        public SearchTextCache() {
            // By default, 20 terms are kept.
            this.CacheMaximum = 20;
            this.cachedStrings = new System.Collections.Generic.List<string>();
        }

        /// <summary>
        /// Gets or sets the maximum number of cache entries.
        /// </summary>
        public int CacheMaximum { get; set; }

        /// <summary>
        /// Gets the current cached values.
        /// </summary>
        public System.Collections.Generic.IList<string> CurrentValues {
            get {
                // This returns the live list, not a copy, so changes made through it alter the
                // cache.
                return this.cachedStrings;
            }
        }

        /// <summary>
        /// Gets the count of the cached values.
        /// </summary>
        public int CachCount {
            get {
                return this.cachedStrings.Count;
            }
        }

        /// <summary>
        /// Gets the last used search term.
        /// </summary>
        public string LastSearchText { get; private set; }

        /// <summary>
        /// Add a search term to the cache.
        /// </summary>
        /// <param name="searchtext">The search text.</param>
        public void Add(string searchtext) {
            // Null or empty terms are ignored, and LastSearchText is left unchanged.
            if (string.IsNullOrEmpty(searchtext)) {
                return;
            }

            // Matching is exact and case-sensitive; a repeated term is moved rather than
            // duplicated.
            if (this.cachedStrings.Contains(searchtext)) {
                this.cachedStrings.Remove(searchtext);
            }

            // A loop rather than a single removal lets a lowered CacheMaximum trim several entries
            // at once. It requires a CacheMaximum of at least 1. Example: with a maximum of 3 and
            // [c,b,a], adding d gives [d,c,b].
            while ((this.cachedStrings.Count >= this.CacheMaximum)) {
                this.cachedStrings.RemoveAt((this.CachCount - 1));
            }

            this.cachedStrings.Insert(0, searchtext);
            this.LastSearchText = searchtext;
        }
    }
}

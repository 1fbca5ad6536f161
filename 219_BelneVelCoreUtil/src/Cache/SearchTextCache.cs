/*
 * Keeps a bounded, most-recent-first list of search texts in an observable collection. Add inserts
 * a text at the front, or moves it there if it is already present, and drops entries from the end
 * to stay within the maximum. Delete removes a text and points LastSearchText at the new front
 * entry. The protected fields are shared with SearchedIpAddressCache, which overrides the virtual
 * members so that each change is persisted.
 */
namespace BelneVel.CoreUtil.Cache
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Windows;

    public class SearchTextCache : NotifyPropertyChanged, ISearchTextCache
    {
        protected int cacheMaximum;

        protected ObservableCollection<string> currentValues;

        public SearchTextCache()
        {
            // The capacity is 20 until a caller or subclass sets another value.
            this.cacheMaximum = 20;
            this.currentValues = new ObservableCollection<string>();
        }

        /// <summary>
        /// Counts through CurrentValues, so a null field counts as 0.
        /// </summary>
        public int CacheCount => this.CurrentValues.Count();

        public virtual int CacheMaximum
        {
            get => this.cacheMaximum;
            set => this.cacheMaximum = value;
        }

        public IEnumerable<string> CurrentValues
        {
            get => this.currentValues
                ?? new ObservableCollection<string>();

            set
            {
                // A reference-equal value is skipped. Any other sequence is copied into a fresh
                // collection, so later changes to the caller's sequence do not reach the cache.
                if (this.currentValues == value)
                {
                    return;
                }

                this.currentValues = new ObservableCollection<string>(value);
            }
        }

        public string LastSearchText { get; set; }

        public virtual void Add(string searchedIpAddress)
        {
            if (string.IsNullOrEmpty(searchedIpAddress))
            {
                return;
            }

            if (this.currentValues == null)
            {
                this.currentValues = new ObservableCollection<string>();
            }

            // Removing an existing copy first keeps entries unique and lets a repeated text move
            // to the front.
            if (this.currentValues.Contains(searchedIpAddress))
            {
                this.currentValues.Remove(searchedIpAddress);
            }

            // Trims from the end, where the oldest entries sit, until one slot is free. For
            // example, with maximum 3 and [c, b, a], adding d removes a and gives [d, c, b].
            while (this.currentValues.Count() >= this.CacheMaximum)
            {
                this.currentValues.RemoveAt(this.CacheCount - 1);
            }

            this.currentValues.Insert(0, searchedIpAddress);
            this.LastSearchText = searchedIpAddress;
        }

        public virtual void Delete(string searchedIpAddress)
        {
            if (string.IsNullOrEmpty(searchedIpAddress))
            {
                return;
            }

            if (this.currentValues.Contains(searchedIpAddress))
            {
                this.currentValues.Remove(searchedIpAddress);
            }

            if (this.currentValues.Any())
            {
                // Index 0 holds the most recently added text that remains.
                this.LastSearchText = this.currentValues.ElementAt(0);
            }
            else
            {
                this.LastSearchText = string.Empty;
            }
        }
    }
}

namespace BelneVel.Search.SearchResults
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using BelneVel.CoreUtil.Windows;

    /// <summary>
    /// View model of the search results pane: one entry per search that was run.
    /// </summary>
    public class SearchResultsViewModel : NotifyPropertyChanged, IDisposable
    {
        public SearchResultsViewModel()
        {
            this.Searches = new ObservableCollection<SearchViewModel>();
        }

        public ObservableCollection<SearchViewModel> Searches { get; private set; }

        /// <summary>
        /// Disposes and removes all searches.
        /// </summary>
        public void Dispose()
        {
            foreach (var search in this.Searches)
            {
                search.Dispose();
            }

            this.Searches.Clear();
        }

        /// <summary>
        /// Marks the hits in deleted files as out of date in every search.
        /// </summary>
        public void UpdateDeletedFiles(IEnumerable<string> deletedFiles)
        {
            var files = new List<string>(deletedFiles);
            foreach (var search in this.Searches)
            {
                search.UpdateDeletedFiles(files);
            }
        }
    }
}

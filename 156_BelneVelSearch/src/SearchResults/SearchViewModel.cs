namespace BelneVel.Search.SearchResults
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Input;

    using BelneVel.AtomsServices.Interfaces.Search;
    using BelneVel.CoreUtil.Logging;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.CoreUtil.Windows.Input;

    /// <summary>
    /// View model for the results of one search.
    /// </summary>
    public class SearchViewModel : NotifyPropertyChanged, IDisposable
    {
        #region Fields

        /// <summary>
        /// The close command.
        /// </summary>
        private ICommand closeCommand;

        /// <summary>
        /// The filtered view on the usages.
        /// </summary>
        private ListCollectionView collectionView;

        /// <summary>
        /// The refresh command.
        /// </summary>
        private ICommand refreshCommand;

        /// <summary>
        /// The select command.
        /// </summary>
        private ICommand selectCommand;

        /// <summary>
        /// The selected file.
        /// </summary>
        private InvolvedFile selectedFile;

        /// <summary>
        /// The usage count text.
        /// </summary>
        private string usageCount;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchViewModel"/> class.
        /// </summary>
        /// <param name="searchProvider">
        /// The search provider.
        /// </param>
        /// <param name="searchText">
        /// The search text.
        /// </param>
        /// <param name="currentOffset">
        /// The current offset.
        /// </param>
        public SearchViewModel(ISearchProvider searchProvider, string searchText, int currentOffset)
        {
            this.SearchProvider = searchProvider;
            this.SearchText = searchText;
            this.Offset = currentOffset;
            this.Header = string.Format(SearchWindowResources.SearchResultHeader, searchText);
            this.Usages = new ObservableCollection<SearchResultViewModel>();
            this.InvolvedFiles = new ObservableCollection<InvolvedFile>();

            // A failed first search is logged instead of thrown, so the view model still exists
            // with empty lists.
            try
            {
                this.UpdateUsages();
            }
            catch (Exception exception)
            {
                DebugLogger.WriteError(exception);
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                return this.closeCommand ?? (this.closeCommand = new RelayCommand(this.Remove, this.CanRemove));
            }
        }

        /// <summary>
        /// Gets the filtered view on the usages.
        /// </summary>
        public ICollectionView CollectionView
        {
            get
            {
                // The view is created on first use over Usages, so the filter always reads the
                // current SelectedFile.
                return this.collectionView ?? (this.collectionView = new ListCollectionView(this.Usages) { Filter = this.FilterCallback });
            }
        }

        /// <summary>
        /// Gets or sets the header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets the offset.
        /// </summary>
        public int Offset { get; set; }

        /// <summary>
        /// Gets the refresh command.
        /// </summary>
        public ICommand RefreshCommand
        {
            get
            {
                return this.refreshCommand ?? (this.refreshCommand = new RelayCommand(this.Refresh, this.CanReferesh));
            }
        }

        /// <summary>
        /// Gets or sets the action that removes this search.
        /// </summary>
        public Action<SearchViewModel> RemoveYourselfe { get; set; }

        /// <summary>
        /// Gets or sets the involved files.
        /// </summary>
        public ObservableCollection<InvolvedFile> InvolvedFiles { get; set; }

        /// <summary>
        /// Gets the search provider.
        /// </summary>
        public ISearchProvider SearchProvider { get; private set; }

        /// <summary>
        /// Gets the search text.
        /// </summary>
        public string SearchText { get; private set; }

        /// <summary>
        /// Gets the select command.
        /// </summary>
        public ICommand SelectCommand
        {
            get
            {
                return this.selectCommand ?? (this.selectCommand = new RelayCommand(this.Select));
            }
        }

        /// <summary>
        /// Gets or sets the action that selects this search.
        /// </summary>
        public Action<SearchViewModel> SelectYourselfe { get; set; }

        /// <summary>
        /// Gets or sets the selected file.
        /// </summary>
        public InvolvedFile SelectedFile
        {
            get
            {
                return this.selectedFile;
            }

            set
            {
                if (this.selectedFile == value)
                {
                    return;
                }

                this.selectedFile = value;
                this.FirePropertyChanged(() => this.SelectedFile);
                // Refresh reapplies FilterCallback so the list shows only the newly selected
                // file's usages.
                this.CollectionView.Refresh();
            }
        }

        /// <summary>
        /// Gets or sets the selected usage.
        /// </summary>
        public SearchResultViewModel SelectedUsage { get; set; }

        /// <summary>
        /// Gets or sets the usage count text.
        /// </summary>
        public string UsageCount
        {
            get
            {
                return this.usageCount;
            }

            set
            {
                this.usageCount = value;
                this.FirePropertyChanged(() => this.UsageCount);
            }
        }

        /// <summary>
        /// Gets or sets the usages.
        /// </summary>
        public ObservableCollection<SearchResultViewModel> Usages { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Releases the references held by this view model.
        /// </summary>
        public void Dispose()
        {
            this.SearchProvider = null;
            this.UsageCount = null;
            this.Header = null;
            this.SearchText = null;
            this.Usages.Clear();
            this.InvolvedFiles.Clear();
        }

        /// <summary>
        /// Marks usages and files of deleted files as out of date.
        /// </summary>
        /// <param name="deletedFiles">
        /// The deleted files.
        /// </param>
        public void UpdateDeletedFiles(IEnumerable<string> deletedFiles)
        {
            foreach (var deletedFile in deletedFiles)
            {
                foreach (var usage in this.Usages)
                {
                    // Usages match by path suffix, so a deleted name that ends another path marks
                    // that usage too.
                    if (usage.Path.EndsWith(deletedFile))
                    {
                        usage.OutOfDate = true;
                    }
                }

                var file = deletedFile;
                // The test is reversed here: the deleted path must end with the file's path, and
                // only the first such file is marked.
                var involvedFile = this.InvolvedFiles.FirstOrDefault(f => file.EndsWith(f.Path));
                if (involvedFile != null)
                {
                    involvedFile.OutOfDate = true;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Checks whether the search can be refreshed.
        /// </summary>
        private bool CanReferesh(object obj)
        {
            return this.SearchProvider.CanSearch(this.SearchText);
        }

        /// <summary>
        /// Checks whether the search can be removed.
        /// </summary>
        private bool CanRemove(object obj)
        {
            return this.RemoveYourselfe != null;
        }

        /// <summary>
        /// Filters the usages by the selected file.
        /// </summary>
        private bool FilterCallback(object obj)
        {
            // The all-files entry and no selection both show every usage.
            if (this.SelectedFile == null || this.SelectedFile.Path == SearchWindowResources.allFiles)
            {
                return true;
            }

            var usage = obj as SearchResultViewModel;
            // The file filter compares path endings ignoring case, unlike the case-sensitive
            // lookups in UpdateDeletedFiles and UpdateUsages.
            if (usage != null && usage.Path.EndsWith(this.SelectedFile.Path, StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Refreshes the search results.
        /// </summary>
        private void Refresh(object obj)
        {
            this.UpdateUsages();
        }

        /// <summary>
        /// Removes this search.
        /// </summary>
        private void Remove(object parameter)
        {
            if (this.RemoveYourselfe != null)
            {
                this.RemoveYourselfe(this);
            }
        }

        /// <summary>
        /// Selects this search.
        /// </summary>
        private void Select(object obj)
        {
            if (this.SelectYourselfe != null)
            {
                this.SelectYourselfe(this);
            }
        }

        /// <summary>
        /// Runs the search and rebuilds usages and involved files.
        /// </summary>
        private void UpdateUsages()
        {
            IEnumerable<ISearchResult> results;
            try
            {
                // ToList runs the search now, so an ArgumentException is caught here before the
                // old results are cleared.
                results = this.SearchProvider.Search(this.SearchText, this.Offset).ToList();
            }
            catch (ArgumentException)
            {
                MessageBox.Show(SearchWindowResources.UpdateOfSearchResultsFailed, SearchWindowResources.UpdateSearchResults, MessageBoxButton.OK, MessageBoxImage.Information);
                // On failure the previous usages and files remain as they were.
                return;
            }

            this.Usages.Clear();
            this.InvolvedFiles.Clear();

            // The all-files entry is always first and counts every hit; for example, 2 hits in one
            // file and 1 in another give 3, 2 and 1.
            var allFiles = new InvolvedFile(SearchWindowResources.allFiles);
            this.InvolvedFiles.Add(allFiles);

            foreach (var result in results)
            {
                this.Usages.Add(new SearchResultViewModel(result, this.SearchProvider.SearchOptions.MatchCase));

                var fileName = JumpHelpers.GetUserfriendlyName(result);
                // Files are grouped by exact, case-sensitive name, and each hit counts toward one
                // file.
                var involvedFile = this.InvolvedFiles.FirstOrDefault(x => x.Path.Equals(fileName));
                if (involvedFile == null)
                {
                    involvedFile = new InvolvedFile(fileName) { DisplayName = result.DisplayPath };
                    this.InvolvedFiles.Add(involvedFile);
                }

                involvedFile.Hits++;
                allFiles.Hits++;
            }

            // Selecting all files resets any earlier filter and refreshes the view.
            this.SelectedFile = allFiles;

            // The singular format is used only for exactly one result; zero results use the plural
            // format.
            var format = this.Usages.Count == 1 ? SearchWindowResources.SearchResultCountHeader : SearchWindowResources.SearchResultsCountHeader;
            this.UsageCount = string.Format(format, this.SearchProvider.DisplayText, this.Usages.Count);
        }

        #endregion
    }
}

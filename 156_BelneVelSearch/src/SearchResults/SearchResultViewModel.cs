namespace BelneVel.Search.SearchResults
{
    using BelneVel.AtomsServices.Interfaces.Search;
    using BelneVel.CoreUtil.Windows;

    /// <summary>
    /// One hit of a search as shown in the results list.
    /// </summary>
    public class SearchResultViewModel : NotifyPropertyChanged
    {
        private bool outOfDate;

        public SearchResultViewModel(ISearchResult result, bool matchCase)
        {
            this.Result = result;
            this.Path = JumpHelpers.GetUserfriendlyName(result);
        }

        public ISearchResult Result { get; private set; }

        /// <summary>
        /// Gets the user friendly path of the file holding the hit.
        /// </summary>
        public string Path { get; private set; }

        public bool OutOfDate
        {
            get
            {
                return this.outOfDate;
            }

            set
            {
                this.outOfDate = value;
                this.FirePropertyChanged(() => this.OutOfDate);
            }
        }
    }
}

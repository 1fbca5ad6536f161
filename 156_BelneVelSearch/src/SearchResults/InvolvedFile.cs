namespace BelneVel.Search.SearchResults
{
    using BelneVel.CoreUtil.Windows;

    /// <summary>
    /// A file that holds search hits; the entry for all files uses the "all files" text as its path.
    /// </summary>
    public class InvolvedFile : NotifyPropertyChanged
    {
        private int hits;

        private bool outOfDate;

        public InvolvedFile(string path)
        {
            this.Path = path;
            this.DisplayName = path;
        }

        public string Path { get; private set; }

        public string DisplayName { get; set; }

        public int Hits
        {
            get
            {
                return this.hits;
            }

            set
            {
                this.hits = value;
                this.FirePropertyChanged(() => this.Hits);
            }
        }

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

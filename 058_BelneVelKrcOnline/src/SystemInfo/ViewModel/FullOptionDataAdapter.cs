namespace BelneVel.KrcOnline.SystemInfo.ViewModel
{
    using KrcOnline.ViewModel;

    /// <summary>
    /// Provides an adapter for the FullOptionData, that adds 
    /// a download selection property
    /// </summary>
    public class FullOptionDataAdapter : ViewModelBase
    {
        /// <summary>The is checked for download.</summary>
        private bool isCheckedForDownload;

        /// <summary>Initializes a new instance of the <see cref="FullOptionDataAdapter"/> class.</summary>
        /// <param name="fullOptionData">The full option data.</param>
        /// <param name="parent">The parent.</param>
        public FullOptionDataAdapter(BelneVel.Contracts.OptionPackage.FullOptionData fullOptionData, ViewModelBase parent)
            : base(parent)
        {
            // The wrapped option data is kept as given. This adapter only adds the download
            // checkbox state that the view binds to.
            this.FullOptionData = fullOptionData;
            this.Resources = new BelneVel.Common.ResourceAccess.SimpleResourceAccessor(BelneVel.KrcOnline.SystemInfo.Resources.SystemInfoResource.ResourceManager, false); 
        }

        /// <summary>Gets or sets the full option data.</summary>
        public BelneVel.Contracts.OptionPackage.FullOptionData FullOptionData { get; set; }
        
        /// <summary>Gets or sets a value indicating whether is checked for download.</summary>
        public bool IsCheckedForDownload
        {
            get
            {
                return this.isCheckedForDownload;
            }

            set
            {
                // Returning on an unchanged value avoids raising PropertyChanged, which would make
                // download command state be re-evaluated needlessly.
                if (this.isCheckedForDownload == value)
                {
                    return;
                }
                this.isCheckedForDownload = value;
                this.OnPropertyChanged("IsCheckedForDownload");
            }
        }
    }
}

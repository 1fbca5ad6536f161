namespace BelneVel.Diff.ViewModels
{
    using System;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.Diff.DataContracts;

    /// <summary>
    /// View model of the merge control
    /// </summary>
    public class MergeControlViewModel : NotifyPropertyChanged, IDisposable
    {
        private string mergeProtocolDirectory;

        private string mergeProtocolFileName;

        private MergeResult mergeResult;

        private bool disposedValue;

        /// <summary>
        /// Merge options are fixed for the lifetime of this view model and can only be read from
        /// outside.
        /// </summary>
        public MergeControlViewModel(MergeOptions options)
        {
            this.MergeOptions = options;
        }

        /// <summary>
        /// Gets the merge options.
        /// </summary>
        public MergeOptions MergeOptions { get; private set; }

        /// <summary>
        /// Gets or sets the merge protocol directory.
        /// </summary>
        /// <value>
        /// The merge protocol directory.
        /// </value>
        public string MergeProtocolDirectory
        {
            get
            {
                return this.mergeProtocolDirectory;
            }

            set
            {
                this.mergeProtocolDirectory = value;
                this.FirePropertyChanged(() => this.MergeProtocolDirectory);
            }
        }

        /// <summary>
        /// Gets or sets the name of the merge protocol file.
        /// </summary>
        /// <value>
        /// The name of the merge protocol file.
        /// </value>
        public string MergeProtocolFileName
        {
            get
            {
                return this.mergeProtocolFileName;
            }

            set
            {
                this.mergeProtocolFileName = value;
                this.FirePropertyChanged(() => this.MergeProtocolFileName);
            }
        }

        /// <summary>
        /// Gets or sets the merge result.
        /// </summary>
        public MergeResult MergeResult
        {
            get
            {
                return this.mergeResult;
            }

            // Replacing the result does not dispose the old one; only Dispose releases the current
            // result.
            set
            {
                this.mergeResult = value;
                this.FirePropertyChanged(() => this.MergeResult);
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Guarded by disposedValue, so the merge result is disposed at most once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // dispose of the result
                    if (mergeResult != null)
                    {
                        mergeResult.Dispose();
                    }

                    // Cleared after disposal so the getter no longer returns the disposed result.
                    mergeResult = null;
                }

                disposedValue = true;
            }
        }
    }
}

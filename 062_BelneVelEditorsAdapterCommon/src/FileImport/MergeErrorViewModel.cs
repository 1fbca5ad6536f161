namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System.Collections.Generic;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.Krl2.Compare;

    /// <summary>
    ///     Provides the view model for a merge error.
    /// </summary>
    internal class MergeErrorViewModel : NotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        ///     Field for <see cref="SelectedError" />.
        /// </summary>
        private SyntaxError selectedError;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="MergeErrorViewModel" /> class.
        /// </summary>
        /// <param name="mergeRun">Represents the entire merge run.</param>
        /// <param name="mergeData">Contains the merge relevant data.</param>
        public MergeErrorViewModel(IMergeRun mergeRun, MergeData mergeData)
        {
            this.MergeRun = mergeRun;
            this.MergeData = mergeData;
            // The errors are copied, so later changes to the run's error collection do not show up
            // here.
            this.Errors = new List<SyntaxError>(mergeRun.Errors);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a list with all errors.
        /// </summary>
        /// <value>All Errors as syntax error list.</value>
        public IList<SyntaxError> Errors { get; set; }

        /// <summary>
        ///     Gets the merge data.
        /// </summary>
        public MergeData MergeData { get; }

        /// <summary>
        ///     Gets provides the entire merge run.
        /// </summary>
        public IMergeRun MergeRun { get; }

        /// <summary>
        ///     Gets or sets the selected error.
        /// </summary>
        public SyntaxError SelectedError
        {
            get
            {
                return this.selectedError;
            }

            set
            {
                // Equal values raise no change notification.
                if (Equals(value, this.selectedError))
                {
                    return;
                }

                this.selectedError = value;
                this.FirePropertyChanged(() => this.SelectedError);
            }
        }

        #endregion
    }
}

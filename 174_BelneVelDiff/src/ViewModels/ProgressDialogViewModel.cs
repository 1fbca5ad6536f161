/*
 * Holds the header, message and numeric progress shown in the progress dialog. Every set raises a
 * change notification, even when the value is unchanged, so the bound view refreshes.
 */
namespace BelneVel.Diff.ViewModels
{
    using BelneVel.CoreUtil.Windows;

    /// <summary>
    /// View model for the progress dialog.
    /// </summary>
    public class ProgressDialogViewModel : NotifyPropertyChanged
    {
        private string header;

        private string progressMessage;

        /// <summary>
        /// Stored exactly as given; nothing here clamps or checks its range.
        /// </summary>
        private double progressValue;

        public string Header
        {
            get
            {
                return this.header;
            }

            set
            {
                this.header = value;
                this.FirePropertyChanged(() => this.Header);
            }
        }

        public string ProgressMessage
        {
            get
            {
                return this.progressMessage;
            }

            set
            {
                this.progressMessage = value;
                this.FirePropertyChanged(() => this.ProgressMessage);
            }
        }

        public double ProgressValue
        {
            get
            {
                return this.progressValue;
            }

            set
            {
                this.progressValue = value;
                this.FirePropertyChanged(() => this.ProgressValue);
            }
        }
    }
}

/*
 * Holds one display filter as a bindable pair of a label and a checked flag. Each setter stores
 * the new value and raises a change notification only when it differs from the stored one, so a
 * binding that writes back the same value triggers no event.
 */
using BelneVel.Common.ViewModel;
using BelneVel.Inspection.VersionIndependent.Contracts.Data;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters
{
    public class DisplayFilterAdapter : PropertyChangedNotifier, IDisplayFilter
    {
        #region Fields

        private string displayName;

        private bool isChecked;

        #endregion Fields

        #region Properties

        /// <inheritdoc />
        public string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                // Uses ordinal string equality, so null and an empty string count as different
                // values, and switching between them notifies.
                if (this.displayName == value)
                {
                    return;
                }

                this.displayName = value;
                FirePropertyChanged(() => DisplayName);
            }
        }

        /// <inheritdoc />
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }

            set
            {
                if (this.isChecked == value)
                {
                    return;
                }

                this.isChecked = value;
                FirePropertyChanged(() => IsChecked);
            }
        }

        #endregion Properties
    }
}

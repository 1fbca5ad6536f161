using System.Linq;
using BelneVel.CoreUtil.Windows;

namespace BelneVel.Dtms.Base.UserInterface.ModuleEditor.ViewModel
{
    /// <summary>
    /// Used in binding the categories view to show module and image catalog. Currently has all logic duplicated and
    /// not inheriting from ModuleDescriptionViewModel just for simplicity purposes.
    /// </summary>
    public class DescriptableEntry : NotifyPropertyChanged
    {
        string description;
        string displayName;

        /// <summary>
        /// The constructors set fields directly and raise no change notification.
        /// </summary>
        public DescriptableEntry() { }

        public DescriptableEntry(string displayName)
        {
            this.displayName = displayName;
        }

        public DescriptableEntry(string description, string displayName) : this(displayName)
        {
            this.description = description;
        }

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is the same.
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                FirePropertyChanged(nameof(Description));
            }
        }

        public string DisplayName
        {
            get { return displayName; }
            set
            {
                displayName = value;
                FirePropertyChanged(nameof(DisplayName));
            }
        }        
    }
}

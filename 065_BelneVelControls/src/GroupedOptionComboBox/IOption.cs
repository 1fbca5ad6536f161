using System.ComponentModel;

namespace BelneVel.Controls.GroupedOptionComboBox
{
    /// <summary>
    /// Represents one single option.
    /// </summary>
    public interface IOption : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets reference to the parent group.
        /// </summary>
        IOptionGroup Group { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this option is active.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets the internal name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the name which should be displayed in UI.
        /// </summary>
        string DisplayName { get; set; }
    }
}

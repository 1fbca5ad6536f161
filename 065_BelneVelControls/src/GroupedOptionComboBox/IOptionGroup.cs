using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.Controls.GroupedOptionComboBox
{
    /// <summary>
    /// Represents one group of options.
    /// </summary>
    public interface IOptionGroup : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the internal name.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Gets all options which belongs to this group.
        /// </summary>
        ICollection<IOption> Options { get; }

        /// <summary>
        /// Called by an interested party, when any options' IsActive property has changed.
        /// </summary>
        /// <param name="option">The option which has been changed.</param>
        void OnUpdateIsActive(IOption option);
    }
}

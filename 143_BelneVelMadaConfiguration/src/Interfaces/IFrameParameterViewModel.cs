using BelneVel.Atoms.Kinematic;
using BelneVel.MadaConfiguration.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;

namespace BelneVel.MadaConfiguration.Interfaces
{
    /// <summary>
    /// Provides the interface for frame parameter view models.
    /// </summary>
    public interface IFrameParameterViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// The frame value edited through this view model; raising PropertyChanged on set is what
        /// keeps bound WPF views current.
        /// </summary>
        Frame Value { get; set; }
        /// <summary>
        /// The editable items of the frame, exposed as a list for binding.
        /// </summary>
        IList<FrameItem> FrameItems { get; }

        /// <summary>
        /// Gets the name of the variable.
        /// </summary>
        string VariableName { get; }
    }
}

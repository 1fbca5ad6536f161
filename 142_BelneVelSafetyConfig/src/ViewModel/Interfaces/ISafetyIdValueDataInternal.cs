using System;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;

namespace BelneVel.SafetyConfig.ViewModel.Interfaces
{
    /// <summary>
    /// Adds editing state to a safety id: activation, a changed flag, a display name and the owning
    /// device. ActivationStateHasChanged is settable, so callers can clear it after handling
    /// ActivationChanged.
    /// </summary>
    public interface ISafetyIdValueDataInternal : ISafetyIdValueData
    {
        /// <summary>
        ///     Event raised, if the activation state has been changed
        /// </summary>
        event EventHandler<EventArgs<bool>> ActivationChanged;

        /// <summary>
        ///     Gets or sets whether the activation state has been changed
        /// </summary>
        bool ActivationStateHasChanged { get; set; }

        /// <summary>
        ///     Gets or sets the name of the plugged safety device
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        ///     Gets or sets whether the safety master is plugged or not
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Gets the safety device which this id belongs to.
        /// </summary>
        SafetyDevice GetSafetyDevice();
    }
}

using System.ComponentModel;

namespace BelneVel.Interfaces.Safety
{
    /// <summary>
    /// Braking before restricted areas. Property changes are raised so the UI can update.
    /// </summary>
    public interface ISafetyBrakeBeforeRestrictedAreasData : INotifyPropertyChanged
    {
        /// <summary>
        /// True when the feature exists for this configuration.
        /// </summary>
        bool IsAvailable { get; }

        IEnumValueData Enabled { get; }
        /// <summary>
        /// True when the settings may be edited.
        /// </summary>
        bool IsConfigurationAllowed { get; }

        /// <summary>
        /// Keep in mind that brake parameters also depend on the values of
        /// <see cref="ISafetyAxis.AdjustmentPosition"/> and <see cref="ISafetyAxisData.GlobalAxisVelocityLinear"/>/<see cref="ISafetyAxisData.GlobalAxisVelocityRotational"/>.
        /// </summary>
        bool IsConfigurationValid { get; }

        /// <summary>
        /// True when the feature is in effect.
        /// </summary>
        bool IsActivated { get; }

        /// <summary>
        /// Recalculates the braking parameters. Call it after axis adjustment positions or global
        /// axis velocities change.
        /// </summary>
        void UpdateBrakingBeforeParameters();
    }
}

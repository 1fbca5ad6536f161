/*
 * Reads, changes and resets the global linear and rotational maximum axis velocities of one
 * controller. Each call fetches a velocity model from the injected provider and throws
 * ArgumentException when none exists. It then changes that model in place and raises the matching
 * change event, passing a DTO snapshot of the model as the sender. Set operations add the model's
 * validation result to the event args, and reset does not. MEF exports the class under its
 * interface and supplies the provider through the importing constructor.
 */
using System;
using System.ComponentModel.Composition;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;
using BelneVel.Interfaces.Safety;
using LanviTix.SafetyConfiguration.Validation;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(IAxesVelocityMonitoringAppService))]
    public class AxesVelocityMonitoringAppService : IAxesVelocityMonitoringAppService
    {
        /// <summary>
        /// The provider is the only state: models are not cached, so every call works on whatever
        /// the provider returns at that moment.
        /// </summary>
        private readonly ISafetyAxesDataProv axesVelocityModelProvider;

        [ImportingConstructor]
        public AxesVelocityMonitoringAppService([Import(typeof(ISafetyAxesDataProv))]ISafetyAxesDataProv axesVelocityModelProvider)
        {
            this.axesVelocityModelProvider = axesVelocityModelProvider;
        }

        public event EventHandler<AxisVelocityEventArgs> LinearAxesMaxVelocityChanged;
        public event EventHandler<AxisVelocityEventArgs> RotationalAxesMaxVelocityChanged;

        // Loading the axes velocities from the store
        public IAxesVelocityDto GetAxesVelocityDto(string controllerId)
        {
            // Callers get a DTO projection of the model, not the model itself.
            var velModel = GetAxisVelocityModel(controllerId);

            if (velModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            return velModel.AsVelocityDto();
        }

        // Reset axes velocities
        public void ResetToDefault(string controllerId)
        {
            var velModel = GetAxisVelocityModel(controllerId);

            if (velModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            // Linear is reset and announced before rotational, so the first event's DTO shows the
            // linear default next to the old rotational value, and the second shows both defaults.
            velModel.GlobalAxisVelocityLinear.ToDefault();
            LinearAxesMaxVelocityChanged?.Invoke(velModel.AsVelocityDto(), new AxisVelocityEventArgs(controllerId));

            velModel.GlobalAxisVelocityRotational.ToDefault();
            RotationalAxesMaxVelocityChanged?.Invoke(velModel.AsVelocityDto(), new AxisVelocityEventArgs(controllerId));
        }

        // Saving the axes velocity in the store
        public void SetLinearAxesMaxVelocity(double velocity, string controllerId)
        {
            var velModel = GetAxisVelocityModel(controllerId);

            if (velModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            // The value is stored as text in invariant culture, so 1.5 becomes "1.5" with a dot
            // whatever the user's locale.
            velModel.GlobalAxisVelocityLinear.CurrentValue = Convert.ToString(velocity, System.Globalization.CultureInfo.InvariantCulture);
            // Validate runs after the write, so its result describes the new value, and the value
            // stays in the model whatever that result is.
            LinearAxesMaxVelocityChanged?.Invoke(velModel.AsVelocityDto(), new AxisVelocityEventArgs(controllerId, velModel.Validate()));
        }

        public void SetRotationalAxesMaxVelocity(double velocity, string controllerId)
        {
            var velModel = GetAxisVelocityModel(controllerId);

            if (velModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            velModel.GlobalAxisVelocityRotational.CurrentValue = Convert.ToString(velocity, System.Globalization.CultureInfo.InvariantCulture);
            RotationalAxesMaxVelocityChanged?.Invoke(velModel.AsVelocityDto(), new AxisVelocityEventArgs(controllerId, velModel.Validate()));
        }

        /// <summary>
        /// The single lookup point: a null from the provider is what each public method checks for.
        /// </summary>
        private ISafetyAxisData GetAxisVelocityModel(string controllerId) => axesVelocityModelProvider.GetAxesData(controllerId);
    }
}

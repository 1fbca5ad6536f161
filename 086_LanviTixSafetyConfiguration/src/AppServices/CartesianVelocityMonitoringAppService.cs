/*
 * Edits a controller's Cartesian velocity limits (the global maximum, the reduced TCP velocity and
 * the reduced TCP velocity for T1) plus an on/off flag for Cartesian monitoring. Every call
 * fetches the controller's common safety data from the provider and throws ArgumentException when
 * there is none. Each setter writes one value and then raises its matching event. That event's
 * sender is the changed data, and its arguments carry the controller id and, for velocity setters,
 * the whole model's validation result. ResetToDefault restores the three velocities one after
 * another, raising an event per value.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;
using LanviTix.SafetyConfiguration.DTOs;
using LanviTix.SafetyConfiguration.Validation;
using BelneVel.Interfaces.Safety;

namespace LanviTix.SafetyConfiguration.AppServices
{
    [Export(typeof(ICartesianVelocityMonitoringAppService))]
    public class CartesianVelocityMonitoringAppService : ICartesianVelocityMonitoringAppService
    {
        /// <summary>
        /// The only dependency; it supplies the mutable per-controller data that the setters write
        /// into.
        /// </summary>
        private readonly ICartesianVelocityDataProvider cartesianVelocityModelProvider;

        [ImportingConstructor]
        public CartesianVelocityMonitoringAppService([Import(typeof(ICartesianVelocityDataProvider))] ICartesianVelocityDataProvider cartesianVelocityModelProvider)
        {
            this.cartesianVelocityModelProvider = cartesianVelocityModelProvider;
        }

        /// <summary>
        /// These events use the sender argument as the payload: most pass a DTO snapshot, while
        /// CartesianMonitoringChanged passes the boxed bool.
        /// </summary>
        public event EventHandler<CartesianVelocityEventArgs> CartesianMaxVelocityChanged;

        public event EventHandler<CartesianVelocityEventArgs> CartesianMonitoringChanged;

        public event EventHandler<CartesianVelocityEventArgs> CartesianReducedVelocityChanged;

        public event EventHandler<CartesianVelocityEventArgs> CartesianReducedVelocityT1Changed;

        public ICartesianVelocityDto GetCartesianVelocityDto(string controllerId)
        {
            var velocityModel = this.GetCartesianVelocityModel(controllerId);

            if (velocityModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            return velocityModel.AsVelocityDto();
        }

        public void ResetToDefault(string controllerId)
        {
            var cartesianVelocityModel = this.GetCartesianVelocityModel(controllerId);

            if (cartesianVelocityModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            // Each reset is followed by its own event, with a DTO taken right after it. The first
            // event's DTO therefore already shows the default global value while both TCP values
            // are still the old ones. These reset events carry no validation result.
            cartesianVelocityModel.CartesianVelocityGlobal.ToDefault();
            this.CartesianMaxVelocityChanged?.Invoke(cartesianVelocityModel.AsVelocityDto(), new CartesianVelocityEventArgs(controllerId));

            cartesianVelocityModel.CartesianVelocityTcp.ToDefault();
            this.CartesianReducedVelocityChanged?.Invoke(cartesianVelocityModel.AsVelocityDto(), new CartesianVelocityEventArgs(controllerId));

            cartesianVelocityModel.CartesianVelocityTcpT1.ToDefault();
            this.CartesianReducedVelocityT1Changed?.Invoke(cartesianVelocityModel.AsVelocityDto(), new CartesianVelocityEventArgs(controllerId));
        }

        public void SetCartesianMonitoring(bool monitoringEnabled, string controllerId)
        {
            var cartesianVelocityModel = this.GetCartesianVelocityModel(controllerId);

            if (cartesianVelocityModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            cartesianVelocityModel.CartesianMonitoringEnabled.CurrentBoolValue = monitoringEnabled;
            // Unlike the velocity setters, no validation runs here, and the new flag value itself
            // is sent as the sender.
            this.CartesianMonitoringChanged?.Invoke(monitoringEnabled, new CartesianVelocityEventArgs(controllerId));
        }

        public void SetCartesianMaxVelocity(double velocity, string controllerId)
        {
            var velocityModel = this.GetCartesianVelocityModel(controllerId);

            if (velocityModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            // Values are stored as text in the invariant culture, so 250.5 becomes "250.5" even
            // where the current culture would write "250,5".
            velocityModel.CartesianVelocityGlobal.CurrentValue = velocity.ToString(CultureInfo.InvariantCulture);
            // Validate runs after the write, so the event reports whether the model is valid with
            // the new value in place.
            this.CartesianMaxVelocityChanged?.Invoke(velocityModel.AsVelocityDto(), new CartesianVelocityEventArgs(controllerId, velocityModel.Validate()));
        }

        public void SetCartesianReducedVelocity(double velocity, string controllerId)
        {
            var velocityModel = this.GetCartesianVelocityModel(controllerId);

            if (velocityModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            velocityModel.CartesianVelocityTcp.CurrentValue = velocity.ToString(CultureInfo.InvariantCulture);
            this.CartesianReducedVelocityChanged?.Invoke(velocityModel.AsVelocityDto(), new CartesianVelocityEventArgs(controllerId, velocityModel.Validate()));
        }

        public void SetCartesianReducedVelocityT1(double velocity, string controllerId)
        {
            var velocityModel = this.GetCartesianVelocityModel(controllerId);

            if (velocityModel == null)
            {
                throw new ArgumentException("Required velocity data doesn't exist for given controller.");
            }

            velocityModel.CartesianVelocityTcpT1.CurrentValue = velocity.ToString(CultureInfo.InvariantCulture);
            this.CartesianReducedVelocityT1Changed?.Invoke(velocityModel.AsVelocityDto(), new CartesianVelocityEventArgs(controllerId, velocityModel.Validate()));
        }

        private ICommonSafetyData GetCartesianVelocityModel(string controllerId)
        {
            return cartesianVelocityModelProvider.GetVelocityData(controllerId);
        }
    }
}

/*
 * Carries the Cartesian velocity-monitoring settings: an on/off flag plus maximum, reduced and
 * reduced-T1 limits, each as a double value object. As a class it is passed by reference, and its
 * get-only properties keep the stored references fixed after construction.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal class CartesianVelocityDto : ICartesianVelocityDto
    {
        public CartesianVelocityDto(bool cartesianMonitoringEnabled, IValueObject<double> cartesianMaxVelocity,
                                    IValueObject<double> cartesianReducedVelocity, IValueObject<double> cartesianReducedVelocityT1)
        {
            // The flag is stored next to the limits without gating them, so the limits are kept
            // even when monitoring is disabled.
            this.CartesianMonitoringEnabled = cartesianMonitoringEnabled;
            this.CartesianMaxVelocity = cartesianMaxVelocity;
            this.CartesianReducedVelocity = cartesianReducedVelocity;
            this.CartesianReducedVelocityT1 = cartesianReducedVelocityT1;
        }

        public IValueObject<double> CartesianMaxVelocity { get; }
        public bool CartesianMonitoringEnabled { get; }
        public IValueObject<double> CartesianReducedVelocity { get; }
        public IValueObject<double> CartesianReducedVelocityT1 { get; }
    }
}

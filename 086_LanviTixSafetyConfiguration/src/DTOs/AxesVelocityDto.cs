/*
 * Read-only pairing of the maximum velocities for linear and rotational axes, each held as a
 * double value object and exposed through the velocity-monitoring contract; the constructor stores
 * both as passed, with no null or range check.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.VelocityMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal class AxesVelocityDto : IAxesVelocityDto
    {
        public AxesVelocityDto(IValueObject<double> linearAxesMaxVelocity, IValueObject<double> rotationalAxesMaxVelocity)
        {
            this.LinearAxesMaxVelocity = linearAxesMaxVelocity;
            this.RotationalAxesMaxVelocity = rotationalAxesMaxVelocity;
        }

        public IValueObject<double> LinearAxesMaxVelocity { get; }
        public IValueObject<double> RotationalAxesMaxVelocity { get; }
    }
}

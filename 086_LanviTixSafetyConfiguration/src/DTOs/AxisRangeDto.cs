/*
 * Read-only struct holding one axis's lower and upper bounds as double value objects, keyed by an
 * axis number.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.SpaceMonitoring;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct AxisRangeDto : IAxisRangeDto
    {
        /// <summary>
        /// The constructor's axisNumber becomes AxisId, and the bounds are stored as given; lower
        /// is not checked against upper.
        /// </summary>
        public AxisRangeDto(uint axisNumber, IValueObject<double> lowerBound, IValueObject<double> upperBound)
        {
            this.AxisId = axisNumber;
            this.LowerBound = lowerBound;
            this.UpperBound = upperBound;
        }

        public uint AxisId { get; }
        public IValueObject<double> LowerBound { get; }
        public IValueObject<double> UpperBound { get; }
    }
}

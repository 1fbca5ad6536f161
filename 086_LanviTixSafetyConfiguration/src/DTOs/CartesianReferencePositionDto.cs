/*
 * Read-only struct carrying a Cartesian reference position as three double value objects, one each
 * for X, Y and Z. Because it is a struct, copying it copies the three references, so all copies
 * point to the same value objects.
 */
using LanviTix.SafetyConfiguration.Contracts;
using LanviTix.SafetyConfiguration.Contracts.ReferencePosition;

namespace LanviTix.SafetyConfiguration.DTOs
{
    internal readonly struct CartesianReferencePositionDto : ICartesianReferencePositionDto
    {
        public CartesianReferencePositionDto(IValueObject<double> xCoordinate, IValueObject<double> yCoordinate,
                                             IValueObject<double> zCoordinate)
        {
            this.XCoordinate = xCoordinate;
            this.YCoordinate = yCoordinate;
            this.ZCoordinate = zCoordinate;
        }

        public IValueObject<double> XCoordinate { get; }
        public IValueObject<double> YCoordinate { get; }
        public IValueObject<double> ZCoordinate { get; }
    }
}

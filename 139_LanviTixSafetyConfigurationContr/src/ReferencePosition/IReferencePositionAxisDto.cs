/*
 * Axis view for reference positions: the editable position with its unit, plus the plain mastering
 * position, minimum reference distance and group.
 */
namespace LanviTix.SafetyConfiguration.Contracts.ReferencePosition
{
    public interface IReferencePositionAxisDto : ISafetyAxisDto
    {
        bool IsExternal { get; }

        double MasteringPosition { get; }

        double MinRefDistance { get; }

        uint ReferenceGroup { get; }

        IValueObject<double> ReferencePosition { get; }
    }
}

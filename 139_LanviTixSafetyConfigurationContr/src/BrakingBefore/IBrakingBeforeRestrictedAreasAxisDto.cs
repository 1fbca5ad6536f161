/*
 * Read-only view of one axis for braking before restricted areas; the brake ramp gradient carries
 * a unit, while the ramp stop data is plain.
 */
namespace LanviTix.SafetyConfiguration.Contracts.BrakingBefore
{
    public interface IBrakingBeforeRestrictedAreasAxisDto : ISafetyAxisDto
    {
        IValueObject<double> BrakeRampGradient { get; }

        uint CouplingGroupNumber { get; }
        
        bool IsCoupling { get; }

        bool IsLinear { get; }

        bool IsRampStopApproved { get; }

        bool IsSimulated { get; }

        uint RampStopGroup { get; }
    }
}

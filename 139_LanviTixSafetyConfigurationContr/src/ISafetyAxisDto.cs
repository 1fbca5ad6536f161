/*
 * Identity shared by axis views: uint id, name and interpolator number.
 */
namespace LanviTix.SafetyConfiguration.Contracts
{
    public interface ISafetyAxisDto
    {
        uint AxisId { get; }

        string AxisName { get; }

        int InterpolatorNumber { get; }
    }
}

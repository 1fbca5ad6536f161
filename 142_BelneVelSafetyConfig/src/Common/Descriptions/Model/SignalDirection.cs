/*
 * Direction of a signal; In and Out are its only values.
 */
namespace BelneVel.SafetyConfig.Common.Descriptions.Model
{
    public enum SignalDirection
    {
        In,
        Out,
    }
}

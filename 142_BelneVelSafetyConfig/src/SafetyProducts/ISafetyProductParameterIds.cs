/*
 * Exposes one list of parameter id strings for each of four safety products, including None.
 */
using System.Collections.Generic;


namespace BelneVel.SafetyConfig.SafetyProducts
{
    public interface ISafetyProductParameterIds
    {
        IList<string> None { get; }
        IList<string> SafeRangeMonitoring { get; }
        IList<string> SafeSingleBrake { get; }
        IList<string> SafeVelocityMonitoring { get; }
    }
}

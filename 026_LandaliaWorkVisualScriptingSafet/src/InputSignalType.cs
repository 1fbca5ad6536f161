/*
 * Sources an input signal can come from, or NotUsed.
 */
using BelneVel.SafetyConfig.Common;

namespace Landalia.WorkVisual.Scripting.SafetyConfig
{
    public enum InputSignalType
    {
        NotUsed,
        ExternalPlc,
        Krc
    }
}

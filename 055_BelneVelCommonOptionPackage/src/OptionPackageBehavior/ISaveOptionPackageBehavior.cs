/*
 * Declares save-time settings: a progress sink and a cancel flag.
 */
using Syritia.Components;

namespace BelneVel.Common.OptionPackage.OptionPackageBehavior
{
    public interface ISaveOptionPackageBehavior
    {
        bool IsCanceled { get; }

        IProgress Progress { get; }
    }
}

/*
 * Holds one axis's gear damping value and the global damping adaption state, each null when its
 * element was absent.
 */
using Landalia.MachineConfig.Files.EkoData;

namespace Landalia.MachineConfig.Files.Robcor
{
    public class Damper
    {
        public DamperAdaptionType? AdaptionType
        {
            get;
            set;
        }

        public double? Damping
        {
            get;
            set;
        }
    }
}

/*
 * Cutoff frequency and damping of a slave's tension filter, each null when not read.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    public class Filter
    {
        public double? CutoffFrequencey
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

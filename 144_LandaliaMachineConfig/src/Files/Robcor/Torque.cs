/*
 * Maximum tension torque and threshold for one axis, each null when absent.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    public class Torque
    {
        public double? TensionMaximum
        {
            get;
            set;
        }

        public double? Threshold
        {
            get;
            set;
        }
    }
}

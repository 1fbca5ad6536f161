/*
 * Per-axis spring values read by RobcorDat. Adaption is filled only for axis 1, and this
 * StiffnessLowLoad is a single number, unlike the class of the same name used by Adaption.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    public class Spring
    {
        public Adaption Adaption
        {
            get;
            set;
        }

        public double? OffsetHighLoad
        {
            get;
            set;
        }

        public double? StiffnessHighLoad
        {
            get;
            set;
        }

        public double? StiffnessLowLoad
        {
            get;
            set;
        }

        public double? WidthSpline
        {
            get;
            set;
        }
    }
}

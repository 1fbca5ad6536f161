/*
 * Holds the spring adaption settings that RobcorDat reads from fixed $EKO_DAT elements. It is
 * attached only to the spring of axis 1, and a null property means that element had no value.
 */
using Landalia.MachineConfig.Files.EkoData;

namespace Landalia.MachineConfig.Files.Robcor
{
    public class Adaption
    {
        public double? FactorHighLoad
        {
            get;
            set;
        }

        public int? InertiaCalculation
        {
            get;
            set;
        }

        public StiffnessLowLoad StiffnessLowLoad
        {
            get;
            set;
        }

        public SpringAdaptionType? Type
        {
            get;
            set;
        }
    }
}

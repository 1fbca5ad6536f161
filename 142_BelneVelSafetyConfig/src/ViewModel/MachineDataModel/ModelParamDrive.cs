/*
 * Immutable carrier of five double values for one drive, all set once through the constructor. It
 * does no validation, so zero, negative or non-finite values pass through unchanged.
 */
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.ViewModel.MachineDataModel
{
    [ExcludeFromAutomaticTest]
    public class ModelParamDrive
    {
        public ModelParamDrive(double velAxisMa, double ratMotAxN, double ratMotAxD, double ratMotEncN, double ratMotEncD)
        {
            VelAxisMa = velAxisMa;
            RatMotAxN = ratMotAxN;
            RatMotAxD = ratMotAxD;
            RatMotEncN = ratMotEncN;
            RatMotEncD = ratMotEncD;
        }

        public double RatMotAxD { get; private set; }

        public double RatMotAxN { get; private set; }

        public double RatMotEncD { get; private set; }

        public double RatMotEncN { get; private set; }

        public double VelAxisMa { get; private set; }
    }
}

/*
 * Motor parameters of one axis. RobcorDat uses this type both for the axis motor and for
 * Slave.Motor, filling each from different $EKO_DAT index blocks, and null means no value was
 * read.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    public class EkoMotor
    {
        public double? CorrectionFactor
        {
            get;
            set;
        }

        public double? Inertia
        {
            get;
            set;
        }

        public double? FrictionStatic
        {
            get;
            set;
        }

        public double? FrictionSteepness
        {
            get;
            set;
        }

        public double? FrictionViscous
        {
            get;
            set;
        }

        public double? MaximumTorque
        {
            get;
            set;
        }
    }
}

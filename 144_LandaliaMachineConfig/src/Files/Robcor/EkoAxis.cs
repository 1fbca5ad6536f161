/*
 * Bundles one axis's active flag, motor, gear and slave data as built by RobcorDat.GetEko. The
 * three parts may be cached shared instances.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    public class EkoAxis
    {
        public EkoGear Gear
        {
            get;
            set;
        }

        public bool? IsActive
        {
            get;
            set;
        }

        public EkoMotor Motor
        {
            get;
            set;
        }

        public Slave Slave
        {
            get;
            set;
        }
    }
}

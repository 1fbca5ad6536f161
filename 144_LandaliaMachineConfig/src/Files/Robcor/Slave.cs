/*
 * Groups a slave motor with its tension data; RobcorDat caches one per axis.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    using EkoData;

    public class Slave
    {
        public EkoMotor Motor
        {
            get;
            set;
        }

        public Tension Tension
        {
            get;
            set;
        }
    }
}

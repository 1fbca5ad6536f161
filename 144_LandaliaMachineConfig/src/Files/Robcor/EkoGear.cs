/*
 * Gear data for one axis: three friction values plus damper and spring objects, as built and
 * cached per axis by RobcorDat.GetEkoGear.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    public class EkoGear
    {
        public Damper Damper
        {
            get;
            set;
        }

        public double? StaticFriction
        {
            get;
            set;
        }

        public double? SteepnessFriction
        {
            get;
            set;
        }

        public Spring Spring
        {
            get;
            set;
        }

        public double? ViscousFriction
        {
            get;
            set;
        }
    }
}

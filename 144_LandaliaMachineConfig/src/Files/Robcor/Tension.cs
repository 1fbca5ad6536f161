/*
 * Pairs the torque limits and the filter settings of a slave's tension.
 */
namespace Landalia.MachineConfig.Files.Robcor
{
    using EkoData;

    public class Tension
    {
        public Torque Torque
        {
            get;
            set;
        }

        public Filter Filter
        {
            get;
            set;
        }
    }
}

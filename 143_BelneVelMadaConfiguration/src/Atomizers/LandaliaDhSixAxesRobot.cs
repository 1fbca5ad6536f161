using BelneVel.Atoms.Kinematic;

namespace BelneVel.MadaConfiguration.Atomizers
{
    /// <summary>
    /// Holds the lengths and frames of a six axes robot described by DH parameters
    /// </summary>
    public class LandaliaDhSixAxesRobot
    {
        /// <summary>
        /// Plain holder with no validation; units and frame meanings come from the code that fills
        /// it.
        /// </summary>
        public double LengthA { get; set; }

        public double LengthB { get; set; }

        public Frame TiRoRo { get; set; }

        public Frame Tx3p3 { get; set; }

        public Frame Tflwp { get; set; }
    }
}

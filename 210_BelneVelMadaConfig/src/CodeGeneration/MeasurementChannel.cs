/*
 * Mutable holder pairing a measurement channel id with an enabled flag.
 */
using BelneVel.MadaConfig.CodeGeneration.Interfaces;

namespace BelneVel.MadaConfig.CodeGeneration
{
    public class MeasurementChannel : IMeasurementChannel
    {
        public int Id { get; set; }
        public bool Enabled { get; set; }
    }
}

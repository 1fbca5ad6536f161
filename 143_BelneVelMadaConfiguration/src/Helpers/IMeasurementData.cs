/*
 * Measurement values: offset frame, load data, load-data reaction and load mode. All four are
 * nullable, so each can stay without a value.
 */
using BelneVel.Atoms.Kinematic;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Atoms.PhysicalObject;

namespace BelneVel.MadaConfiguration.Helpers
{
    public interface IMeasurementData
    {
        Frame? Offset { get; set; }
        LoadData? LoadData { get; set; }
        LdcReaction? LoadDataReaction { get; set; }
        LoadDataMode? LoadMode { get; set; }
    }
}

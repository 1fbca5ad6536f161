/*
 * Holds the mechanism type string of a machine.
 */
namespace BelneVel.RoboTeam.CodeGeneration
{
    public struct MachineDescription
    {
        public string MechType { get; set; }
    }
}

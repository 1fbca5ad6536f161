/*
 * Axis kinds numbered 0 to 8, with no two names sharing a value.
 */
namespace BelneVel.Atoms.KinematicMachine
{
    public enum AxisTypeExecution
    {
        Rotator = 0,
        Translator = 1,
        Spindle = 2,
        // Names used by the MadaConfiguration code.
        Physical = 3,
        Virtual = 4,
        Simulated = 5,
        Active = 6,
        Passive = 7,
        PassiveMath = 8
    }
}

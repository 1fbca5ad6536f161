namespace BelneVel.Atoms.KinematicMachine
{
    /// <summary>
    /// The values are implicit, running from 0 for Rotator to 2 for Spindle.
    /// </summary>
    public enum AxisTypeExecution
    {
        Rotator = 0,
        Translator = 1,
        Spindle = 2,
    }
}

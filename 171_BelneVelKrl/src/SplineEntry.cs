namespace BelneVel.Krl
{
    /// <summary>
    /// Entries in a SPLINE-ENDSPLINE block
    /// </summary>
    public abstract class SplineEntry : InstructionMove
    {
    }
}

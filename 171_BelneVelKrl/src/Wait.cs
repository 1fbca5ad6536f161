namespace BelneVel.Krl
{
    /// <summary>
    /// Common base for the WAIT statement forms.
    /// </summary>
    public class Wait : InstructionFlow
    { }
}

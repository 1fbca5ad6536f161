namespace BelneVel.Krl
{
    /// <summary>
    /// WAIT FOR form, holding the condition to wait on.
    /// </summary>
    public class WaitFor : Wait
    {
        public Expression Expression { get; set; }

    }
}

namespace BelneVel.Diagnostics
{
    public enum State
    {
        Unknown,
        /// <summary>
        /// Down is the state for a unit that is not present.
        /// </summary>
        Down, //unit is not present
        Booting,
        Running,
        Resetting,
        ShuttingDown,
    }
}

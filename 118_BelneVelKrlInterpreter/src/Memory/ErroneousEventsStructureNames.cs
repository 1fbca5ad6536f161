namespace BelneVel.KrlInterpreter.Memory
{
    /// <summary>
    /// Component names of the ERROR_T structure ($ERR).
    /// </summary>
    internal static class ErroneousEventsStructureNames
    {
        public const string MODULE = "MODULE";

        public const string UP_NAME = "UP_NAME";
    }
}

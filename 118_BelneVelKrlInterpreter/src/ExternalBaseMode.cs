namespace BelneVel.KrlInterpreter
{
    /// <summary>
    /// Defines the external base mode.
    /// </summary>
    public enum ExternalBaseMode
    {
        /// <summary>
        /// External base in test mode.
        /// </summary>
        Test,
        
        /// <summary>
        /// External base in execute mode.
        /// </summary>
        Execute,
        External,
        Gen
    }
}

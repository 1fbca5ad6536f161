namespace BelneVel.KrlInterpreter.Tracing.Recording
{
    /// <summary>
    /// Marks a recorded switch between simulation and direct interpretation. The explicit values 0
    /// and 1 fix the numbers used for each member, so existing members must keep them.
    /// </summary>
    internal enum TimeStampType
    {
        /// <summary>
        /// When the run mode was changed from the simulation 
        /// mode to the run mode
        /// </summary>
        StartDirectInterpretation = 0,

        /// <summary>
        /// When the run mode was changed from the run mode
        /// to the simulation mode.
        /// </summary>
        StopDirectInterpretation = 1
    }
}

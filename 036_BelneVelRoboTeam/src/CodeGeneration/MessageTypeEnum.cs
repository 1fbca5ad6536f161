namespace BelneVel.RoboTeam.CodeGeneration
{
    /// <summary>
    /// Severity of a message gathered during the RoboTeam build.
    /// </summary>
    public enum MessageTypeEnum
    {
        Info,
        Warning,
        Error
    }
}

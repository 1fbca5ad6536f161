namespace BelneVel.MadaConfiguration.Connections
{
    /// <summary>
    /// Which component group a proposal header lists.
    /// </summary>
    public enum ProposalHeaderType
    {
        DriveComponents = 0,
        DriveAndPositionSensorComponents = 1
    }
}

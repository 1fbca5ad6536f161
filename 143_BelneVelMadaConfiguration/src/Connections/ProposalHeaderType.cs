namespace BelneVel.MadaConfiguration.Connections
{
    /// <summary>
    /// Which component group a proposal header lists.
    /// </summary>
    public enum ProposalHeaderType
    {
        DriveComponents = 0,
        DriveAndPositionSensorComponents = 1,
        // Names used by the drive configuration (159).
        Standard = DriveComponents,
        PositionSensor = DriveAndPositionSensorComponents
    }
}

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
        PositionSensor = DriveAndPositionSensorComponents,
        // Names used by the ObjectStoreMagic code (105): headers naming the machine, with its position sensor family when several are used.
        MachineName = DriveComponents,
        MachineNameWithSensorFamily = DriveAndPositionSensorComponents,
    }
}

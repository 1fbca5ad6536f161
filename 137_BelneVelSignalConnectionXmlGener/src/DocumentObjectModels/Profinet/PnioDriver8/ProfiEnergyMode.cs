namespace BelneVel.SignalConnection.XmlGeneration.DocumentObjectModels.Profinet.PnioDriver8
{
    /// <summary>
    /// The numbers are written verbatim as the PEMode ID attribute, so the values must not change.
    /// </summary>
    internal enum ProfiEnergyMode
    {
        /// <summary>
        /// Identifies the profi energy mode DriveBusOff.
        /// </summary>
        DriveBusOff = 1,

        /// <summary>
        /// Identifies the profi energy mode Hibernate.
        /// </summary>
        Hibernate = 254
    }
}

namespace Syritia.Tci.FdtConnector.XmlWrapper
{
    /// <summary>
    /// The TCI conformance classes ("C1", "C2", "C3").
    /// </summary>
    public enum ConformanceClassEnumT
    {
        /// <summary>
        /// "C1": the tool is called for a device.
        /// </summary>
        ClassA,

        /// <summary>
        /// "C2": the tool is called with the device data of the subsystem.
        /// </summary>
        ClassB,

        /// <summary>
        /// "C3": the tool also reaches the device through the TCI communication.
        /// </summary>
        TciCommunication
    }
}

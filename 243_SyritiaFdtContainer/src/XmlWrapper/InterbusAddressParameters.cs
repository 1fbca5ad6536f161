namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The INTERBUS address of a device: its position on the bus.
    /// </summary>
    public class InterbusAddressParameters
    {
        /// <summary>
        /// The position number of the device on the bus.
        /// </summary>
        public uint PositionNumber { get; set; }
    }
}

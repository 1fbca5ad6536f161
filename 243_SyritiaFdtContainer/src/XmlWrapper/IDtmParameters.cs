namespace Syritia.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// The parameter document of a DTM (DTMParameterSchema), read as its device with the bus information.
    /// </summary>
    public interface IDtmParameters
    {
        /// <summary>
        /// The device of the document; null when the DTM gave no document or none with a device.
        /// </summary>
        DtmDeviceParameters DtmDevice { get; }

        /// <summary>
        /// The device type the document names (its ids are null where it names none).
        /// </summary>
        DtmDeviceTypeParameters DtmDeviceType { get; }
    }
}

namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IDeviceIdentification
    {
        IIdentificationValue IdManufacturer { get; }

        IIdentificationValue IdTypeID { get; }

        /// <summary>The hardware revision of the device type (empty when the DTM names none).</summary>
        IIdentificationValue IdHardwareRevision { get; }
    }
}

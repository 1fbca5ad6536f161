namespace Syritia.Fdt.Container.XmlWrapper
{
    public interface IDeviceIdentification
    {
        IIdentificationValue IdManufacturer { get; }

        IIdentificationValue IdTypeID { get; }
    }
}

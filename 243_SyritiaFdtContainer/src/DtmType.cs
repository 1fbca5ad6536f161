namespace Syritia.Fdt.Container
{
    public enum DtmType
    {
        Device,
        Communication,
        DeviceGateway,
        DeviceBundle,
        System,
        Detailed
    }
}

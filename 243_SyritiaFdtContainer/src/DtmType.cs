namespace Syritia.Fdt.Container
{
    public enum DtmType
    {
        Device,
        Communication,
        DeviceGateway,
        DeviceBundle,
        System,
        Detailed,
        Module,
        Submodule,
        Generic,
        Both,
        Unknown,
        Gateway = DeviceGateway
    }
}

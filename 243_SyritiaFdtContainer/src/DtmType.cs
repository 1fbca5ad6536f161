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
        Hart,
        Cip,
        Gateway = DeviceGateway
    }
}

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
        Gateway = DeviceGateway,
        // Name used by the ProjectMerge code: a DTM of a bus, which is a communication DTM.
        Bus = Communication,
        // A DTM of no special kind (name used by the XML generation).
        Standard = 100,
    }
}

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
        // Names used by the EtherCAT DTMs: the DTM of a fieldbus (its master) and a module on a fieldbus device.
        FieldBus = Communication,
        FieldBusModule = Module
    }
}

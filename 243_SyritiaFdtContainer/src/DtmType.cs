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

        // Kinds of DTM the fieldbus merge (BelneVel.FieldbusMerge) tells apart.

        Blank = 101,

        Busstructure = 102,

        CoupledMaster = 103,

        Driver = 104,

        Root = 105,

        Router = 106,

        Subnetwork = 107,

        UserDefined = 108,
    }
}

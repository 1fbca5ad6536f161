namespace BelneVel.Dtms.Common
{
    /// <summary>
    /// The physical layers listed in <see cref="PhysicalLayerDescription"/>.
    /// </summary>
    public enum PhysicalLayers
    {
        Undefined,
        EBusBackPlane,
        EBusCable,
        EthernetBaseT,
        EthernetBaseTXHD,
        EthernetBaseTXFD,
        EthernetBaseFLHD,
        EthernetBaseFLFD,
        FastEthernetBaseTXHD,
        FastEthernetBaseTXFD,
        FastEthernetBaseFXHD,
        FastEthernetBaseFXFD,
        FastEthernetBaseLX10,
        FastEthernetBasePX10,
        GigabitEthernetBaseXHD,
        GigabitEthernetBaseXFD,
        GigabitEthernetBaseLXHD,
        GigabitEthernetBaseLXFD,
        GigabitEthernetBaseTHD,
        GigabitEthernetBaseTFD,
        TenGigabitEthernetBaseFX,

        /// <summary>Ethernet of any kind (a channel that takes every Ethernet layer).</summary>
        Ethernet,

        /// <summary>A DeviceNet line (the bus side of a DeviceNet gateway).</summary>
        Devicenet,

        /// <summary>An EtherCAT line (a device reached through EtherCAT, e.g. a gateway slave).</summary>
        EtherCat,

        EBusBackplane = EBusBackPlane,
        EbusCable = EBusCable,
    }
}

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

        EBusBackplane = EBusBackPlane,
        EbusCable = EBusCable,
        EBUS_Backplane = EBusBackPlane,
        EBUS_Cable = EBusCable,
        E_b_bus = EBusBackPlane,
        E_b_bus_cable = EBusCable,
        /// <summary>
        /// The Ethernet cable EtherCAT runs on (100BASE-TX full duplex).
        /// </summary>
        Ethernet = FastEthernetBaseTXFD,
    }
}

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

        EBusBackplane = EBusBackPlane,
        EbusCable = EBusCable,
    }
}

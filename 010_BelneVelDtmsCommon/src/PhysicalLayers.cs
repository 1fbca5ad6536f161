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
    }
}

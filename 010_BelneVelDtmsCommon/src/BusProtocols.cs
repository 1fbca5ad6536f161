namespace BelneVel.Dtms.Common
{
    /// <summary>
    /// The bus protocols the DTMs know; each has an entry in <see cref="BusProtocolDescription"/>
    /// except where noted. Names that differ only in spelling are the same protocol.
    /// </summary>
    public enum BusProtocols
    {
        Unknown,
        EtherCAT,
        EtherCATEni,
        ProfibusDpV0,
        ProfibusDpV1,
        Hart,
        InterbusPcp,
        IP,
        ProfinetIO,
        DevIO,
        ArcLinkXT,
        DeviceNet,
        EtherNetIP,
        ProgrammableFocusing,
        ProfibusDpV1CP5614,

        // No table entry: used to pick icons and catalog categories only.
        Any,
        CcLink,
        CcLinkHART,
        CcLinkIE,
        CcLinkIEField,
        Ebm2_2_IO_Link,
        HandForce,
        ModbusRTU,
        ProfiBus,
        RsBus,
        ExpandedPosition,
        ProfientIOSystems,
        ProfibusCBA,
        ProfibusDP,

        EtherCat = EtherCAT,
        Profinet = ProfinetIO,
        EtherNetIp = EtherNetIP,
        ArcLink = ArcLinkXT,
        Interbus = InterbusPcp,
        Profibus = ProfibusDpV1,
        PROFIBUS = ProfibusDpV1,
        Dev = DevIO,
    }
}

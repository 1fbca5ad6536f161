/*
 * Maps the 16-bit EtherType field of an Ethernet frame to named protocols. Profinet is an alias of
 * PNIO, so both names share the value 0x8892.
 */
namespace BelneVel.Dtms.Base.Ethernet
{
    [System.CLSCompliant(false)]
    public enum EtherType : ushort
    {
        Unknown = 0x0000,
        IPv4 = 0x0800,
        PCCP = 0x8086,
        VLAN = 0x8100,
        IPv6 = 0x86DD,
        FLDP = 0x8813,
        MPLSu = 0x8847,
        MPLSm = 0x8848,
        IEEE802_1X = 0x888E,
        PNIO = 0x8892,  // PROFINET IO
        IEEE802_1VLAN = 0x88A8,
        EtherCAT = 0x88A4,
        EPL = 0x88AB,
        SERCOS = 0x88CD,
        Profinet = PNIO
    }
}

namespace BelneVel.Diagnostics.PcapDump
{
    /// <summary>
    /// contains all possible values for specific Pcap Fields
    /// </summary>
    public static class PcapFilterProperties
    {
        /// <summary>
        /// this enum contains properties for the com dtm types
        /// </summary>
        public enum ComDtmTypes
        {
            /// <summary>
            /// default value for unknown types
            /// </summary>
            Default = KCB,

            /// <summary>
            /// all PCs in the KR C4
            /// </summary>
            KCB = 0x01, // 1

            /// <summary>
            /// dsX44 KRC43
            /// </summary>
            SysX44 = 0x03, // 3

            /// <summary>
            /// dsX42 KRC43
            /// </summary>
            SysX42 = 0x04, // 4

            /// <summary>
            /// dsX48 KRC43
            /// </summary>
            SysX48 = 0x05, // 5

            /// <summary>
            /// KRC43 or KRC5 Eventual
            /// </summary>
            Profibus = KCB,

            /// <summary>
            /// Profinet fans
            /// </summary>
            Profinet = 11,

            /// <summary>
            /// KRC43 or KRC5 Eventual
            /// </summary>
            Interbus = KCB,

            /// <summary>
            /// KRC43 or KRC5 Eventual
            /// </summary>
            EthernetIP = 11,
        }

        /// <summary>
        /// contains a list of special ethertypes
        /// </summary>
        public enum EtherTypes
        {
            /// <summary>
            /// no filter property 0x00
            /// </summary>
            All = 0x00,

            /// <summary>
            /// IPv4 0x0800
            /// </summary>
            IPv4 = 0x0800,

            /// <summary>
            /// vlan 0x8100
            /// </summary>
            VLan = 0x8100,

            /// <summary>
            /// IPv6 0x86DD
            /// </summary>
            IPv6 = 0x86DD,

            /// <summary>
            /// Profinet 0x8892
            /// </summary>
            Profinet = 0x8892,

            /// <summary>
            /// Ethercat 0x88A4
            /// </summary>
            Ethercat = 0x88A4,

            /// <summary>
            /// Ethernet 0x88AB
            /// </summary>
            Ethernet = 0x88AB,

            /// <summary>
            /// LLDP 0x88CC
            /// </summary>
            LLDP = 0x88CC,

            /// <summary>
            /// Sercos 0x88CD
            /// </summary>
            Sercos = 0x88CD,

            /// <summary>
            /// PTP 0x88F7
            /// </summary>
            PTP = 0x88F7,
        }

        /// <summary>
        /// ip prototypes
        /// </summary>
        public enum IpPrototypes
        {
            /// <summary>
            /// all
            /// </summary>
            All = 0x0,

            /// <summary>
            /// ICMP
            /// </summary>
            ICMP = 0x01,

            /// <summary>
            /// TCP
            /// </summary>
            TCP = 0x06,

            /// <summary>
            /// UDP
            /// </summary>
            UDP = 0x11,
        }
    }
}

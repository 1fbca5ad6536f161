namespace BelneVel.SafetyConfig.Common
{
    /// <summary>
    /// Safe protocols and network types.
    /// </summary>
    public enum SafeProtocol
    {
        UNDEFINED = 0,
        FSOE_MASTER = 1,
        FSOE_SLAVE = 2,
        KSOE_MASTER = 3,
        KSOE_SLAVE = 4,
        PROFISAFE_CNTRL = 5,
        PROFISAFE_DEVICE = 6,
        CIP_MASTER = 7,
        CIP_SLAVE = 8,
        /// <summary>
        /// Delimiters close each group: protocols 1 to 8 before SF_DELIM, network types 16 to 18
        /// before NS_DELIM.
        /// </summary>
        SF_DELIM = 9,
        NS_ETHERCAT = 16,
        NS_PROFINET = 17,
        NS_ETHERNET_IP = 18,
        NS_DELIM = 19,
        DIAG_FSOE = 32,
        DIAG_SAFE_PLC = 33,
        // Names used by the safe signal computation: no protocol, the CIP and FSoE safety protocols (short and
        // long frame).
        None = UNDEFINED,
        CSP = 40,
        CSP2 = 41,
        FSP = 42,
        FSP2 = 43,
    }
}

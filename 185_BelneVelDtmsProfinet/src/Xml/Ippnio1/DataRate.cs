/*
 * Lists data rates with values 0 to 3 in declared order, from MinimumFastEthernet to
 * TenGigabitEthernet.
 */
namespace BelneVel.Dtms.Profinet.Xml.Ippnio1
{
    public enum DataRate
    {
        MinimumFastEthernet,
        FastEthernet,
        GigabitEthernet,
        TenGigabitEthernet
    }
}

// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The EtherCAT state of a master or slave (AL state codes; 0x10 marks an error).</summary>
    public enum EcEtherCatState
    {
        Undefined = 0,
        Init = 1,
        Preop = 2,
        Boot = 3,
        Safeop = 4,
        Op = 8,
        InitErr = 0x11,
    }
}

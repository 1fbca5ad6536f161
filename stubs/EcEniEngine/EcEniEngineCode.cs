// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine
{
    /// <summary>Result code of the ENI engine.</summary>
    public enum EcEniEngineCode
    {
        OK = 0,
        EcEniEngineCode_Eni_EsiInfoMissing,
    }
}

// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>Finds the ESI file of a slave identity for the engine.</summary>
    public partial interface IEcEsiFinder
    {
        /// <summary>The ESI file name of the identity; null when none is known.</summary>
        string GetEsiFileName(EcDevice device, uint vendorId, uint productCode, uint revisionNo);
    }
}

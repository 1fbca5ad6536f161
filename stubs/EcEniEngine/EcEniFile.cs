// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcEniEngine
{
    /// <summary>An ENI (EtherCAT network information) file read or written by the engine.</summary>
    public partial class EcEniFile
    {
        /// <summary>Receives the errors found while an ENI file is read or written.</summary>
        public partial interface IErrorHandler
        {
        }
    }
}

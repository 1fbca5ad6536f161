// Stand-in for the EtherCAT configuration engine EcCore/EcEniEngine (outside code, not served): only the members this code calls.
namespace EcCore
{
    /// <summary>The configuration application instance: slaves, devices and the notifications of the engine.</summary>
    public partial class EcAppInstance
    {
        /// <summary>Receives the errors and notifications of the engine.</summary>
        public partial interface IErrorHandler
        {
        }
    }
}

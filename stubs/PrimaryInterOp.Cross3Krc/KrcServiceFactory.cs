// Stand-in for the controller HMI's COM server interop (PrimaryInterOp.Cross3Krc; the server runs only on a robot controller): only the members this code calls.
namespace PrimaryInterOp.Cross3Krc
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The factory of the controller's services. No controller runs here, so every request fails
    /// as a call to an unregistered COM server does.
    /// </summary>
    public class KrcServiceFactory
    {
        /// <summary>REGDB_E_CLASSNOTREG: the class of the service is not registered.</summary>
        private const int ClassNotRegistered = unchecked((int)0x80040154);

        /// <summary>Asks the controller for the service <paramref name="progId"/>.</summary>
        public object GetService(string progId, string clientName)
        {
            throw new COMException("No controller service '" + progId + "' is registered on this machine.", ClassNotRegistered);
        }
    }
}

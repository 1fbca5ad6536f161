using Syritia.Tci.FdtConnector;
using Syritia.Tci.FdtConnector.XmlWrapper;

namespace Syritia.Tci.Mediator
{
    /// <summary>
    /// Opens the FDT frame for a TCI call of an engineering system.
    /// </summary>
    public interface ITciMediator
    {
        /// <summary>
        /// The settings of the mediator.
        /// </summary>
        Configuration.TciMediatorConfiguration TciMediatorConfiguration { get; set; }

        /// <summary>
        /// The connector between the FDT frame and the TCI call.
        /// </summary>
        ISyritiaTciFdtConnector SyritiaTciFdtConnector { get; }

        /// <summary>
        /// Reads the TCI call file (.tpf) at <paramref name="tpfPath"/>; null when it cannot be read.
        /// </summary>
        IInvocationInterface InitializeInvocationInterface(string tpfPath);

        /// <summary>
        /// Opens or creates the project of the call read before and updates it from the call.
        /// </summary>
        void StartSyritiaFdtContainerInTciMode();
    }
}

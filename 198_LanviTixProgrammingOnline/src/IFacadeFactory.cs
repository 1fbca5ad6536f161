using LanviTix.Programming.Online.Connection.ServiceHost;
using BelneVel.OnlineServicesFacade;

namespace LanviTix.Programming.Online
{
    /// <summary>Custom factory class for creating facade classes that are used for encapsulating OnlineServices functions from  the PCShell.</summary>
    public interface IFacadeFactory
    {
        /// <summary>Returns an instance of the IFileHandlingFacade interface that is specific for the controller defined by the provided controller name.</summary>
        /// <returns>IFileHandlingFacade specific for the specified controller.</returns>
        IFileHandlingFacade FileHandlingFacade(string targetController);

        /// <summary>Returns an instance of the IControllerRuntime interface that is specific for the controller defined by the provided controller name.</summary>
        /// <returns>IControllerRuntime specific for the specified controller.</returns>
        IControllerRuntime ControllerRuntime(string targetController);

        /// <summary>Returns an instance of the IVariableWatcher interface that is specific for the controller defined by the provided controller name.</summary>
        /// <returns>IVariableWatcher specific for the specified controller.</returns>
        IVariableWatcher VariableWatcher(string targetController);

        /// <summary>Returns an instance of the IDataAccessFacade interface that is specific for the controller defined by the provided controller name.</summary>
        /// <returns>IDataAccessFacade specific for the specified controller.</returns>
        IDataAccessFacade DataAccessFacade(string targetController);

        /// <summary>Returns an instance of the IRuntimeMessageWindowFacade interface that is specific for the controller defined by the provided controller name.</summary>
        /// <returns>IRuntimeMessageWindowFacade specific for the specified controller.</returns>
        IRuntimeMessageWindowFacade RuntimeMessageWindowFacade(string targetController);

        /// <summary>Returns an instance of the IUserAccessFacade interface that is specific for the controller defined by the provided controller name.</summary>
        /// <returns>IUserAccessFacade specific for the specified controller.</returns>
        IUserAccessFacade UserAccessFacade(string targetController);
    }
}

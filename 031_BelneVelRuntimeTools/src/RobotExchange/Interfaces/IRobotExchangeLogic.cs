using Syritia.ObjectStore.Model;

namespace BelneVel.RuntimeTools.RobotExchange.Interfaces
{
    /// <summary>
    /// Exchanges the robots of the project's controllers for a robot of a loaded catalog.
    /// </summary>
    public interface IRobotExchangeLogic
    {
        ICatalog ActiveRobotCatalog { get; }

        void ChangeRobotsInAllDeviceControllers(string robotName);

        void CleanupTemporaryCatalogs();

        ICatalog LoadRobotCatalog(string catalogId, string catalogPath);

        void LoadDefaultCatalogs();
    }
}

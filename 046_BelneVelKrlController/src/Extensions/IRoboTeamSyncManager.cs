/*
 * Declares the contract for coordinating several controllers. It covers registering, unregistering
 * and looking up controllers by name or address, sync handlers and RoboTeam variable handlers per
 * controller, named sync labels, reachability checks, and a SemaphoreSlim per integer workspace
 * id.
 */
using BelneVel.KrlController.Core;
using System.Threading;

namespace BelneVel.KrlController.Extensions
{
    public interface IRoboTeamSyncManager
    {
        ISyncLabel InitializeSyncLabel(string controllerName, string syncId);

        ISyncLabel GetLabel(string controllerName, string syncId);

        void RegisterController(IKrlController controller);

        SemaphoreSlim GetWorkspaceSemaphore(int spaceId);

        void UnregisterController(IKrlController controller);

        ControllerSyncHandler GetSyncHandlerByController(IKrlController controller);

        ControllerSyncHandler GetSyncHandlerByName(string controllerName);

        /// <summary>
        /// Unlike the name-only lookup, it takes one string that may be either a controller name or
        /// an address.
        /// </summary>
        ControllerSyncHandler GetSyncHandler(string nameOrAddress);

        IKrlController GetControllerByName(string controllerName);

        IKrlController GetControllerByAddress(string controllerAddress);

        bool ResetAllSyncLabels(string controllerName);

        bool IsControllerReachable(string controllerName);

        ControllerRoboTeamVariablesHandler GetVariablesHandlerByController(IKrlController controller);

        ControllerRoboTeamVariablesHandler GetVariablesHandlerByName(string controllerName);

        void RefreshSlaveVariables();
    }
}

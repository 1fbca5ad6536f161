using System.Collections.Generic;

namespace Landalia.WorkVisual.Scripting.KrcOnline
{
    /// <summary>
    /// Interface that represents an object of kind 'ControllerDeployment' used for scripting.
    /// </summary>
    public interface IScriptingControllerDeployment : IScriptingObject
    {
        /// <summary>
        /// Determines whether the deployment is executable.
        /// </summary>
        bool CanExecute();
        /// <summary>
        /// Changes the deployments target to a new address.
        /// </summary>
        /// <param name="address">The address.</param>
        void ChangeTarget(string address);

        /// <summary>
        /// Changes the deployments target to a new address and updates the credentials that are used to get write permissions.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="krcAdminUser">The user name that gets temporarily (till optional system reboot) admin rights on the controller to ensure a successful deployment.</param>
        /// <param name="krcAdminPassword">The password of the user.</param>
        void ChangeTarget(string address, string krcAdminUser, string krcAdminPassword);
        /// <summary>
        /// Executes the deployment by resolving conflicts automatically.
        /// </summary>
        void Execute();
        /// <summary>
        /// Executes the deployment.
        /// </summary>
        /// <param name="resolveConflictsAutomatically">if set to <c>true</c> conflicts might occur that are automatically resolved if possible.</param>
        void Execute(bool resolveConflictsAutomatically);
        /// <summary>
        /// Gets the conflicts that occur when executing this deployment.
        /// </summary>
        IEnumerable<IScriptingDeploymentConflict> GetConflicts();
        /// <summary>
        /// Determines whether this instance has conflicts.
        /// </summary>
        bool HasConflicts();

        /// <summary>
        /// Sets the credentials for deploying to a controller.
        /// </summary>
        /// <param name="krcAdminUser">The user name that gets temporarily (till optional system reboot) admin rights on the controller to ensure a successful deployment.</param>
        /// <param name="krcAdminPassword">The password of the user.</param>
        void SetCredentials(string krcAdminUser, string krcAdminPassword);
    }
}

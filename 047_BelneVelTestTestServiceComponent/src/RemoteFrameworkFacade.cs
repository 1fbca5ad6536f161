using System;
using System.ServiceModel;
using BelneVel.Test.TestServiceComponent.Contracts;

namespace BelneVel.Test.TestServiceComponent
{
    /// <summary>
    /// Client proxy to a IRemoteFramework service endpoint hosted in the LANDALIA.WorkVisual process.
    /// </summary>
    public class RemoteFrameworkFacade : RemoteFacadeBase<IRemoteFrameworkService>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the RemoteFrameworkFacade class.
        /// </summary>
        public RemoteFrameworkFacade(string hostAddress)
            : base(hostAddress, "RemoteFrameworkService")
        {
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Gets floating window main window handle.
        /// </summary>
        /// <returns>Main window handle.</returns>
        public IntPtr GetMainWindowHandle()
        {
            var remoteFramework = this.GetClient();
            var result = remoteFramework.Using(s => s.GetMainWindowHandle());
            return result;
        }

        /// <summary>
        /// Test whether the remote service instance is up and responsive.
        /// </summary>
        /// <returns>True if it reponds, false otherwise / exception.</returns>
        public bool IsReady()
        {
            // Any exception, including an unreachable endpoint, counts as not ready, so this can
            // be polled while the process starts.
            try
            {
                var remoteFramework = this.GetClient();
                var result = remoteFramework.Using(s => s.IsReady());
                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Select cell
        /// </summary>
        public void SelectCell()
        {
            var remoteFramework = this.GetClient();
            remoteFramework.Using(s => s.SelectCell());
        }

        /// <summary>
        /// Selects the control bar in WorkVisual main window.
        /// </summary>
        /// <param name="name">Name of control bar to select.</param>
        public void SelectControlBar(string name)
        {
            // Failures are swallowed, so the caller cannot tell whether the control bar was
            // actually selected.
            try
            {
                var remoteFramework = this.GetClient();
                remoteFramework.Using(s => s.SelectControlBar(name));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Select KRC node in Topology window.
        /// </summary>
        /// <param name="index">Node index.</param>
        /// <returns>True if at least one node was changed.</returns>
        public bool SelectController(int index)
        {
            // Only service faults become false. Communication or timeout errors still reach the
            // caller, unlike in IsReady.
            try
            {
                var remoteFramework = this.GetClient();
                return remoteFramework.Using(s => s.SelectController(index));
            }
            catch (FaultException)
            {
                return false;
            }
        }

        /// <summary>
        /// Deselects all selected KRC options.
        /// </summary>
        /// <param name="index">KRC index.</param>
        /// <returns>True if at least one option is changed.</returns>
        public bool DeleteControllerComponents(int index)
        {
            // Like SelectController: only a FaultException turns into false.
            try
            {
                return this.GetClient().Using(s => s.DeleteControllerComponents(index));
            }
            catch (FaultException)
            {
                return false;
            }
        }

        public string SelectedObjectName()
        {
            var remoteFramework = this.GetClient();
            return remoteFramework.Using(s => s.SelectedObjectName());
        }

        public bool DeleteOption(int deviceControllerIndex, int optionPackageIndex)
        {
            try
            {
                var remoteFramework = this.GetClient();
                return remoteFramework.Using(s => s.DeleteOption(deviceControllerIndex, optionPackageIndex));
            }
            catch (FaultException)
            {
                return false;
            }
        }

        /// <summary>
        /// Errors are not caught here and reach the caller.
        /// </summary>
        public bool SetFirmwareVersion(int controllerIndex, string version)
        {
            var remoteFramework = this.GetClient();
            return remoteFramework.Using(s => s.SetFirmwareVersion(controllerIndex, version));
        }

        public EditorInfo GetCurrentEditor()
        {
            var remoteFramework = this.GetClient();
            return remoteFramework.Using(s => s.GetCurrentEditor());
        }

        /// <summary>
        /// The nullable result is passed through as is; what null means is decided by the service.
        /// </summary>
        public bool? FileExists(int controllerIndex, string path)
        {
            var remoteFramework = this.GetClient();
            return remoteFramework.Using(s => s.FileExistsByIndex(controllerIndex, path));
        }

        public bool? FileExists(string controllerName, string path)
        {
            var remoteFramework = this.GetClient();
            return remoteFramework.Using(s => s.FileExistsByName(controllerName, path));
        }
        #endregion Public methods
    }
}

/*
 * Runs a controller update from a local project file instead of a downloaded one. The overrides
 * plug a LocalProjectDownloadManager into the base single-controller update command, leave out the
 * project-selection strategy and the device-info builder, and build the workflow data directly
 * with empty DeviceInfo and ProjectInfo. The command can run only when a controller is selected
 * and that controller is not out of date.
 */
using Syritia.Components;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.CellConfiguration.Contracts;
using BelneVel.CellConfiguration.UpdateLogic;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.OnlineServicesFacade;

namespace BelneVel.CellConfiguration.Commands
{
    /// <summary>
    /// This command updates the selected controller.
    /// </summary>
    public class GetLocalVersion : UpdateSingleDeviceControllerCommand
    {
        public GetLocalVersion(IContainer container)
            : base(container)
        {
            OriginalName = "CellConfiguration.GetLocalVersion";
        }

        /// <summary>
        /// Unlike the base command, this ignores context and parameters and depends only on the
        /// current selection.
        /// </summary>
        public override CommandStates GetCommandState(object context, params object[] parameters)
        {
            var controller = GetSelectedController();
            if (controller == null || controller.IsOutOfDate)
            {
                return CommandStates.None;
            }
            return CommandStates.Executable;
        }

        public override IDownloadManager OnCreateDownloadManager()
        {
            return new LocalProjectDownloadManager();
        }

        public override IProjectInfoSelectionStrategy OnCreateProjectInfoSelectionStrategy()
        {
            return null;
        }

        public override IUpdateHandler OnCreateUpdateHandler(IDeviceController controller)
        {
            // GetCommandState rejects out-of-date controllers, so this branch is taken only when
            // the method is called in some other way. In that case, setting DeleteProject to false
            // makes the exchange handler close the project file without deleting it.
            if (controller.IsOutOfDate)
            {
                ExchangeUpdateHandler exchangeUpdateHandler = Container.Create<ExchangeUpdateHandler>();
                exchangeUpdateHandler.DeleteProject = false;
                return exchangeUpdateHandler;
            }
            else
            {
                return Container.Create<MergeUpdateHandler>();
            }
        }

        /// <summary>
        /// The deviceInfo argument is ignored. The update information is built from empty
        /// DeviceInfo and ProjectInfo objects and a fresh handler for the controller.
        /// </summary>
        protected override UpdateWorkflowData OnCreateWorkflowData(IDeviceController controller, DeviceInfo deviceInfo)
        {
            var controllerUpdateInfo = new ControllerUpdateInformation(controller, OnCreateUpdateHandler(controller))
            { 
                DeviceInfoBuilder = null
                ,DeviceInfo = new DeviceInfo()
                ,DownloadManager = OnCreateDownloadManager() 
                ,ProjectInfoSelectionStrategy = null
                ,ProjectInfo = new BelneVel.Contracts.ProjectInfo() 
            };

            // The download manager receives the empty infos and credentials resolved from the
            // container, and the file it returns is stored on the update information.
            var tempFile = controllerUpdateInfo.DownloadManager.DownloadProject(controllerUpdateInfo.DeviceInfo, controllerUpdateInfo.ProjectInfo, Container.Resolve<ICredentialProvider>());
            controllerUpdateInfo.FileInfo = tempFile;

            // A null file means no project was provided, so no workflow is created and null is
            // returned.
            if(tempFile == null)
            {
                return null;
            }

            var workflowData = new UpdateWorkflowData();
            workflowData.ControllersToUpdate.Add(controllerUpdateInfo);

            return workflowData;
        }
    }
}

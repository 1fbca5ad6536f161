/*
 * Supplies the parts that a controller update uses. DeviceInfoBuilder turns a controller into a
 * DeviceInfo and hands it to a validator such as OnlineValidator, which replaces it with a device
 * found online or chosen by the user. DialogVersionSelectionStrategy lets the user pick a project,
 * and MergeUpdateHandler starts the configured merge command for the controller and its file. A
 * missing address or target is reported as a LocalizableException.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.AtomsServices;
using BelneVel.Contracts.DeviceInfoService;
using BelneVel.CoreUtil.ExceptionHandling;
using BelneVel.CoreUtil.Logging;
using BelneVel.WorkVisualCommonUI.OnlineAccess;
using BelneVel.AFApplicationCore;
using BelneVel.Contracts;
using BelneVel.OnlineServicesFacade;
using BelneVel.KrcOnline.OnlineSelection;
using BelneVel.Online;

namespace BelneVel.CellConfiguration.UpdateLogic
{
    using CellConfiguration.Contracts;
    using CellConfiguration.Properties;
    using CellConfiguration.UpdateLogic.ViewModel;
    using CellConfiguration.UpdateLogic.View;
    using JetBrains.Annotations;
    using BelneVel.CoreUtil;
    using OnlineServicesFacade;

    public class OnlineValidator : IDeviceInfoValidator
    {
        private readonly IOnlineSelection onlineSelection;

        /// <summary>
        /// Neither dependency is checked for null.
        /// </summary>
        public OnlineValidator(IOnlineDevices onlineDevices, IOnlineSelection onlineSelection)
        {
            this.onlineSelection = onlineSelection;
            this.OnlineDevices = onlineDevices;
        }

        public IOnlineDevices OnlineDevices { get; private set; }

        /// <summary>
        /// The first device the watcher reports for a filter built from deviceInfo is used. Only
        /// when there is none is the user asked to choose, given the controller's name, type and
        /// firmware version. If both give null, TargetNotAvailable is thrown, so the method never
        /// returns null.
        /// </summary>
        public DeviceInfo Validate(DeviceInfo deviceInfo, IDeviceController controller)
        {
            var result = this.OnlineDevices.AllDeviceWatcher.GetDevices(new BelneVel.Contracts.Discovery.DeviceFilter(deviceInfo), true)
                                 .FirstOrDefault() ??
                         this.onlineSelection.GetSelectedDeviceInfo(new FullDeviceInfo(deviceInfo), controller.DisplayName, controller.ControllerType, controller.FirmwareVersion);

            if (result == null)
            {
                throw new LocalizableException(new MessageInfo(ExceptionSource.Gui, 815) 
                                                   { 
                                                       MessageKey = "TargetNotAvailable", 
                                                       Message = string.Format(Resources.TargetNotAvailable, controller),
                                                       MessageResource = "BelneVel.CellConfiguration.Properties.Resources",
                                                       MessageArguments = new List<string> { controller.DisplayName }
                                                   });
            }
            
            return result;
        }
    }

    public class DialogVersionSelectionStrategy : IProjectInfoSelectionStrategy
    {
        private readonly IFacadeBuilder facadeBuilder;

        public DialogVersionSelectionStrategy([NotNull] IFacadeBuilder facadeBuilder)
        {
            this.facadeBuilder = facadeBuilder ?? throw new System.ArgumentNullException(nameof(facadeBuilder));
        }

        /// <summary>
        /// Collects the device's projects, then appends the active, base and initial projects when
        /// present. Nothing removes duplicates, so a project that is in Projects and is also active
        /// appears twice.
        /// </summary>
        public ProjectInfo Select(DeviceInfo deviceInfo)
        {
            IList<ProjectInfo> projectInfos;
            ProjectInfo activeProjectInfo;

            // The facade is disposed at the end of this block, before the dialog opens, so it is
            // not held while the user chooses.
            using (var deviceFacade = this.facadeBuilder.Create<IDeviceInfoFacade>(deviceInfo))
            {
                var projects = deviceFacade.GetProjects();
                projectInfos = projects.Projects.ToList();
                activeProjectInfo = projects.ActiveProject;
                if (activeProjectInfo != null)
                {
                    projectInfos.Add(activeProjectInfo);
                }

                if (projects.BaseProject != null)
                {
                    projectInfos.Add(projects.BaseProject);
                }
                if (projects.InitialProject != null)
                {
                    projectInfos.Add(projects.InitialProject);
                }
            }

            var viewModel = new UpdateSelectionViewModel(projectInfos, activeProjectInfo);
            var dialog = new UpdateSelectionDialog(viewModel);

            var result = TheApplication.ShowWpfDialog(dialog);

            // A dialog result of null or false counts as a cancel and returns null.
            if (!result.HasValue || !result.Value)
            {
                return null;
            }

            // The selection is read before the view model is disposed.
            var selectedProject = viewModel.SelectedProject;
            viewModel.Dispose();
            return selectedProject;
        }
    }

    public class DeviceInfoBuilder : IDeviceInfoBuilder
    {
        private IOutputWindow logger;

        /// <summary>
        /// Validator is assigned before the null check, but a null argument still throws, so no
        /// builder is returned without a validator.
        /// </summary>
        public DeviceInfoBuilder([NotNull] IDeviceInfoValidator validator)
        {
            this.Validator = validator;
            if (validator == null)
            {
                throw new System.ArgumentNullException(nameof(validator));
            }
        }

        public IDeviceInfoValidator Validator { get; private set; }

        /// <summary>
        /// Created on first access and cached in the field.
        /// </summary>
        public IOutputWindow Logger => this.logger ?? (this.logger = OutputWindow.GetInstance("BelneVel.CellConfiguration"));

        /// <summary>
        /// A null controller returns null without calling the validator, and an empty or null
        /// BaseAddress throws NoBaseAddress. CellId is set only when the parent is an ICell with a
        /// non-empty Identifier; otherwise it keeps its default. The method returns the validator's
        /// result, not the object built here.
        /// </summary>
        public DeviceInfo BuildDeviceInfo(IDeviceController controller)
        {
            if (controller == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(controller.BaseAddress))
            {
                throw new LocalizableException(new MessageInfo(ExceptionSource.Gui, 815)
                { 
                    MessageKey = "NoBaseAddress", 
                    Message = string.Format(Resources.NoBaseAddress, controller.DisplayName),
                    MessageResource = "BelneVel.CellConfiguration.Properties.Resources",
                    MessageArguments = new List<string> { controller.DisplayName }
                });
            }

            var deviceInfo = new DeviceInfo
            {
                BaseAddress = controller.BaseAddress, 
                Id = controller.Identifier
            };

            if (controller.Parent is ICell cell && !string.IsNullOrEmpty(cell.Identifier))
            {
                deviceInfo.CellId = cell.Identifier;
            }

            Logger.Info(@"Created DeviceInfo for controller update : ID {0}, BaseAdsress {1}, CellId {2}", deviceInfo.Id, deviceInfo.BaseAddress, deviceInfo.CellId);

            return this.Validator.Validate(deviceInfo, controller);
        }
    }

    public class MergeUpdateHandler : IUpdateHandler
    {
        private readonly Syritia.UIFramework.ISyritiaCommandManager commandManager;

        public MergeUpdateHandler(IProjectHandling projectHandling, Syritia.UIFramework.ISyritiaCommandManager commandManager)
        {
            this.commandManager = commandManager;
            this.ProjectHandling = projectHandling;
        }

        public IProjectHandling ProjectHandling { get; private set; }

        /// <summary>
        /// Wraps the one controller and its file in a dictionary and looks up the merge command by
        /// its id. It then passes this handler and the dictionary to TheApplication.Synchronize,
        /// whose callback forwards its two arguments to the command.
        /// </summary>
        public void Update(ControllerUpdateInformation updateInfo, WorkVisualCommonUI.Progress.IProgressReporter progressReporter)
        {
            var dictionary = new Dictionary<IDeviceController, FileInfo> { { updateInfo.ControllerToUpdate, updateInfo.FileInfo } };

            var executeMergeCommandInfo = this.commandManager.GetCommandInfo("BelneVel.ExecuteConfiguredMergeDialog");

            TheApplication.Synchronize((s, o) => executeMergeCommandInfo.Command.Execute(s, o), this, dictionary);
        }
    }
}

/*
 * Replaces the robots on every controller of the current cell with a variant taken from the active
 * robot catalog. It then swaps the controller's RDC component if the new robot prefers another
 * type. Catalogs in the standard catalogs directory are registered with the catalog service
 * directly. Catalogs from any other directory are first copied into a per-user temporary directory
 * and loaded from there. ActiveRobotCatalog must be set by LoadDefaultCatalogs or LoadRobotCatalog
 * before ChangeRobotsInAllDeviceControllers runs. CleanupTemporaryCatalogs later unregisters the
 * copied catalogs and deletes their files.
 */
using System;
using System.IO;
using System.Linq;
using Syritia.ObjectStore;
using Syritia.ObjectStore.Model;
using JetBrains.Annotations;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServicesInterfaces;
using BelneVel.AFApplicationCore;
using BelneVel.CoreUtil.DependencyInjection;
using BelneVel.CoreUtil.IO;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.RuntimeTools.RobotExchange.Interfaces;
using BelneVel.RuntimeTools.Resources;

namespace BelneVel.RuntimeTools.RobotExchange.RobotExchangeWizard
{
    public class RobotExchangeLogic : IRobotExchangeLogic
    {
        private readonly IAtomsServices atomsServices;
        private readonly ICatalogService catalogService;
        private readonly ICommandProvider commandProvider;
        private readonly IFileSystemAccess fileSystemAccess;
        /// <summary>
        /// Records the informational RDC exchange messages under the robot exchange log category.
        /// </summary>
        private readonly MessageLogger messageLogger = new MessageLogger("General", RobotExchangeConstants.RobotExchangeLogCategory);
        private readonly IMachineCatalogService machineCatalogService;
        private readonly IObjectStore objectStore;
        /// <summary>
        /// Cache behind TemporaryCatalogDirectory; it stays null until the property is first read.
        /// </summary>
        private string temporaryCatalogDirectory;

        /// <summary>
        /// Every service is resolved here from the container; none is resolved later.
        /// </summary>
        public RobotExchangeLogic(IContainer container)
        {
            this.catalogService = container.Resolve<ICatalogService>();
            this.atomsServices = container.Resolve<IAtomsServices>();
            this.commandProvider = container.Resolve<ICommandProvider>();
            this.fileSystemAccess = container.Resolve<IFileSystemAccess>();
            this.machineCatalogService = container.Resolve<IMachineCatalogService>();
            this.objectStore = container.Resolve<IObjectStore>();
        }

        #region Implementation of IRobotExchangeLogic

        public void ChangeRobotsInAllDeviceControllers(string robotName)
        {
            // Within each controller the old robots are deleted before the new one is added, and
            // the RDC check comes last because it depends on the new robot.
            foreach (IDeviceController deviceController in this.atomsServices.TheCell.DeviceControllers)
            {
                // Only kinematic machines flagged IsRobot are deleted; all other active devices
                // stay on the controller.
                foreach (var landaliaMachine in deviceController.ActiveDevices.OfType<IKinematicMachine>().Where(x => x.IsRobot))
                {
                    this.commandProvider.GetCommand<IDeleteKinematicMachineCommand>().Execute(landaliaMachine);
                }

                // The variant is chosen from the controller's generation, firmware type, firmware
                // version and voltage, so one robot name can yield a different machine on each
                // controller. The machine is created in the shared object store.
                IKinematicMachine newRobot = this.machineCatalogService
                    .GetMachinesCatalogHandler(this.ActiveRobotCatalog)
                    .GetMachine(robotName)
                    .GetVariant(deviceController.GetControllerGenerationType(),
                        deviceController.GetControllerFirmwareType(), deviceController.FirmwareVersion,
                        deviceController.GetVoltage(), KinematicMachineSelectionMode.Default)
                    .CreateKinematicMachine(this.objectStore);

                this.commandProvider.GetCommand<IAddKinematicMachinesToControllerCommand>().Execute(deviceController, newRobot);

                // The new robot's preferred RDC decides whether the controller's RDC component is
                // exchanged.
                this.EnsureCorrectRdc(deviceController, newRobot.GetPreferredRdc());
            }
        }

        /// <summary>
        /// Each catalog file directly in the temporary directory is unregistered by its file name
        /// without extension, which is the catalog id used when it was copied, and is then deleted.
        /// Subdirectories are not searched.
        /// </summary>
        public void CleanupTemporaryCatalogs()
        {
            if (this.fileSystemAccess.DirectoryExists(this.TemporaryCatalogDirectory))
            {
                string filter = $"*{this.catalogService.GetCatalogExtension()}";
                foreach (string file in this.fileSystemAccess.GetFilesByExtension(this.TemporaryCatalogDirectory, filter, SearchOption.TopDirectoryOnly))
                {
                    this.catalogService.RemoveCatalog(Path.GetFileNameWithoutExtension(file));
                    this.fileSystemAccess.DeleteFile(file);
                }
            }
        }

        /// <summary>
        /// catalogPath must name an existing directory. If it equals the full standard catalogs
        /// path, ignoring case, the catalog is loaded in place; any other directory goes through a
        /// temporary copy. Either way, the result also becomes ActiveRobotCatalog.
        /// </summary>
        public ICatalog LoadRobotCatalog(string catalogId, string catalogPath)
        {
            if (string.IsNullOrEmpty(catalogPath))
            {
                throw new ArgumentNullException(nameof(catalogPath));
            }

            if (!this.fileSystemAccess.DirectoryExists(catalogPath))
            {
                throw new DirectoryNotFoundException(catalogPath);
            }

            string standardCatalogsPath = Path.GetFullPath(this.catalogService.GetCatalogsPath());

            // Only the standard path is passed through GetFullPath. catalogPath must therefore
            // match that string exactly apart from case; a relative or differently written path
            // takes the non-standard branch.
            if (string.Compare(catalogPath, standardCatalogsPath, StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                this.ActiveRobotCatalog = this.LoadCatalogInternal(catalogId, catalogPath);
            }
            else
            {
                this.ActiveRobotCatalog = this.LoadNonStandardDirectoryCatalog(catalogId, catalogPath);
            }

            return this.ActiveRobotCatalog;
        }

        /// <summary>
        /// Sets the "Robots" catalog from the standard catalogs path as the active robot catalog.
        /// It also registers "LandaliaControllers", which EnsureCorrectRdc later searches for
        /// replacement RDC components.
        /// </summary>
        public void LoadDefaultCatalogs()
        {
            this.ActiveRobotCatalog = this.LoadCatalogInternal(
                "Robots", this.catalogService.GetCatalogsPath());
            this.LoadCatalogInternal(
                "LandaliaControllers",
                this.catalogService.GetCatalogsPath());
        }

        public ICatalog ActiveRobotCatalog { get; internal set; }


        /// <summary>
        /// Built once from the user application data path and the robot exchange catalogs directory
        /// name, then cached. The directory itself is not created here.
        /// </summary>
        public string TemporaryCatalogDirectory
        {
            get
            {
                return this.temporaryCatalogDirectory ?? (this.temporaryCatalogDirectory = Path.Combine(
                    TheApplication.UserAppDataPath, RobotExchangeConstants.RobotExchangeCatalogsDirectoryName));
            }
        }

        #endregion

        /// <summary>
        /// Exchanges the controller's first RDC or micro-RDC component when it does not match
        /// preferredRdc. If the controller has no such component, or no change is needed, it logs
        /// that and returns.
        /// </summary>
        private void EnsureCorrectRdc([NotNull] IDeviceController controller, RdcType preferredRdc)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            // If ControllerComponents is null, the null-conditional yields null and the code takes
            // the no-RDC path.
            IControllerComponent currentRdc = controller.ControllerComponents
                ?.FirstOrDefault(x => ControllerComponentTypes.IsRdcOrMicroRdc(x));
            if (currentRdc == null)
            {
                this.messageLogger.AddInfo($"RDC could not be found in project, no RDC exchange for controller '{controller.DisplayName}' possible.");
                return;
            }

            if (!this.RdcChangeRequired(preferredRdc, currentRdc))
            {
                this.messageLogger.AddInfo($"No RDC exchange required: Current RDC '{currentRdc}' equals expected RDC-Type '{preferredRdc}'");
                return;
            }

            this.messageLogger.AddInfo($"RDC exchange required: Current RDC '{currentRdc}', expected RDC-Type '{preferredRdc}'");
            // The current RDC is deleted before its replacement is looked up and added.
            this.commandProvider.GetCommand<IDeleteControllerComponentCommand>().Execute(currentRdc);

            // Rdc1 maps to the component type "RDC"; every other RdcType value maps to
            // "micro-RDC".
            string expectedType = preferredRdc == RdcType.Rdc1
                ? "RDC"
                : "micro-RDC";

            IAddControllerComponentCommand command = this.commandProvider.GetCommand<IAddControllerComponentCommand>();
            // The replacement is the first component in the "LandaliaControllers" catalog whose
            // ComponentType equals the expected string. If none matches, FirstOrDefault gives null
            // and null is passed to the add command.
            IControllerComponent targetRdc = this.catalogService.GetElements<IControllerComponent>("LandaliaControllers").FirstOrDefault(x => x.ComponentType.Equals(expectedType));
            command.Execute(controller, targetRdc);
        }

        /// <summary>
        /// A catalog already registered under catalogId is returned without looking at catalogPath.
        /// Otherwise the file named catalogId plus the catalog extension is added from catalogPath;
        /// for example, id "Robots" reads Robots plus that extension in that directory.
        /// </summary>
        private ICatalog LoadCatalogInternal(string catalogId, string catalogPath)
        {
            if (this.catalogService.ContainsCatalog(catalogId))
            {
                return this.catalogService.GetCatalog(catalogId);
            }

            string catalogFilePath = Path.Combine(catalogPath, $"{catalogId}{this.catalogService.GetCatalogExtension()}");

            return this.catalogService.AddCatalog(catalogFilePath);
        }

        private ICatalog LoadNonStandardDirectoryCatalog(string catalogId, [NotNull] string catalogPath)
        {
            if (string.IsNullOrEmpty(catalogPath))
            {
                throw new ArgumentNullException(nameof(catalogPath));
            }

            if (!this.fileSystemAccess.DirectoryExists(catalogPath))
            {
                throw new DirectoryNotFoundException(catalogPath);
            }

            string catalogFileName = $"{catalogId}{this.catalogService.GetCatalogExtension()}";
            string catalogFilePath = Path.Combine(catalogPath, catalogFileName);

            if (!this.fileSystemAccess.FileExists(catalogFilePath))
            {
                throw new FileNotFoundException(catalogFilePath);
            }

            // The copy keeps the original file name, so CleanupTemporaryCatalogs can recover the
            // catalog id from it.
            string temporaryFilePath = Path.Combine(this.TemporaryCatalogDirectory, catalogFileName);
            try
            {
                this.fileSystemAccess.Copy(catalogFilePath, temporaryFilePath);
                this.fileSystemAccess.SetFileCreationTime(temporaryFilePath, DateTime.Now);
            }
            catch
            {
                // Any exception from the copy or the timestamp step is replaced by an
                // InvalidOperationException with a resource message. The original exception is not
                // attached as the inner exception.
                throw new InvalidOperationException(RuntimeToolsResources.RobotExchange_CopyCatalogError);
            }

            // A catalog already registered under the same id is removed first. Otherwise
            // LoadCatalogInternal would return the old catalog instead of the fresh copy.
            if (this.catalogService.ContainsCatalog(catalogId))
            {
                this.catalogService.RemoveCatalog(catalogId);
            }

            return this.LoadCatalogInternal(catalogId, this.TemporaryCatalogDirectory);
        }

        /// <summary>
        /// True when Rdc1 is preferred and the current component is not a standard RDC, or when
        /// MicroRdc is preferred and it is not a micro-RDC. Any other preferredRdc value never
        /// requires a change.
        /// </summary>
        private bool RdcChangeRequired(RdcType preferredRdc, IControllerComponent currentRdc)
        {
            return
                preferredRdc == RdcType.Rdc1 && !ControllerComponentTypes.IsStandardRdc(currentRdc) ||
                preferredRdc == RdcType.MicroRdc && !ControllerComponentTypes.IsMicroRdc(currentRdc);
        }
    }
}

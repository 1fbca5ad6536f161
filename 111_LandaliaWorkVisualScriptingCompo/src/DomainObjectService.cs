using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Syritia.Archive;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;
using Syritia.UIFramework;
using JetBrains.Annotations;
using Landalia.Logging;
using Landalia.WorkVisual.Scripting;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.OptionHandling.CommandBehavior;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.Contracts;
using BelneVel.CoreUtil;
using BelneVel.MadaConfiguration;
using BelneVel.MadaConfiguration.Interfaces;

namespace Landalia.WorkVisual.ScriptingComponent
{
    public class DomainObjectService : IDomainObjectService
    {
        private static readonly ILogger Logger = LoggerFactory.GetLogger<DomainObjectService>();
        private const string ActiveDeviceControllerContextName = "BelneVel.ActiveDeviceController";
        private readonly ICatalogService catalogService;
        private readonly ICommandProvider commandProvider;
        private readonly IMachineCatalogService machineCatalogService;
        private readonly IObjectStore objectStore;
        private readonly IUIFramework2 uiFramework;

        public DomainObjectService([NotNull] IObjectStore objectStore, [NotNull] ICatalogService catalogService, [NotNull] ICommandProvider commandProvider, [NotNull] IUIFramework2 uiFramework, [NotNull] IMachineCatalogService machineCatalogService)
        {
            if (objectStore == null) throw new ArgumentNullException("objectStore");
            if (catalogService == null) throw new ArgumentNullException("catalogService");
            if (commandProvider == null) throw new ArgumentNullException("commandProvider");
            if (uiFramework == null) throw new ArgumentNullException("uiFramework");
            this.objectStore = objectStore;
            this.catalogService = catalogService;
            this.commandProvider = commandProvider;
            this.uiFramework = uiFramework;
            this.machineCatalogService = machineCatalogService;
        }

        /// <summary>
        /// This method adds the specified catalog to the working project. The catalog is taken from the Catalogs folder
        /// of the startup path, i.e. ApplicationPaths.StartupPath\Catalogs.</summary>
        public void AddCatalog(string catalogName)
        {
            // The catalog file name is built by appending the service's catalog extension to
            // catalogName. For example, "Robots" becomes StartupPath\Catalogs\Robots plus that
            // extension.
            var catalogFile = Path.Combine(ApplicationPaths.StartupPath, "Catalogs", catalogName + catalogService.CatalogExtension);
            catalogService.AddCatalog(catalogFile);
        }

        /// <summary>
        /// This method adds the specified controller to the specified robot network.</summary>
        public void Add([NotNull] IRobotsNetwork network, [NotNull] IDeviceController controller)
        {
            if (network == null) throw new ArgumentNullException("network");
            if (controller == null) throw new ArgumentNullException("controller");
            var command = commandProvider.GetCommand<IAddControllerToRobotsNetworkCommand>();
            command.Execute(controller, network);
        }

        /// <summary>
        /// This method adds the specified controller to the specified RoboTeam.</summary>
        public void Add([NotNull] IRoboTeam team, [NotNull] IDeviceController controller)
        {
            if (team == null) throw new ArgumentNullException("team");
            if (controller == null) throw new ArgumentNullException("controller");
            var command = commandProvider.GetCommand<IAddControllerToTeamCommand>();
            command.Execute(controller, team);
        }

        /// <summary>
        /// This method adds a Kinematic Machine with the specified name from the default catalog, i.e. LandaliaRobotsCatalog, to the working project and assigns to the specified controller.</summary>
        public IKinematicMachine AddKinematicMachine(IDeviceController deviceController, string name)
        {
            return AddKinematicMachine(deviceController, name, KnownCatalogs.LandaliaRobotsCatalogName);
        }

        /// <summary>
        /// This method adds the Kinematic Machine with the specified name from the specified catalog to the working project and assigns to the specified controller.</summary>
        public IKinematicMachine AddKinematicMachine(IDeviceController deviceController, string name, string catalogName)
        {
            // Loads the catalog from the Catalogs folder on first use, so callers do not need to
            // call AddCatalog themselves.
            if (!catalogService.ContainsCatalog(catalogName))
            {
                AddCatalog(catalogName);
            }
            var machine = FindKinematicMachine(name, catalogName, deviceController);
            return AddKinematicMachine(deviceController, machine);
        }

        /// <summary>
        /// This method adds the specified Kinematic Machine to the working project and assigns it to the specified controller.</summary>
        public IKinematicMachine AddKinematicMachine(IDeviceController deviceController, IKinematicMachine kinematicMachine)
        {
            var cmd = commandProvider.GetCommand<IAddKinematicMachineToControllerCommand>();

            // The scripting behavior is passed so that the command runs in scripting mode.
            cmd.Execute(deviceController, kinematicMachine, new AddOptionCommandScriptingBehavior(objectStore));

            // Returns null if the added device is not a kinematic machine.
            return cmd.AddedDevice as IKinematicMachine;
        }

        /// <summary>
        /// This method adds a Device Controller with the specified name to the working project.</summary>
        public IDeviceController AddController(string name)
        {
            return AddController(name, KnownCatalogs.LandaliaControllersCatalogName);
        }

        /// <summary>
        /// This method adds the Device Controller with the specified name from the specified catalog to the working project.</summary>
        public IDeviceController AddController(string name, string catalogName)
        {
            if (!catalogService.ContainsCatalog(catalogName))
            {
                AddCatalog(catalogName);
            }
            var controller = catalogService.GetElement<IDeviceController>(name, catalogName);
            if (controller == null)
            {
                throw new ScriptException("A controller with name " + name + " was not found.");
            }

            var command = commandProvider.GetCommand<IAddDeviceControllerToCellCommand>();
            command.Execute(controller);
            return command.DeviceController;
        }

        /// <summary>
        /// This method removes the specified controller from the working project.</summary>
        public void Remove([NotNull] IDeviceController deviceController)
        {
            if (deviceController == null) throw new ArgumentNullException("deviceController");
            var command = commandProvider.GetCommand<IDeleteDeviceControllerCommand>();

            command.Execute(deviceController);
        }

        /// <summary>
        /// This method removes the specified Kinematic Machine from the working project.</summary>
        public void Remove(IKinematicMachine machine)
        {
            if (machine == null) throw new ArgumentNullException("machine");

            var command = commandProvider.GetCommand<IDeleteKinematicMachineCommand>();
            command.Execute(machine);
        }

        /// <summary>
        /// This method removes the specified controller component from the working project.</summary>
        public bool Remove([NotNull] IControllerComponent controllerComponent)
        {
            if (controllerComponent == null) throw new ArgumentNullException("controllerComponent");

            var command = commandProvider.GetCommand<IDeleteControllerComponentCommand>();
            command.Execute(controllerComponent);
            // Always returns true. A failure shows up only as an exception from the command.
            return true;
        }

        /// <summary>
        /// This method searches the catalogs for a controller option with the specified identifier,
        /// if it is found, the option is added to specified controller.</summary>
        public IOptionDescription AddOption([NotNull] IDeviceController deviceController, [NotNull] string identifier)
        {
            if (deviceController == null) throw new ArgumentNullException("deviceController");
            if (identifier == null) throw new ArgumentNullException("identifier");

            // Prefers a match that does not come from the controllers catalog and falls back to
            // any catalog only when none exists. SingleOrDefault throws if either query finds more
            // than one option with the identifier.
            var description = catalogService.GetElements<IOptionDescription>()
                .SingleOrDefault(x => x.Identifier == identifier && !string.Equals(x.GetOriginalCatalogName(), KnownCatalogs.LandaliaControllersCatalogName, StringComparison.InvariantCultureIgnoreCase)) ?? 
                              catalogService.GetElements<IOptionDescription>()
                              .SingleOrDefault(x => x.Identifier == identifier);

            if (description == null)
            {
                throw new ScriptException("An option with name " + identifier + " was not found.");
            }

            var cmd = commandProvider.GetCommand<IAddOptionCommand>();
            var behavior = new AddOptionCommandScriptingBehavior(objectStore);
            cmd.Execute(deviceController, description, behavior);

            // A command that did not succeed gives null rather than an exception, so callers must
            // check the result.
            if (!cmd.Successful) return null;

            return cmd.Option;
        }

        /// <summary>
        /// This method searches the options of the specified controller for an option with the specified identifier,
        /// if it is found, the option is removed from specified controller.</summary>
        public void RemoveOption(IDeviceController deviceController, string identifier)
        {
            if (deviceController == null) throw new ArgumentNullException("deviceController");
            if (identifier == null) throw new ArgumentNullException("identifier");

            // Looks only at options already on the controller, not at the catalogs. The first
            // match by identifier is used.
            var description = deviceController.Options.FirstOrDefault(x => x.Identifier == identifier);

            if (description == null)
            {
                throw new ScriptException("An option with name " + identifier + " was not found.");
            }

            Remove(description);
        }

        /// <summary>
        /// This method removes the specified option from the controller, to which it is assigned.</summary>
        public void Remove([NotNull] IOptionDescription optionDescription)
        {
            if (optionDescription == null) throw new ArgumentNullException("optionDescription");

            // The flag passed here is not named in the shown code.
            var behavior = new DeleteOptionCommandScriptingBehavior(true);

            var cmd = commandProvider.GetCommand<IDeleteOptionCommand>();
            cmd.Execute(optionDescription, behavior);
        }

        /// <summary>
        /// This method removes the specified robots network from the project.</summary>
        public void Remove([NotNull] IRobotsNetwork network)
        {
            if (network == null) throw new ArgumentNullException("network");

            var cmd = commandProvider.GetCommand<IRemoveRobotsNetworkCommand>();
            cmd.RobotsNetwork = network;
            cmd.Execute();
        }

        /// <summary>
        /// This method removes the specified RoboTeam from the project.</summary>
        public void Remove([NotNull] IRoboTeam team)
        {
            if (team == null) throw new ArgumentNullException("team");

            var cmd = commandProvider.GetCommand<IRemoveRoboTeamCommand>();
            cmd.RoboTeam = team;
            cmd.Execute();
        }

        /// <summary>
        /// This method removes the specified controller from the team, to which it is assigned.</summary>
        public void RemoveFromTeam(IDeviceController controller)
        {
            var cmd = commandProvider.GetCommand<IRemoveControllerFromTeamCommand>();
            cmd.Execute(controller);
        }

        /// <summary>
        /// This method creates a new RoboTeam with the specified name and assigns the specied controllers to it.</summary>
        public IRoboTeam CreateRoboTeam(string name, params IDeviceController[] controllers)
        {
            return CreateRoboTeam(null, name, controllers);
        }

        /// <summary>
        /// This method creates a new RoboTeam with the specified name in the specified robots network and 
        /// assigns the specied controllers to it.</summary>
        public IRoboTeam CreateRoboTeam(IRobotsNetwork network, string name, params IDeviceController[] controllers)
        {
            var cmd = commandProvider.GetCommand<IAddRoboTeamCommand>();
            // GetCell returns null when no solution or working project is open, and the command
            // receives that null.
            cmd.Cell = GetCell();
            cmd.Network = network;
            cmd.DisplayName = name;
            cmd.Execute();
            var roboteam = cmd.CreatedTeam;

            // Each controller is added by its own command. An exception partway through leaves the
            // team created with only the controllers added before it.
            foreach (var controller in controllers)
            {
                var c = commandProvider.GetCommand<IAddControllerToTeamCommand>();
                c.Execute(controller, roboteam);
            }

            return roboteam;
        }

        /// <summary>
        /// This method creates a new network with the specified name, which contains the specified controllers.</summary>
        public IRobotsNetwork CreateRobotsNetwork(string name, params IDeviceController[] controllers)
        {
            var cmd = commandProvider.GetCommand<IAddRobotsNetworkCommand>();
            cmd.Cell = GetCell();
            cmd.DisplayName = name;
            cmd.Execute();
            var network = cmd.CreatedNetwork;

            // Each controller is added by its own command. An exception partway through leaves the
            // network created with only the controllers added before it.
            foreach (var controller in controllers)
            {
                var c = commandProvider.GetCommand<IAddControllerToRobotsNetworkCommand>();
                c.Execute(controller, network);
            }

            return network;
        }

        /// <summary>
        /// This method creates the external file from the specified archive file and assigns it to the specied controller.</summary>
        public void CreateExternalFile(IArchiveFile archiveFile, IDeviceController controller,
            IDomainObjectList<IExternalFile> externalFilesList)
        {
            var archiveFileFullName = archiveFile.FullName;
            var manifest = new ExternalFileManifest
            {
                AdditionType = ExternalFileAdditionType.NewWithExportAndImportActions,
                ElementType = ManifestUtils.GetElementType(archiveFileFullName),
                ActionParameter = GetActionParameter(controller, archiveFileFullName),
                Action = "Copy"
            };

            CreateExternalFile(externalFilesList, manifest, archiveFileFullName);
        }

        /// <summary>
        /// This method searches the specified catalog for a controller component with the specified name, 
        /// if it is found, the component is added to specified controller.</summary>
        public IControllerComponent AddControllerComponent(IDeviceController deviceController, string name, string catalogName)
        {
            if (!catalogService.ContainsCatalog(catalogName))
            {
                AddCatalog(catalogName);
            }
            var controllerComponent = catalogService.GetElement<IControllerComponent>(name, catalogName);
            if (controllerComponent == null)
            {
                // If the exact name is not found, the lookup is retried with trailing digits and
                // spaces removed, so an instance-style name such as "Module 2" can still match the
                // catalog entry "Module".
                controllerComponent = catalogService.GetElement<IControllerComponent>(TrimmedName(name), catalogName);
                if (controllerComponent == null)
                {
                    throw new ScriptException("A controller component with name " + name + " was not found.");
                }
            }

            var cmd = commandProvider.GetCommand<IAddControllerComponentCommand>();
            cmd.Execute(deviceController, controllerComponent);
            return cmd.ControllerComponent;
        }

        /// <summary>
        /// This method searches the specified catalog for a controller component with the specified vendor ID and product code, 
        /// if it is found, the component is added to specified controller.</summary>
        public IControllerComponent AddControllerComponent(IDeviceController deviceController, int vendorId, int productCode, string catalogName)
        {
            if (!catalogService.ContainsCatalog(catalogName))
            {
                AddCatalog(catalogName);
            }

            // Only the first field bus description is compared, and components without any
            // description are skipped so that indexing [0] cannot throw.
            var controllerComponent = catalogService.GetElements<IControllerComponent>(catalogName)
                   .Where(x => x.FieldBusDescriptions.Any())
                   .FirstOrDefault(x => x.FieldBusDescriptions[0].VendorId == vendorId && x.FieldBusDescriptions[0].ProductCode == productCode);

            if (controllerComponent == null)
            {
                throw new ScriptException(string.Format("The specified controller component (VendorId={0},ProductCode={1}) was not found.", vendorId, productCode));
            }
            var controllerComponentCommand = commandProvider.GetCommand<IAddControllerComponentCommand>();
            controllerComponentCommand.Execute(deviceController, controllerComponent);
            return controllerComponentCommand.ControllerComponent;
        }

        /// <summary>
        /// This method returns the cell of the working project. If no solution is open or there is no working project,
        /// null is returned.</summary>
        public ICell GetCell()
        {
            // Returns null instead of throwing when no solution is open or there is no working
            // project.
            if ((!objectStore.Solution.IsOpen) || (objectStore.Solution.WorkingProject == null))
            {
                return null;
            }

            var cell = objectStore.Solution.WorkingProject.GetFirstChild<ICell>();

            return cell;
        }

        /// <summary>
        /// This method returns true if the controller is active, otherwise false.</summary>
        public bool IsActive([NotNull] IDeviceController deviceController)
        {
            if (deviceController == null) throw new ArgumentNullException("deviceController");

            // A missing context gives null, so no controller counts as active.
            var activeController = uiFramework.GetContext(ActiveDeviceControllerContextName)?.Value;

            return Equals(deviceController, activeController);
        }

        /// <summary>
        /// This method activates the specified controller.</summary>
        public void Activate([NotNull] IDeviceController deviceController)
        {
            if (deviceController == null) throw new ArgumentNullException("deviceController");

            // A firmware version is required before activation, and the controller is not made
            // active without one.
            if (string.IsNullOrEmpty(deviceController.FirmwareVersion))
            {
                throw new InvalidOperationException("Firmware version for device controller not set.");
            }

            // The context is written only on a change from the current value.
            if (!IsActive(deviceController))
            {
                uiFramework.GetContext(ActiveDeviceControllerContextName).Value = deviceController;
            }
        }

        /// <summary>
        /// This method deactivates the specified controller, if it is active. The solution is saved
        /// before deactivating the controller.</summary>
        public void Deactivate([NotNull] IDeviceController deviceController)
        {
            if (deviceController == null) throw new ArgumentNullException("deviceController");

            // The solution is saved before the active controller is cleared. Nothing happens if
            // the controller is not active.
            if (IsActive(deviceController))
            {
                objectStore.Solution.Save();
                Logger.Debug("Solution saved automatically.");
                uiFramework.GetContext(ActiveDeviceControllerContextName).Value = null;
                Logger.Debug("Controller '{0}' deactivated.", deviceController.DisplayName);
            }
        }

        /// <summary>
        /// This method sets the IO size for the specified controller to the specified value.</summary>
        public void SetIoSize(IDeviceController deviceController, DigitalInputOutputNumbersEnum value)
        {
            commandProvider.GetCommand<ISetDigitalInputsOutputsNumberToDeviceControllerCommand>().Execute(deviceController, value);
        }

        /// <summary>
        /// This method sets the specified controller as time master in the specified network.</summary>
        public void SetTimeMaster([NotNull] IRobotsNetwork network, [NotNull] IDeviceController controller)
        {
            if (network == null) throw new ArgumentNullException("network");
            if (controller == null) throw new ArgumentNullException("controller");
            // The command runs inside an object store transaction that is ended explicitly with
            // EndUpdate.
            using (var osTrans = new OsTrans(controller, "SetTimeMaster"))
            {
                commandProvider.GetCommand<ISetTimeMasterCommand>().Execute(network, controller);
                osTrans.EndUpdate();
            }
        }

        /// <summary>
        /// Walks the folders depth first and returns the first machine whose product name or
        /// display name equals trafoName, ignoring case. Returns null if nothing matches.
        /// </summary>
        private static IKinematicMachine SearchRobotInFolder(IFolder folder, string trafoName)
        {
            foreach (var childObject in folder.Children)
            {
                var childFolder = childObject as IFolder;
                if (childFolder != null)
                {
                    var robot = SearchRobotInFolder(childFolder, trafoName);
                    if (robot == null)
                    {
                        // A subfolder without a match must not end the search, so the loop
                        // continues with the remaining siblings.
                        continue;
                    }
                    return robot;
                }
                var machine = childObject as IKinematicMachine;
                if (machine != null)
                {
                    if (string.Compare(machine.ProductName, trafoName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return machine;
                    }
                    if (string.Compare(machine.DisplayName, trafoName, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        return machine;
                    }
                }
            }
            return null;
        }

        private IExternalFile CreateExternalFile(IDomainObjectList<IExternalFile> externalFiles, ExternalFileManifest manifest, string archiveFileFullName)
        {
            IExternalFile externalFile = null;
            var exists = false;
            foreach (var file in externalFiles)
            {
                // An existing entry is matched by its archive path, ignoring case. It is updated
                // in place rather than added a second time.
                if (string.Compare(file.ArchiveFolderPath, archiveFileFullName, StringComparison.InvariantCultureIgnoreCase) == 0)
                {
                    externalFile = file;
                    exists = true;
                    break;
                }
            }
            if (externalFile == null)
            {
                externalFile = AtomModelExtensions.CreateDomainObject<IExternalFile>(objectStore);
                if (externalFile == null)
                {
                    throw new InvalidOperationException("Cannot create IExternalFile object.");
                }
            }
            externalFile.Manifest = manifest;
            externalFile.ArchiveFolderPath = archiveFileFullName;
            // The display name comes from the action parameter, so it is the part after the
            // inserted colon and the last backslash.
            externalFile.DisplayName = Path.GetFileName(manifest.ActionParameter);
            // An existing file is already in the list, so only the fields above are updated. Only
            // a newly created object is added, inside its own transaction.
            if (exists)
            {
                return externalFile;
            }
            using (var osTrans = new OsTrans(externalFile))
            {
                externalFiles.Add(externalFile);
                osTrans.EndUpdate();
            }
            return externalFile;
        }

        private IKinematicMachine FindKinematicMachine(string machineName, string catalogName, IDeviceController controller)
        {
            var catalog = catalogService.GetCatalog(catalogName);
            
            if (catalog == null)
            {
                throw new ScriptException("The catalog with the name " + catalogName + " cannot be found.");
            }

            var machineCatalog = machineCatalogService.GetMachinesCatalogHandler(catalog);

            // The result is dereferenced without a null check, so an unknown machine name fails
            // here rather than with a ScriptException.
            var kinematicMachine = machineCatalog.GetMachine(machineName);

            // Strict mode requires a variant that matches the controller's generation, firmware
            // type, firmware version and supply voltage. If none matches, null is returned and the
            // script error below is thrown.
            var kinematicMachineVariantReference = kinematicMachine.GetVariant(controller.GetControllerGenerationType(), controller.GetControllerFirmwareType(), controller.FirmwareVersion, controller.GetVoltage(), KinematicMachineSelectionMode.Strict);


            if (kinematicMachineVariantReference == null)
            {
                throw new ScriptException(string.Format("There is no compatible machine variant of '{0}' for the controller with supplyvoltage '{1}'", machineName, controller.GetVoltage())
                                          + string.Format(", firmwareversion '{0}', controllergeneration '{1}'", controller.FirmwareVersion, controller.GetControllerGenerationType()) + " available in catalog " + catalogName + ".");
            }


            var machine = kinematicMachineVariantReference.CreateKinematicMachine(objectStore);

            if (machine == null)
            {
                throw new ScriptException("A machine with name " + machineName + " cannot be found in catalog " + catalogName + ".");
            }

            return machine;
        }

        private string GetActionParameter(IDeviceController controller, string archiveFileFullName)
        {
            // Strips the controller's external files repository path plus one separator, so the
            // archive path must lie under that repository. For example, "C:\Repo\KRC\File.src"
            // with repository "C:\Repo" becomes "KRC\File.src".
            archiveFileFullName = archiveFileFullName.Remove(0, controller.GetExternalFilesRepository().FullName.Length + 1);
            // A colon is inserted before the first backslash, so "KRC\File.src" becomes
            // "KRC:\File.src". A name with no folder, such as "File.src", becomes "File.src:".
            var slashIndex = archiveFileFullName.IndexOf('\\');
            if (slashIndex == -1)
            {
                return archiveFileFullName + ":";
            }
            else
            {
                return archiveFileFullName.Insert(slashIndex, ":");
            }
        }

        private string TrimmedName(string name)
        {
            // Digits are trimmed first and spaces after, so "Module 12" becomes "Module" and
            // "Module12" also becomes "Module". Digits before a trailing space are kept.
            return name.TrimEnd('1', '2', '3', '4', '5', '6', '7', '8', '9', '0').TrimEnd(' ');
        }
    }
}

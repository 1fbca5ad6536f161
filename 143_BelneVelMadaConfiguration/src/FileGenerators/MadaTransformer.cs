/*
 * Checks a device controller's configuration and turns it into generated files, which it hands to
 * the platform model as build results. Process is the entry point. When the verification reports a
 * controller below KRC 8.3, Process only rewrites variable names in the existing waggon driver
 * files to match the ENI document. Otherwise it runs the machine, root point, connection and
 * device description checks in that order, then has the file model generate files, saves each one
 * to a temp file and registers it. Failures inside Process leave it as
 * MachineDataGenerateException, except a localized MadaConfigException, which is rethrown
 * unchanged.
 */
using BelneVel.AtomsServices.Interfaces;
using BelneVel.Atoms.Device;
using BelneVel.CodeGeneration;
using BelneVel.MadaConfiguration.Connections;
using BelneVel.MadaConfiguration.Exceptions;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.Tracing;
using BelneVel.MadaConfiguration.Parsing;
using JetBrains.Annotations;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using System.Linq;
using BelneVel.AtomsServices;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.CoreUtil.Logging;
using BelneVel.MadaConfiguration.Model;

namespace BelneVel.MadaConfiguration.FileGenerators
{
    /// <summary>
    /// Main transformer which generates Mada code for a controller device. 
    /// </summary>
    internal class MadaTransformer : ITransformer<IDeviceController,IPlatformModel>
    {
        #region Private fields
        /// <summary>
        /// May be null; the constructor does not check it, and CheckForDeviceDescriptions skips the
        /// whole description check when it is null.
        /// </summary>
        private readonly IBusSynchronization busSynchronization;
        private readonly IMadaFileModelFactory fileModelFactory;
        private readonly IMadaServicesFactory madaServicesFactory;
        /// <summary>
        /// Backing field for Logger; it stays null until the first read of Logger fills it.
        /// </summary>
        private IMadaLogger logger;
        #endregion

        #region Constructor
        /// <summary>
        /// Only the two factories are mandatory and are null-checked. busSynchronization and
        /// serviceProvider may be null, and each method that uses them checks for null or returns
        /// early.
        /// </summary>
        public MadaTransformer([NotNull] IMadaServicesFactory madaServicesFactory,[NotNull] IMadaFileModelFactory fileModelFactory, IBusSynchronization busSynchronization,IServiceProvider serviceProvider)
        {
            if (madaServicesFactory == null)
            {
                throw new ArgumentNullException("madaServicesFactory");
            }

            if(fileModelFactory == null)
            {
                throw new ArgumentNullException("fileModelFactory");
            }

            this.madaServicesFactory = madaServicesFactory;
            this.fileModelFactory = fileModelFactory;
            this.busSynchronization = busSynchronization;
            this.ServiceProvider = serviceProvider;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Read at call time by Process, VerifyRootPoints and the old-project update, so it can be
        /// replaced after construction. When it is null, the catalog check is skipped, the root
        /// point check only logs a warning, and UpdateWaggonDriverFiles returns before
        /// OpenExternalFile dereferences it.
        /// </summary>
        public IServiceProvider ServiceProvider { get; set; }
        #endregion

        #region ITransformer Members

        /// <summary>
        /// Each check step throws on a fatal problem, so a later step runs only when every earlier
        /// check passed. Build results reach the model only after every generated file has been
        /// saved.
        /// </summary>
        public void Process(IDeviceController deviceController, IPlatformModel model)
        {
            try
            {
                // A missing controllers catalog is only reported as a warning; generation
                // continues.
                var catalogService = ServiceProvider?.GetService(typeof(ICatalogService)) as ICatalogService;
                if (catalogService != null && !catalogService.ContainsCatalog("LandaliaControllers"))
                {
                    MessageLogger.WriteWarning("General", "ControllersCatalogIsMissing");
                }

                IMadaServices madaServices = madaServicesFactory.GetMadaServices(deviceController);
                var controllerVerification = new MadaControllerVerification(madaServices, deviceController);

                // Older controllers take a separate path that only patches existing waggon driver
                // files and never generates new files.
                if(!controllerVerification.IsKrc83OrHigher)
                {
                    UpddateMadaFileInKrc82Project(deviceController, model);
                    return;
                }

                // With neither robots nor external kinematics there is nothing to generate, so no
                // build results are added and the vector move flag is left untouched.
                if (controllerVerification.Robots.Count == 0 && controllerVerification.ExternalKinematics.Count == 0)
                {
                    return;
                }

                // Throws on the first rule that fails, so connections are not refreshed and no
                // files are generated for an invalid machine setup.
                CheckForMachineErrors(controllerVerification);

                // check the root points of the robot and the rob root
                var robots = madaServices.GetRobotsFromDeviceController(deviceController);
                // Only logs warnings for implausible root points; it never stops generation.
                VerifyRootPoints(robots);

                // check the connections of the robots and the external kinematics
                IMadaConnectionManager connectionManager = madaServicesFactory.GetConnectionManager(deviceController);
                // Must run before CheckForConnectionErrors so that the error list reflects the
                // freshly computed default connections.
                connectionManager.RefreshDefaultConnections("MadaCodeGeneration");
                CheckForConnectionErrors(connectionManager);

                // Throws for the first bus component that still lacks a device description, unless
                // the model's transformation parameters suppress the check.
                CheckForDeviceDescriptions(deviceController, model);
                
                IEnvironmentContext environmentContext = new ViewModel.WorkVisualEnvironmentContext(deviceController);
                IMadaFileModel fileModel = fileModelFactory.GetModel(deviceController, environmentContext, model);                
                // The file list in MadaFiles is read only after GenerateFiles has filled it.
                fileModel.GenerateFiles(new ContextInfo());
                
                var buildResults = new List<IBuildResult>();
                foreach (MadaFile madaFile in fileModel.MadaFiles)
                {   
                    // A single file without a manifest, or one that fails to save, aborts the run
                    // before AddBuildResults, so the model receives either all results or none.
                    buildResults.Add(GetBuildResult(madaFile));
                }

                model.AddBuildResults(buildResults);

                // Runs only after a successful build and can only switch the flag on.
                SetVectorMoveFlag(madaServices, deviceController);
            }
            catch (MadaConfigException ex)
            {
                // A localized exception already carries a user-facing message, so it is rethrown
                // with "throw;" to keep its original stack trace.
                if (ex.IsLocalized)
                {
                    Logger.Error(ex.Message);
                    Logger.Error(ex.StackTrace);
                    throw;
                }
                else
                {
                    // A non-localized config exception is converted into the generation exception
                    // type that callers of Process receive.
                    MachineDataGenerateException mdGenEx = ExceptionHelper.GetMachineDataGenerateException(ex);
                    Logger.Error(ex.Message);
                    throw mdGenEx;
                }
            }
            catch(Exception ex)
            {
                // Covers everything that is not a MadaConfigException, including failures from the
                // old-project branch and the abort raised after connection errors.
                MachineDataGenerateException mdGenEx = ExceptionHelper.GetMachineDataGenerateException(ex);
                Logger.Error(ex.Message);
                Logger.Error(ex.StackTrace);
                throw mdGenEx;
            }
        }

        /// <summary>
        /// Logs an extra line and rethrows unchanged; the general catch in Process then converts
        /// the exception into a MachineDataGenerateException.
        /// </summary>
        private void UpddateMadaFileInKrc82Project(IDeviceController deviceController, IPlatformModel model)
        {
            try
            {
                UpdateWaggonDriverFiles(deviceController, model);
            }
            catch (Exception ex)
            {
                Logger.Error("Update of old project failed!!!");
                Logger.Error(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Creates the logger lazily on first read. Assigning null makes the next read fetch
        /// MadaLogger.GetInstance() again.
        /// </summary>
        public IMadaLogger Logger
        {
            get
            {
                return logger ?? (logger = MadaLogger.GetInstance());
            }
            set
            {
                logger = value;
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Reports every connection error before deciding whether to abort, so the user sees the
        /// full list at once. Each entry goes to the debug log, then to the message log as an error
        /// or a warning according to its severity. For example, two warnings and one error produce
        /// three messages and then the abort. Warnings alone never abort.
        /// </summary>
        private static void CheckForConnectionErrors(IMadaConnectionManager connectionManager)
        {
            if (connectionManager.ConnectionErros.Count <= 0)
            {
                return;
            }

            var hasMajorError = false;
            foreach (ConnectionError error in connectionManager.ConnectionErros)
            {
                DebugLogger.WriteError(error.Message.Message, 0);

                string key = error.Message.MessageKey;
                string resource = error.Message.MessageResource;
                // A null argument list is replaced by an empty one so that ToArray can still be
                // called.
                List<string> args = error.Message.MessageArguments ?? new List<string>(0);

                if (error.Severity == ConnectionErrorSeverity.Error)
                {
                    MessageLogger.WriteError("General", key, resource, args.ToArray());
                    hasMajorError = true;
                }
                else
                {
                    MessageLogger.WriteWarning("General", key, resource, args.ToArray());
                }
            }

            if (hasMajorError)
            {
                GeneratorExceptions.ThrowCodeGenerationAbortedException();
            }
        }

        /// <summary>
        /// Applies an ordered list of validation rules and throws a MadaConfigException at the
        /// first one that fails. When several problems exist, only the first in this order is
        /// reported. Each exception carries both an English text and a message key with arguments
        /// for localized output.
        /// </summary>
        private static void CheckForMachineErrors(MadaControllerVerification controllerVerification)
        {
            // Brake energy validation runs before every other rule; how it reports problems is up
            // to BrakeEnergySufficiency.
            var brakeAnalyzer = new BrakeEnergySufficiency(controllerVerification);
            brakeAnalyzer.Validate();

            if (controllerVerification.HasMoreThanOneRobot())
            {
                string message = "For Controller '" + controllerVerification.Controller.DisplayName +
                                 "' more than one main kinematic (robot or KMC machine)" +
                                 " was found. This is not allowed.";
                throw ExceptionHelper.GetMadaConfigException(message, "MoreThanOneMainKinematicFound",
                    controllerVerification.Controller.DisplayName);
            }

            // The message key differs depending on whether reordering the kinematics could resolve
            // the position problem.
            if (controllerVerification.HasKrcKinematicsOnInvalidPosition())
            {
                if (controllerVerification.IsReorderInvalidKrcKinematicsPossible())
                {
                    throw ExceptionHelper.GetMadaConfigException("Kinematics from the 7th position are not supported by the KRC interpolator.", "MultiKrcMachinesMessage");
                }
                throw ExceptionHelper.GetMadaConfigException("More than six KRC controlled external machines per device controller are not valid.", "MultiMachinesMessage");
            }

            // Same rule as for kinematics, applied to individual axes.
            if (controllerVerification.HasKrcNodeOnInvalidPosition())
            {
                if (controllerVerification.IsReorderInvalidKrcNodesPossible())
                {
                    throw ExceptionHelper.GetMadaConfigException("Axes from the 7th position are not supported by the KRC interpolator.", "MultiKrcNodesMessage");
                }
                throw ExceptionHelper.GetMadaConfigException("More than six KRC controlled external axes per device controller are not valid.", "MultiNodesMessage");
            }

            if (controllerVerification.HasMachinesWithDifferentSupplyVoltage())
            {
                throw ExceptionHelper.GetMadaConfigException(
                    string.Format("The controller {0} has machines with different supply voltages", 
                    controllerVerification.Controller.DisplayName), "MixedSupplyVoltages", controllerVerification.Controller.DisplayName);
            }

            IList<IDrive> drivesWithInvalidCircuitVoltage;
            // The out list holds the drives that failed; the names, voltages and resource key for
            // the message are derived from that list.
            if (controllerVerification.HasDrivesWithUnsupportedIntermediateCircuitVoltage(out drivesWithInvalidCircuitVoltage))
            {
                string messageResource, driveNames, forbiddenVoltages;
                controllerVerification.GetNamesOfTheMismatchingDrives(drivesWithInvalidCircuitVoltage, out messageResource, out driveNames, out forbiddenVoltages);
                throw ExceptionHelper.GetMadaConfigException(
                     string.Format("Following drives: '{0}' do not support intermediate circuit voltage of {1}.",
                     driveNames, forbiddenVoltages), messageResource, driveNames, forbiddenVoltages);
            }

            // Version comparison goes component by component. For example, firmware 8.3.19 is
            // below 8.3.20 and throws, while 8.3.20 and 8.4.0 pass.
            if (controllerVerification.Controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.KRC4_SMALLSIZE2))
            {
                var minKsmVersion = new Version(8, 3, 20);
                if (controllerVerification.Controller.GetFirmwareVersion() < minKsmVersion)
                {
                    throw ExceptionHelper.GetMadaConfigException("Small Size 2 controllers require at least KSS 8.3.20",
                        "SmallSize2ControllerVersionIncompatible", minKsmVersion.ToString());
                }
            }

            // Same firmware floor check for the other Small Size 2 type, with its own minimum of
            // 8.3.12.
            if (controllerVerification.Controller.ControllerType == DeviceControllerTypeValue.GetValue(DeviceControllerType.VKRC4_SMALLSIZE2))
            {
                var minVsSVersion = new Version(8, 3, 12);
                if (controllerVerification.Controller.GetFirmwareVersion() < minVsSVersion)
                {
                    throw ExceptionHelper.GetMadaConfigException("Small Size 2 controllers require at least VSS 8.3.12",
                        "SmallSize2ControllerVersionIncompatible", minVsSVersion.ToString());
                }
            }

            IList<IKinematicMachine> machinesWithInvalidSupplyVoltage;
            if (controllerVerification.HasMachinesWithSupplyVoltageNotMatchingTheControllerSupplyVoltage(out machinesWithInvalidSupplyVoltage))
            {
                string invalidMachinesName;
                // More than one machine selects the plural message key; exactly one falls through
                // to the singular key below. Both paths build the name string the same way.
                if(machinesWithInvalidSupplyVoltage.Count > 1)
                {
                     invalidMachinesName = controllerVerification.BuildNameString(machinesWithInvalidSupplyVoltage);
                     throw ExceptionHelper.GetMadaConfigException(
                        string.Format("The machine(s) {0} do not have the supply voltage of the controller {1}",
                        invalidMachinesName, controllerVerification.Controller.DisplayName), "MachinesWithWrongSupplyVoltage", invalidMachinesName, controllerVerification.Controller.DisplayName);
                }

                invalidMachinesName = controllerVerification.BuildNameString(machinesWithInvalidSupplyVoltage);
                throw ExceptionHelper.GetMadaConfigException(
                        string.Format("The machine(s) {0} do(es) not have the supply voltage of the controller {1}",
                        invalidMachinesName, controllerVerification.Controller.DisplayName), "MachineWithWrongSupplyVoltage", invalidMachinesName, controllerVerification.Controller.DisplayName);
            }

            if(controllerVerification.HasCouplingGroupsWithMoreThanSixteenNodes())
            {
                throw ExceptionHelper.GetMadaConfigException(
                    string.Format("A coupling group with more than 16 axis was detected in {0}", 
                    controllerVerification.Controller.DisplayName), "CouplingGroupWithTooMuchNodesInController", controllerVerification.Controller.DisplayName);
            }
            IInterfaceConnection invalidInterfaceConnection;
            IList<IInterfaceConnection> interfaceConnections;
            // Only the boolean result is used here; the two out values do not appear in the
            // message.
            if(controllerVerification.HasCouplingGroupOnSharedReferenceSinusGroup(out invalidInterfaceConnection, out interfaceConnections))
            {
                throw ExceptionHelper.GetMadaConfigException(string.Format("A coupling group with an invalid resolver connection was detected in {0}.",
                        controllerVerification.Controller.DisplayName), "CouplingGroupWithInvalidResolverChannel", controllerVerification.Controller.DisplayName);
            }

            if(controllerVerification.HasCouplingGroupsWithMixedInterpolatorNodes())
            {
                throw ExceptionHelper.GetMadaConfigException(
                    string.Format("A coupling group with axis of different interpoltors was detected in {0}",
                    controllerVerification.Controller.DisplayName), "CouplingGroupWithMixedNodesInController", controllerVerification.Controller.DisplayName);
            }

            if (controllerVerification.HasNoRobotButAnExternalKinematic())
            {
                string message = string.Format(
                    "For Controller '{0}' no main kinematic (robot or KMC machine) was found. This is not allowed.",
                    controllerVerification.Controller.DisplayName);
                throw ExceptionHelper.GetMadaConfigException(message, "NoMainKinematicFound", controllerVerification.Controller.DisplayName);
            }

            if (controllerVerification.HasRobotWithNoDrives())
            {
                string kmcsWithNoDrivesStringResult = controllerVerification.GetKmcsWithNoDrives();
                throw ExceptionHelper.GetMadaConfigException(string.Format("The following KMCs contain no drives, this is not allowed: {0}",
                    kmcsWithNoDrivesStringResult), "KmcsWithNoDrives", kmcsWithNoDrivesStringResult);
            }

            IControllerComponent supply;
            IList<IKinematicMachine> machinesWithDifferentCircuitVoltages;
            if (controllerVerification.HasMachinesWithDifferentCircuitVoltagesOnSameSupply(out supply, out machinesWithDifferentCircuitVoltages))
            {
                string machinesWithCircuitVoltages = controllerVerification.BuildNameStringWithCircuitVoltage(machinesWithDifferentCircuitVoltages);
                
                throw ExceptionHelper.GetMadaConfigException(
                    string.Format("The supply {0} is used by the machines {1} which have different intermediate circuit voltages.",
                    supply.DisplayName, machinesWithCircuitVoltages), "MachinesWithDifferentCircuitVoltagesOnSameSupply", supply.DisplayName, machinesWithCircuitVoltages);
            }

            // Materialized once so that Any, Count and the name join all see the same list. A
            // single machine uses the singular key, and the controller name is passed before the
            // machine name.
            var incompatibleMachines = controllerVerification.GetIncompatibleMachines().ToList();
            if (incompatibleMachines.Any())
            {
                string invalidMachinesName;
                if (incompatibleMachines.Count == 1)
                {
                    string name = incompatibleMachines.First().DisplayName;
                    throw ExceptionHelper.GetMadaConfigException("The machines " + name + " are not compatible to the current controller", "MachineNotCompatibleToController", controllerVerification.Controller.DisplayName, name);
                }

                // Several machines are joined with ", " into one argument for the plural message
                // key.
                invalidMachinesName = String.Join(", ", incompatibleMachines.Select(m => m.DisplayName));
                throw ExceptionHelper.GetMadaConfigException("The machines " + invalidMachinesName + " are not compatible to the current controller", "MachinesNotCompatibleToController", controllerVerification.Controller.DisplayName, invalidMachinesName);
            }

            IList<IKinematicMachine> incompatibleMultiTransformationKinematics;
            Version minMultiTrafoKinematicVersion;
            // Reports the kinematics whose multi transformation is unsupported by the controller's
            // firmware, along with the next firmware version that supports them. One kinematic
            // uses the singular key, and several are joined with ", " under the plural key.
            if (controllerVerification.HasMachinesWithNotSupportedMultiTransformationKinematics(
                out incompatibleMultiTransformationKinematics, out minMultiTrafoKinematicVersion))
            {
                if (incompatibleMultiTransformationKinematics.Count == 1)
                {
                    throw ExceptionHelper.GetMadaConfigException("The multi transformation kinematic "
                         + incompatibleMultiTransformationKinematics[0].DisplayName
                         + " is not supported for controller "
                         + controllerVerification.Controller.DisplayName
                         + " with "
                         + string.Format("version {0}. Next supported version is {1}.", controllerVerification.Controller.FirmwareVersion,
                         minMultiTrafoKinematicVersion),
                         "MultiTrafoNotKinematicNotSupportedForControllerVersion",
                         controllerVerification.Controller.DisplayName,
                         incompatibleMultiTransformationKinematics[0].DisplayName,
                         minMultiTrafoKinematicVersion);
                }
                
                string message = String.Join(", ", incompatibleMultiTransformationKinematics.Select(m => m.DisplayName));
                throw ExceptionHelper.GetMadaConfigException("The multi transformation kinematics "
                    + message
                    + " are not supported for controller "
                    + controllerVerification.Controller.DisplayName
                    + " with "
                    + string.Format("version {0}. Next supported version is {1}.", 
                    controllerVerification.Controller.FirmwareVersion,
                    minMultiTrafoKinematicVersion),
                    "MultiTrafoNotKinematicsNotSupportedForControllerVersion",
                    controllerVerification.Controller.DisplayName,
                    message,
                    minMultiTrafoKinematicVersion);
            }
        }

        /// <summary>
        /// Saves a generated file to a fresh temp path and wraps the path and the file's manifest
        /// into a successful build result. A missing manifest is treated as a configuration error.
        /// MadaConfigException passes through untouched, and any other failure is wrapped in one
        /// that names the file's runtime type.
        /// </summary>
        private static IBuildResult GetBuildResult(MadaFile file)
        {
            try
            {
                if (file.Manifest == null)
                {
                    throw ExceptionHelper.GetMadaConfigException(
                        string.Format("No external file manifest defined for file of type '{0}'", file.GetType().FullName),
                        (Exception)null);
                }

                // GetTempFileName creates an empty file with a unique name; that file's path is
                // handed to file.Save as the output location.
                string path = Path.GetTempFileName();
                file.Save(path);
                return new BuildResult(true, path, file.Manifest);
            }
            catch (MadaConfigException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.GetMadaConfigException(
                    string.Format("Error on adding build result for file of type '{0}'", file.GetType().FullName), ex);
            }
        }

        /// <summary>
        /// Only ever sets the flag to true; it never resets it when vector move is no longer
        /// required.
        /// </summary>
        private static void SetVectorMoveFlag(IMadaServices madaServices,IDeviceController deviceController)
        {
            if (madaServices.IsVectorMoveRequired(deviceController))
            {
                madaServices.SetVectorMoveUsed(deviceController,true);
            }
        }
        /// <summary>
        /// When either robots or ServiceProvider is null, only a single warning is logged and no
        /// robot is checked. Robots without a rob root kinematic are skipped, and an implausible
        /// pair produces a warning rather than an error.
        /// </summary>
        private void VerifyRootPoints(IEnumerable<IKinematicMachine> robots)
        {
            if (robots != null && ServiceProvider!=null)
            {
                var objectStore = ServiceProvider.GetServiceSafe<Syritia.ObjectStore.IObjectStore>();
                foreach (var robot in robots)
                {
                    var robKin = RootPointRobRootValidator.GetRobRootKinematic(robot);
                    if (robKin != null)
                    {
                        var verifier = new RootPointRobRootValidator(robot, objectStore);
                        if (!verifier.IsPlausible(robKin))
                        {
                            MessageLogger.WriteWarning("General", "RootPointsOfRobotAndRobRootAreNotPlausible", robot.DisplayName);
                        }
                    }
                }
            }
            else
            {
                Logger.Warning("Failed to check root points for plausibility.");
            }
        }

        /// <summary>
        /// The check runs only when bus synchronization is available and the transformation
        /// parameter is absent or false, because the parameter defaults to false. A component
        /// matches when its non-empty ComponentType starts with one of the listed prefixes; for
        /// example, a type beginning with "RDC" matches. The first matching component that still
        /// has descriptions to add throws, and the remaining components are not examined.
        /// </summary>
        private void CheckForDeviceDescriptions(IDeviceController controller, IPlatformModel platformModel)
        {
            if (busSynchronization != null)
            {
                var missingDescriptionCheckin = !platformModel.TransformationParameters.Get(
                                                    "SuppressBusSynchronizationCheck", false);
                if (missingDescriptionCheckin)
                {
                    controller.ControllerComponents.ToList().ForEach(
                        delegate(IControllerComponent component)
                        {                            
                            if (!String.IsNullOrEmpty(component.ComponentType)
                                &&
                                ComponentsWhichRequiresABusAssignment.Any(
                                    c => component.ComponentType.StartsWith(c))
                                  && busSynchronization.HasComponentBusDescriptionsToAdd(component))
                            {
                                throw ExceptionHelper.GetMadaConfigException(
                                        "Missing device description for '" + component.DisplayName + "'."
                                        , "MissingDeviceDescriptions", component.DisplayName);
                            }
                        });
                }
            }
        }

        /// <summary>
        /// Updates the old project's waggon driver configuration files so that their variable names
        /// match the built ENI document. Only external files whose DisplayName exactly matches one
        /// of the two known names are processed. A file gets a build result and an info message
        /// only if at least one name in it actually changed. AddBuildResults is called even when
        /// the list is empty.
        /// </summary>
        private void UpdateWaggonDriverFiles(IDeviceController deviceController, IPlatformModel platformModel)
        {
            if (deviceController == null || deviceController.ExternalFiles == null || ServiceProvider == null)
            {
                Logger.Warning("Failed to update waggon files in old project(version < 8.3).");
                return;
            }

            // The ENI document must already have been built by the platform model; without it, the
            // update has nothing to compare against.
            XDocument eniFileXDoc = WaggonDriverFileGeneratorHelper.GetEniFile(platformModel);
            if (eniFileXDoc == null)
            {
                Logger.Warning("Failed to update waggon drivers in KRC V 8.2. Eni file hasn't been built!");
                return;
            }

            var waggonDriverFileNames = new List<string>
            {
                "CFCoreWaggonDriverConfig.xml",
                "EAWaggonDriverConfig.xml"
            };

            var extWaggonDriverFiles =
                deviceController.ExternalFiles.Where(exFile => waggonDriverFileNames.Contains(exFile.DisplayName));
            var buildResults = new List<IBuildResult>();
            foreach (IExternalFile extWaggonFile in extWaggonDriverFiles)
            {
                var buildRes = UpdateWaggonDriverFile(extWaggonFile, eniFileXDoc);

                if (buildRes != null)
                {
                    MessageLogger.WriteInfo("General","WaggonDriverVariablesNameUpdated", extWaggonFile.DisplayName);
                    buildResults.Add(buildRes);
                }
            }

            platformModel.AddBuildResults(buildResults);
        }

        /// <summary>
        /// Returns null when the file is null, when no object store service is registered, or when
        /// the archive has no file for this entry. Otherwise it returns an open read stream.
        /// </summary>
        private Stream OpenExternalFile(IExternalFile externalFile)
        {
            if (externalFile == null)
            {
                return null;
            }
            
            var objectStore = (Syritia.ObjectStore.IObjectStore)ServiceProvider.GetService(typeof(Syritia.ObjectStore.IObjectStore));
            if (objectStore == null)
            {
                return null;
            }

            var eniFile = externalFile.GetArchiveFile(objectStore);
            return eniFile == null ? null : eniFile.OpenRead();
        }

        /// <summary>
        /// Loads the waggon driver XML and tries to rename the variable of every Offset element
        /// against the ENI document. Returns null when the file cannot be opened or when no name
        /// changed. Otherwise it writes the patched document to a temp file, and the manifest
        /// reuses the original file's action with an overwrite-or-copy-if-missing addition type.
        /// </summary>
        private BuildResult UpdateWaggonDriverFile(IExternalFile extWaggonFile, XDocument eniFileXDoc)
        {
            Stream waggonDriverFile = OpenExternalFile(extWaggonFile);            
            if (waggonDriverFile == null)
            {
                Logger.Warning("Failed to update waggon files in old project(version < 8.3).");
                return null;
            }

            XDocument waggonDriverXDoc;
            using (var xmlTextReader = new XmlTextReader(waggonDriverFile))
            {
                // With no resolver, the reader does not fetch external resources referenced by the
                // document.
                xmlTextReader.XmlResolver = null;
                waggonDriverXDoc = XDocument.Load(xmlTextReader);
            }

            bool updated = false;
            foreach (XElement offsetXElement in waggonDriverXDoc.Descendants(XName.Get("Offset")))
            {
                XElement ioElement = offsetXElement.Parent;
                XAttribute vendorIdAttr = offsetXElement.Attribute(XName.Get("VendorID"));
                XAttribute productCode = offsetXElement.Attribute(XName.Get("ProductCode"));
                XAttribute varNameAttr = offsetXElement.Attribute(XName.Get("VarName"));

                if (ioElement != null && vendorIdAttr != null && productCode != null && varNameAttr != null)
                {
                    // Any parent other than Input, for example Output, is mapped to RxPdo.
                    var ioType = ioElement.Name == XName.Get("Input") ? "TxPdo" : "RxPdo";
                    // The non-short-circuit |= still calls UpdateOffsetName for every Offset after
                    // the first change; the flag becomes true if any call changed a name.
                    updated |= UpdateOffsetName(eniFileXDoc, varNameAttr, vendorIdAttr.Value, productCode.Value ,ioType);
                }
            }            

            if(!updated)
            {
                // The Logger's Warning is given the file name as a format argument for the {0}
                // placeholder.
                Logger.Warning("VarnNames in {0} were not updated. They are the same with those in eni file!", extWaggonFile.Name);
                return null;
            }
            
            // The patched document goes to a new temp file; the archived original is not modified.
            string tempFilePath = Path.GetTempFileName();
            waggonDriverXDoc.Save(tempFilePath);


            ExternalFileManifest manifest = new ExternalFileManifest
            {
                Action = extWaggonFile.Manifest.Action,
                ActionParameter = extWaggonFile.Manifest.ActionParameter,
                AdditionType = ExternalFileAdditionType.OVERWRITE_OR_COPY_IF_MISSING
            };

            return new BuildResult(true, tempFilePath, manifest);
        }

        /// <summary>
        /// Matches names that start with a module prefix such as "Module 3 (Inputs).", meaning
        /// digits and a non-empty parenthesized text followed by a dot.
        /// </summary>
        private static readonly Regex OffsetNameModulePrefix = new Regex(@"^(Module \d+ \(.+\)\.)");
        /// <summary>
        /// Replaces the VarName value with the matching "PdoName.EntryName" taken from the ENI
        /// slave that has the same vendor ID and product code. Returns true only when the value
        /// actually changed.
        /// </summary>
        private bool UpdateOffsetName(XDocument eniFileXDoc, XAttribute offsetVarNameAttr, string vendorId, string productCode, string ioType)
        {
            if(eniFileXDoc == null || offsetVarNameAttr == null || String.IsNullOrEmpty(vendorId) || String.IsNullOrEmpty(productCode))
            {
                return false;
            }

            var varNameParts = offsetVarNameAttr.Value.Split(new char [] { '.' });
            // A name without a dot has no entry part to match, so it is left unchanged.
            if(varNameParts.Length == 1)
            {
                return false;
            }

             // Vendor ID and product code are compared as exact ordinal strings, so the same
             // number written differently in the two files does not match.
             XElement slaveXElement = eniFileXDoc.Descendants(XName.Get("Slave"))
                                    .FirstOrDefault(slave =>
                                    {
                                                XElement vendorIdEl = slave.XPathSelectElement("./Info/VendorId");
                                                XElement productCodeEl = slave.XPathSelectElement("./Info/ProductCode");
                                                                return vendorIdEl != null && String.Equals(vendorIdEl.Value, vendorId)
                                                            && productCodeEl != null && String.Equals(productCodeEl.Value, productCode);
                                                                });
            if(slaveXElement == null)
            {
                return false;
            }
                        
            // The first pass looks for a PDO whose name contains the trimmed first part and an
            // entry whose name contains the trimmed second part; parts after the second are
            // ignored. For example, VarName "Inputs.Status" with PDO "Inputs 1" and entry "Status
            // word" yields "Inputs 1.Status word".
            var conbinedOffsetName = slaveXElement.Descendants(XName.Get(ioType))
                                                .Select(pdo => new {pdo, pdoNameElement = pdo.Element(XName.Get("Name"))})
                                                .Where(a => a.pdoNameElement != null && a.pdoNameElement.Value.Contains(varNameParts[0].Trim()))
                                                .SelectMany(a => a.pdo.Descendants(XName.Get("Entry")), (a, entry) => new { a, entry })
                                                .Select(a => new {a, entryNameElement = a.entry.Element(XName.Get("Name")) })
                                                .Where(a => a.entryNameElement != null && a.entryNameElement.Value.Contains(varNameParts[1].Trim()))
                                                .Select(a => a.a.a.pdoNameElement.Value + "." + a.entryNameElement.Value)
                                                .FirstOrDefault();
            
            // A fallback for module-prefixed names: it looks for any PDO and entry whose joined
            // "pdo.entry" text appears inside the current value. For example, "Module 2
            // (X).Inputs.Status" with PDO "Inputs" and entry "Status" becomes "Inputs.Status",
            // dropping the module prefix.
            if(String.IsNullOrEmpty(conbinedOffsetName) && OffsetNameModulePrefix.IsMatch(offsetVarNameAttr.Value))
            {
                conbinedOffsetName = slaveXElement.Descendants(XName.Get(ioType))
                                   .Select(pdo => new { pdo, pdoNameElement = pdo.Element(XName.Get("Name")) })
                                   .SelectMany(a => a.pdo.Descendants(XName.Get("Entry")), (a, entry) => new { a, entry })
                                   .Select(a => new { a, entryNameElement = a.entry.Element(XName.Get("Name")) })
                                   .Where(a => a.a.a.pdoNameElement != null && a.entryNameElement != null)
                                   .Select(a => new { a, pdoEntryName = string.Format("{0}.{1}", a.a.a.pdoNameElement.Value, a.entryNameElement.Value) })
                                   .Where(a => offsetVarNameAttr.Value.Contains(a.pdoEntryName))
                                   .Select(a=>a.pdoEntryName)
                                   .FirstOrDefault();
            }

            // When no candidate is found or the name is already correct, the method returns false,
            // so the caller does not rewrite the file because of this entry.
            if(String.IsNullOrEmpty(conbinedOffsetName) || offsetVarNameAttr.Value == conbinedOffsetName)
            {
                return false;
            }

            offsetVarNameAttr.Value = conbinedOffsetName;
            return true;
        }

        /// <summary>
        /// Component type prefixes matched with StartsWith in CheckForDeviceDescriptions; a
        /// component whose type begins with any of them must have its bus device descriptions
        /// present.
        /// </summary>
        private static readonly List<string> ComponentsWhichRequiresABusAssignment = new List<string>
                    {
                        "CIB",
                        "RDC",
                        "KSP",
                        "KPP"
                    };
        #endregion
    }
}

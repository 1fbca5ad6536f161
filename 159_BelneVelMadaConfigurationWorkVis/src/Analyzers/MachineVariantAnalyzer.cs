/*
 * Checks a controller and its kinematic machines for supply-voltage, machine-data and firmware
 * conflicts, and yields analyzer results that each carry fix-up solutions. Analyze builds one
 * MadaControllerVerification and runs the checks in a fixed order. A mix of differing machine
 * voltages ends the run with a single error. Otherwise errors for invalid machine data,
 * per-machine voltage mismatches, drive voltage and multi-transformation kinematics follow, with
 * an info result for better catalog variants placed between them. Solution delegates receive a
 * parameter list packed as controller first, payload second, unpack it with Get<T>, and make their
 * changes inside an OsTrans transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.UIFramework;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.MadaConfiguration.FileGenerators;
using BelneVel.MadaConfiguration.ViewModel;
using BelneVel.MadaConfiguration.Interfaces;
using BelneVel.MadaConfiguration.KrcTypes;
using BelneVel.MadaConfiguration.WorkVisual.Properties;
using BelneVel.ProjectAnalysis.Contracts;
using BelneVel.ProjectAnalysis.Ioc;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices;

namespace BelneVel.MadaConfiguration.WorkVisual.Analyzers
{
    /// <summary>
    /// Analyzer that builds on the supply-voltage analyzer and offers remove, replace,
    /// voltage-change and firmware-change solutions for conflicting machines.
    /// </summary>
    public class MachineVariantAnalyzer : SupplyVoltageAnalyzer
    {
        /// <summary>
        /// Property path written by ChangeControllerVoltage on the controller's PropertiesRoot.
        /// </summary>
        private const string SupplyVoltagePath = "SupplyVoltage";

        /// <summary>
        /// The transaction, catalog and machine services go to the base class. The command manager,
        /// factory and object store are kept here for building and replacing machines.
        /// </summary>
        [InjectionConstructor]
        public MachineVariantAnalyzer(ICatalogService catalogService,
                                      ISyritiaCommandManager commandManager,
                                      IMadaServicesFactory servicesFactory,
                                      ITransactionService transactionService,
                                      IMachineCatalogService machineService,
                                      IObjectStore objectStore)
            : base(transactionService, catalogService, machineService)
        {
            CommandManager = commandManager;
            ServicesFactory = servicesFactory;
            ObjectStore = objectStore;
        }

        /// <summary>
        /// May be null; CreateReplaceRobot then creates the new machine but skips the data-update
        /// command.
        /// </summary>
        public ISyritiaCommandManager CommandManager { get; private set; }

        public IObjectStore ObjectStore { get; }

        public IMadaServicesFactory ServicesFactory { get; private set; }

        /// <summary>
        /// Iterator method, so no check runs until the caller enumerates the results; results come
        /// out in the order the checks appear below.
        /// </summary>
        public override IEnumerable<AnalyzerResult> Analyze(IDeviceController deviceController)
        {
            // A missing controller voltage becomes -1, so a plain int is always passed on and
            // compared later in ComputeRemoveSolutions.
            var supplyVoltage = deviceController.GetSupplyVoltage() ?? -1;
            if (!IsCompatibleVoltage(deviceController, supplyVoltage))
            {
                // An incompatible controller voltage ends enumeration with no results at all.
                yield break;
            }

            // Materialized once so the remove solution gets a fixed list of the active machines at
            // analysis time.
            var machines = deviceController.ActiveDevices.OfType<IKinematicMachine>().ToList();
            var context = new WorkVisualEnvironmentContext(deviceController);

            // One verification instance serves every check and is also captured by replace
            // solutions, which query it again after they run.
            var verification = new MadaControllerVerification(ServicesFactory.GetMadaServices(deviceController), deviceController);
            if (verification.HasMachinesWithDifferentSupplyVoltage())
            {
                // The key has the form "controllerName#DifferentSupplyVoltagesAreNotSupported".
                // Its only solution removes the machines whose voltage differs from the
                // controller's.
                yield return AnalyzerResult.Error(this, string.Format("{0}#DifferentSupplyVoltagesAreNotSupported", deviceController.DefaultName()),
                                                        string.Format(Resources.DifferentSupplyVoltagesAreNotSupported, deviceController.DefaultName()),
                                                        ComputeRemoveSolutions(deviceController, machines, supplyVoltage, context));
                // Stops after this error, so none of the later checks report while voltages are
                // mixed.
                yield break;
            }

            foreach (var item in CreateInvalidMachineAnalyzerResults(deviceController, verification))
            {
                yield return item;
            }

            IList<IKinematicMachine> machinesWithMismatchingSupplyVoltage;
            // The mismatch list is only filled, and only read, when the controller passes the
            // IsKrc83OrHigher check.
            if (verification.IsKrc83OrHigher && verification.HasMachinesWithSupplyVoltageNotMatchingTheControllerSupplyVoltage(out machinesWithMismatchingSupplyVoltage))
            {
                foreach (var machine in machinesWithMismatchingSupplyVoltage)
                {
                    var parameter = ServicesFactory.GetParameters<IKinematicMachineParametersKrc>(machine, context);
                    // A machine without a voltage parameter is treated as 400; otherwise the enum
                    // is converted by GetIntegerValue.
                    var machineVoltage = parameter.SupplyVoltage.Exists ? GetIntegerValue(parameter.SupplyVoltage.Value) : 400;

                    var solutions = ComputeSolutions(deviceController, machine, machineVoltage, verification);
                    // A machine for which neither a voltage change nor a replacement exists
                    // produces no result.
                    if (solutions.Any())
                    {
                        yield return AnalyzerResult.Error(this, string.Format("{0}#{1}#SupplyVoltageMismatch", deviceController.DefaultName(), machine.DefaultName()),
                                                          string.Format(Resources.SupplyVoltageMissmatch, machine.DefaultName(), deviceController.DefaultName()),
                                                          solutions);
                    }
                }
            }

            foreach (var item in CreateBetterMachineAnalyzerResults(deviceController, verification))
            {
                yield return item;
            }

            IList<IDrive> drivesWithIntermediateCircuitVoltageMissmatch;
            string resultMessage;
            if (verification.HasDrivesWithUnsupportedIntermediateCircuitVoltage(out drivesWithIntermediateCircuitVoltageMissmatch, out resultMessage))
            {
                // Maps each offending drive to its machine, and Distinct lists a machine with
                // several such drives only once in the remove solution.
                var kinematicsWithIntermediateCircuitVoltageMissmatch = drivesWithIntermediateCircuitVoltageMissmatch.Select(d => d.KinematicNode.KinematicMachine).Distinct().ToList();
                // The machine part of the key is left empty, giving
                // "controllerName##SupplyVoltageMismatch", and the verification's own message is
                // used as text.
                yield return AnalyzerResult.Error(this, string.Format("{0}##SupplyVoltageMismatch", deviceController.DefaultName()), resultMessage,
                                                  CreateSolutionToRemoveMachines(deviceController, kinematicsWithIntermediateCircuitVoltageMissmatch));
            }

            IList<IKinematicMachine> nodesWithNotSupportedMultiTransformTrafo;
            Version nearestSupportedVersion;
            // The nearest supported version returned here becomes the target of the
            // firmware-change solution.
            if (verification.HasMachinesWithNotSupportedMultiTransformationKinematics(out nodesWithNotSupportedMultiTransformTrafo, out nearestSupportedVersion))
            {
                yield return CreateUnsupportedMultiTransformationKinematicsResult(deviceController, nodesWithNotSupportedMultiTransformTrafo, nearestSupportedVersion);
            }
        }

        /// <summary>
        /// Splits machines with an incompatible data identifier by whether the catalog offers a
        /// variant for this controller. At most two errors result: one for machines that can only
        /// be removed, and one for those that can also be replaced.
        /// </summary>
        private IEnumerable<AnalyzerResult> CreateInvalidMachineAnalyzerResults(IDeviceController deviceController, MadaControllerVerification verification)
        {
            IList<IKinematicMachine> machinesWithInvalidDataIdentifier;
            if (verification.IsKrc83OrHigher && verification.HasIncompatibleMachines(out machinesWithInvalidDataIdentifier))
            {
                Dictionary<IKinematicMachine, IKinematicMachineVariantReference> exchangeCandidates;
                List<IKinematicMachine> removeCandidates;

                // Each incompatible machine ends up in exactly one of the two outputs.
                SplitIntoSolutionCandidates(deviceController, machinesWithInvalidDataIdentifier, out exchangeCandidates, out removeCandidates);
                if (removeCandidates.Any())
                {
                    yield return AnalyzerResult.Error(this, string.Format("{0}#{1}#MachineDataNotAvailable", deviceController.DefaultName(), BuildNameString(removeCandidates)),
                         string.Format(Resources.MachineDataNotAvailable, BuildNameString(removeCandidates), deviceController.ControllerType + "/" + deviceController.FirmwareType),
                         CreateSolutionToRemoveMachines(deviceController, removeCandidates));
                }

                if (exchangeCandidates.Any())
                {
                    // The first solution removes all exchangeable machines at once; one replace
                    // solution per machine follows.
                    List<Solution> solutions = new List<Solution>
                                               {
                                                   CreateSolutionToRemoveMachines(deviceController, exchangeCandidates.Keys)
                                               };

                    foreach (var keyValuePair in exchangeCandidates)
                    {
                        solutions.Add(CreateReplaceRobot(keyValuePair.Key, keyValuePair.Value, verification, string.Format(Resources.UpdateKinematicMachineData, keyValuePair.Key.DisplayName)));
                    }

                    yield return AnalyzerResult.Error(this, string.Format("{0}#{1}#MachineDataIdentifierMismatch", deviceController.DefaultName(), BuildNameString(exchangeCandidates.Keys)),
                          string.Format(Resources.MachineDataIdentifierMismatch, BuildNameString(exchangeCandidates.Keys), deviceController.ControllerType + "/" + deviceController.FirmwareType),
                          solutions);
                }
            }
        }

        /// <summary>
        /// Yields one info result listing every non-conveyor machine for which the catalog selects
        /// a different variant than the one the machine currently uses. Nothing is yielded below
        /// the IsKrc83OrHigher check.
        /// </summary>
        private IEnumerable<AnalyzerResult> CreateBetterMachineAnalyzerResults(IDeviceController deviceController, MadaControllerVerification verification)
        {
            var madaServices = ServicesFactory.GetMadaServices(deviceController);

            if (verification.IsKrc83OrHigher)
            {
                List<Solution> solutions = new List<Solution>();
                List<IKinematicMachine> kinematics = new List<IKinematicMachine>();

                // Conveyors are excluded, and ToList fixes the set before any catalog lookups run.
                foreach (var kinematic in deviceController.ActiveDevices.OfType<IKinematicMachine>().Where(m => !madaServices.IsConveyor(m)).ToList())
                {
                    IKinematicMachineVariantReference exchangeCandidate;
                    if (TryGetBetterMachine(kinematic, deviceController, out exchangeCandidate))
                    {
                        solutions.Add(CreateReplaceRobot(kinematic, exchangeCandidate, verification, string.Format(Resources.UpdateKinematicMachineData, kinematic.DisplayName)));
                        kinematics.Add(kinematic);
                    }
                }

                if (solutions.Any())
                {
                    // The key and message name all affected machines together, and the solutions
                    // hold one replace entry per machine.
                    yield return AnalyzerResult.Info(this, string.Format("{0}#{1}#MoreCompatibleMachineDataIdentifierMismatch", deviceController.DefaultName(), BuildNameString(kinematics)),
                                                           string.Format(Resources.MoreCompatibleMachineDataIdentifier, BuildNameString(kinematics), deviceController.DefaultName()),
                                                           solutions
                        );
                }
            }
        }

        /// <summary>
        /// Offers two alternatives: remove the unsupported machines, or move the controller
        /// firmware to the nearest supported version.
        /// </summary>
        private AnalyzerResult CreateUnsupportedMultiTransformationKinematicsResult(IDeviceController controller, IList<IKinematicMachine> unsupportedMachines, Version nearestSupportedVersion)
        {
            var solutions = new List<Solution>();
            solutions.Add(CreateSolutionToRemoveMachines(controller, unsupportedMachines));
            solutions.Add(CreateSetFirmwareVersionSolution(controller, nearestSupportedVersion));

            // The key is built from the analyzer's Name plus "#UnsupportedMultiTrafo" rather than
            // from the controller name.
            return AnalyzerResult.Error(this, Name + "#UnsupportedMultiTrafo", Resources.MultiTrafoNotSupported, solutions.ToArray());
        }

        /// <summary>
        /// Builds a solution whose delegate ignores its argument and writes the version to the
        /// controller inside a transaction.
        /// </summary>
        private Solution CreateSetFirmwareVersionSolution(IDeviceController controller, Version version)
        {
            var message = string.Format(Resources.SetNewFirmwareVersion, version);
            Func<bool> solve = () =>
                               {
                                   using (var trans = new OsTrans(controller))
                                   {
                                       controller.FirmwareVersion = version.ToString(3);
                                       trans.EndUpdate();
                                   }

                                   return true;
                               };

            // The solution is created with a null parameter because the delegate closes over
            // controller and version instead.
            return new Solution(message, o => solve(), null);
        }

        /// <summary>
        /// Joins machine default names with ", " and then cuts the trailing separator, so machines
        /// R1 and R2 give "R1, R2". The StringBuilder is formatted as text by string.Format.
        /// </summary>
        private StringBuilder BuildNameString(IEnumerable<IKinematicMachine> kinematicMachines)
        {
            var machineNames = kinematicMachines.Select(m => m.DefaultName());

            StringBuilder sb = new StringBuilder();
            foreach (var machineName in machineNames)
            {
                sb.Append(machineName);
                sb.Append(", ");
            }

            return sb.Remove(sb.Length - 2, 2);
        }

        /// <summary>
        /// Solution delegate whose parameter is the list [controller, voltage] built in
        /// ComputeSolutions. It returns false when the parameter is not a list or holds no
        /// controller, and true after the value has been written.
        /// </summary>
        private bool ChangeControllerVoltage(object parameters)
        {
            var list = parameters as IList<object>;
            if (list == null)
            {
                return false;
            }

            var controller = Get<IDeviceController>(list, 0);
            // The voltage is stored boxed in the list, so this unboxes it as int.
            var value = Get<int>(list, 1);

            if (controller == null)
            {
                return false;
            }

            // EndUpdate is called before the transaction is disposed so that the property change
            // is committed.
            using (var trans = new OsTrans(controller))
            {
                controller.PropertiesRoot.SetValue(SupplyVoltagePath, value);
                trans.EndUpdate();
            }

            return true;
        }

        /// <summary>
        /// Collects machines that have no voltage parameter, or whose converted voltage differs
        /// from the controller's, into one remove solution. It returns an empty array when every
        /// machine matches. For example, with a controller at 400, a machine whose enum converts to
        /// 400 is kept.
        /// </summary>
        private Solution[] ComputeRemoveSolutions(IDeviceController controller, IEnumerable<IKinematicMachine> machines, int controllerVoltage, IEnvironmentContext context)
        {
            List<Solution> solutions = new List<Solution>();
            List<IKinematicMachine> machinesToDelete = new List<IKinematicMachine>();

            foreach (var item in machines)
            {
                var parameter = ServicesFactory.GetParameters<IKinematicMachineParametersKrc>(item, context);
                if (!parameter.SupplyVoltage.Exists)
                {
                    machinesToDelete.Add(item);
                }
                else
                {
                    var voltage = GetIntegerValue(parameter.SupplyVoltage.Value);
                    if (voltage != controllerVoltage)
                    {
                        machinesToDelete.Add(item);
                    }
                }
            }

            if (machinesToDelete.Any())
            {
                var solution = CreateSolutionToRemoveMachines(controller, machinesToDelete);
                solutions.Add(solution);
            }

            return solutions.ToArray();
        }

        /// <summary>
        /// Returns up to two alternatives for one mismatching machine: set the controller to the
        /// machine's voltage if the controller lists it as compatible, or replace the machine with
        /// the catalog variant for this controller. An empty array makes Analyze skip the result.
        /// </summary>
        private Solution[] ComputeSolutions(IDeviceController controller, IKinematicMachine machine, int expectedMachineVoltage, MadaControllerVerification verification)
        {
            var solutions = new List<Solution>();

            if (controller.GetCompatibleSupplyVoltages().Contains(expectedMachineVoltage))
            {
                // The controller and the voltage are packed in that order because
                // ChangeControllerVoltage reads index 0 as the controller and index 1 as the
                // voltage.
                Solution changeControllerSettings = new Solution(string.Format(Resources.ChangeControllerSupplyVoltage, controller.DefaultName(), expectedMachineVoltage), ChangeControllerVoltage,
                                                                 new List<object> { controller, expectedMachineVoltage });

                solutions.Add(changeControllerSettings);
            }

            var exchangeCandidate = GetExchangeCandidate(machine, controller);
            if (exchangeCandidate != null)
            {
                var solution = CreateReplaceRobot(machine, exchangeCandidate, verification);
                solutions.Add(solution);
            }

            return solutions.ToArray();
        }

        /// <summary>
        /// Without an explicit message, the text depends on whether the machine is a robot. The
        /// delegate creates the new machine in the object store and runs the machine-data update
        /// command only when that command reports Enabled. It succeeds unless the old machine still
        /// appears among the voltage-mismatched machines. The solution is keyed "ExchangeRobot" and
        /// carries the verification as its parameter.
        /// </summary>
        private Solution CreateReplaceRobot(IKinematicMachine machineToRemove, IKinematicMachineVariantReference variantReference, MadaControllerVerification verification, string message = null)
        {
            return new Solution(message ?? (machineToRemove.IsRobot ? Resources.ExchangeRobot : Resources.ExchangeKinematic),
                                o =>
                                    {
                                        var newKinematicMachine = variantReference.CreateKinematicMachine(ObjectStore);
                                        if (CommandManager != null)
                                        {
                                            var commandInfo = CommandManager.GetCommandInfo("DiffComponent.MachineDataUpdate");
                                            if (commandInfo.Command.GetCommandState(null, newKinematicMachine, machineToRemove) == CommandStates.Enabled)
                                            {
                                                commandInfo.Command.Execute(null, machineToRemove, newKinematicMachine);
                                            }
                                        }

                                        IList<IKinematicMachine> machinesWithSupplyVoltageMissmatch;
                                        // Success means either no voltage mismatch remains or the
                                        // replaced machine is no longer among the mismatching
                                        // ones.
                                        return !verification.HasMachinesWithSupplyVoltageNotMatchingTheControllerSupplyVoltage(out machinesWithSupplyVoltageMissmatch) || !machinesWithSupplyVoltageMissmatch.Contains(machineToRemove);
                                    },
                                verification)
                       { Key = "ExchangeRobot" };
        }

        /// <summary>
        /// Packs the controller and a copy of the machine list for RemoveMachines. ToList makes a
        /// List, which is what lets Get cast index 1 to IList&lt;IKinematicMachine&gt; later.
        /// </summary>
        private Solution CreateSolutionToRemoveMachines(IDeviceController controller, IEnumerable<IKinematicMachine> machinesToRemove)
        {
            var nameString = BuildNameString(machinesToRemove);

            return new Solution(string.Format(Resources.RemoveTheMachines, nameString), RemoveMachines, new List<object> { controller, machinesToRemove.ToList() });
        }

        /// <summary>
        /// Unpacks one element of a solution parameter list. It returns default(T) when the
        /// parameter is not a list; otherwise it casts directly, so an element of the wrong type
        /// throws InvalidCastException.
        /// </summary>
        private T Get<T>(object parameter, int index)
        {
            var list = parameter as IList<object>;
            if (list == null)
            {
                return default(T);
            }

            return ((T)list[index]);
        }

        /// <summary>
        /// Finds the machine's original catalog and asks its handler for the variant that fits this
        /// controller's generation, firmware type, firmware version and voltage. It returns null
        /// when the catalog is not found or no variant fits.
        /// </summary>
        private IKinematicMachineVariantReference GetExchangeCandidate(IKinematicMachine kinematic, IDeviceController deviceController)
        {
            var kinematicMachineCatalog = CatalogService.GetCatalog(kinematic.GetOriginalCatalogName());
            if (kinematicMachineCatalog != null)
            {
                // Falls back to the product name when no trafo name is set, and strips leading '#'
                // characters, so "#ABC" is looked up as "ABC".
                var trafoName = kinematic.GetTrafoName(true);
                if (string.IsNullOrEmpty(trafoName))
                {
                    trafoName = kinematic.ProductName;
                }

                trafoName = trafoName.TrimStart('#');
                return MachineService.GetMachinesCatalogHandler(kinematicMachineCatalog).GetMachineVariant(trafoName, deviceController.GetControllerGenerationType(), deviceController.GetControllerFirmwareType(), deviceController.FirmwareVersion, deviceController.GetVoltage());
            }

            return null;
        }

        /// <summary>
        /// Converts the enum to volts by adding 400 to its underlying integer, so an underlying
        /// value of 0 gives 400.
        /// </summary>
        private int GetIntegerValue(SupplyVoltage supplyVoltage)
        {
            return (int)supplyVoltage + 400;
        }

        /// <summary>
        /// Removes every listed machine within one transaction and then commits it with EndUpdate.
        /// </summary>
        private bool RemoveMachines(object o)
        {
            var deviceController = Get<IDeviceController>(o, 0);
            var machines = Get<IList<IKinematicMachine>>(o, 1);

            using (var trans = new OsTrans(deviceController))
            {
                foreach (var machine in machines)
                {
                    machine.Remove();
                }

                trans.EndUpdate();
            }

            return true;
        }

        /// <summary>
        /// Splits machines by whether GetExchangeCandidate finds a catalog variant: those with one
        /// go into exchangeCandidates keyed by machine, the rest into removeCandidates.
        /// </summary>
        private void SplitIntoSolutionCandidates(IDeviceController deviceController, IList<IKinematicMachine> mismatchingDataIdentifierMachines, out Dictionary<IKinematicMachine, IKinematicMachineVariantReference> exchangeCandidates, out List<IKinematicMachine> removeCandidates)
        {
            exchangeCandidates = new Dictionary<IKinematicMachine, IKinematicMachineVariantReference>();
            removeCandidates = new List<IKinematicMachine>();

            foreach (var mismatchingDataIdentifierMachine in mismatchingDataIdentifierMachines)
            {
                IKinematicMachineVariantReference exchangeCandidate = GetExchangeCandidate(mismatchingDataIdentifierMachine, deviceController);
                if (exchangeCandidate != null)
                {
                    exchangeCandidates.Add(mismatchingDataIdentifierMachine, exchangeCandidate);
                }
                else
                {
                    removeCandidates.Add(mismatchingDataIdentifierMachine);
                }
            }
        }

        /// <summary>
        /// Looks up the variant the machine currently uses, found from its own generation, firmware
        /// and voltage in MachineData selection mode, and the variant the catalog chooses for the
        /// controller. It returns true only when both exist and are not the same reference.
        /// </summary>
        private bool TryGetBetterMachine(IKinematicMachine kinematic, IDeviceController deviceController, out IKinematicMachineVariantReference betterMachine)
        {
            betterMachine = null;

            var kinematicMachineCatalog = CatalogService.GetCatalog(kinematic.GetOriginalCatalogName());
            if (kinematicMachineCatalog == null)
            {
                return false;
            }

            var trafoName = kinematic.GetTrafoName(true);
            if (string.IsNullOrEmpty(trafoName))
            {
                trafoName = kinematic.ProductName;
            }

            // Same trafo-name normalization as in GetExchangeCandidate, so both lookups use the
            // same catalog key.
            trafoName = trafoName.TrimStart('#');
            var catalogMachine = MachineService.GetMachinesCatalogHandler(kinematicMachineCatalog).GetMachine(trafoName);
            // The null-conditional call yields null when the catalog has no such machine, which
            // the next check turns into false.
            var currentMachine = catalogMachine?.GetVariant(kinematic.GetControllerGeneration(), kinematic.GetFirmwareType(), kinematic.GetFirmwareVersion(), GetSupplyVoltage(kinematic.GetSupplyVoltage()), KinematicMachineSelectionMode.MachineData);

            if (currentMachine == null)
            {
                return false;
            }

            var expectedMachineReference = catalogMachine.GetVariant(deviceController);

            if (expectedMachineReference == null || expectedMachineReference == currentMachine)
            {
                // no better machine found
                return false;
            }

            betterMachine = expectedMachineReference;
            return true;
        }

        /// <summary>
        /// Maps a voltage to the enum member named "SV" plus the number, so 400 parses as "SV400"
        /// when that member exists. A null voltage or a name that does not parse gives NA.
        /// </summary>
        private static SupplyVoltage GetSupplyVoltage(int? voltage)
        {
            if (!voltage.HasValue)
            {
                return SupplyVoltage.NA;
            }

            SupplyVoltage sv;
            if (Enum.TryParse("SV" + voltage, out sv))
            {
                return sv;
            }

            return SupplyVoltage.NA;
        }
    }
}

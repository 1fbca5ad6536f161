/*
 * Compares and merges kinematic machines. The domain-object comparer does the base comparison.
 * This class then, in project merges, forces Changed when the result reports a robot merge with a
 * different TrafoName. It also sets display names that show the original name, and in kinematic
 * machine merges compares the two external-files repositories under the result. Merging dispatches
 * on change type through the base class: Added inserts the selected machine, Deleted removes the
 * actual machine, Changed does both in that order, and None falls back to the domain-object merge.
 * Each failure is rethrown as a MergeException carrying the merge result.
 */
using System;
using System.Globalization;
using System.Linq;
using BelneVel.Atoms;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;
using BelneVel.AtomsServices.Interfaces;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using CompareOptions = BelneVel.Diff.DataContracts.CompareOptions;
using BelneVel.Diff.Extensions;

namespace BelneVel.Diff.Components.Comparer
{
    public class KinematicMachineTypedComparer : SimpleTypedComparerBase
    {
        /// <summary>
        /// Both helper comparers share this instance's compare service logic, so nested comparisons
        /// go through the same service.
        /// </summary>
        private readonly DomainObjectTypedComparer domainObjectTypedComparer;
        private readonly ArchiveFolderTypedComparer archiveFolderTypedComparer;
        private ITraceLogger traceLogger;
        /// <summary>
        /// Static and shared by every instance and subclass, so FormatDisplayName reads a machine's
        /// original and display names under one process-wide lock.
        /// </summary>
        protected static readonly object LockObject = new object();

        public KinematicMachineTypedComparer(ICompareServiceLogic compareServiceLogic) : base(compareServiceLogic)
        {
            domainObjectTypedComparer = new DomainObjectTypedComparer(compareServiceLogic);
            archiveFolderTypedComparer = new ArchiveFolderTypedComparer(compareServiceLogic);
        }

        public override Type Type => typeof(IKinematicMachine);

        public ITraceLogger TraceLogger
        {
            // Created on first access and cached. The logger is keyed by the runtime type, so a
            // subclass logs under its own type.
            get { return traceLogger ?? (traceLogger = LoggerFactory.GetLogger(GetType())); }
        }

        protected override ComparisonResult CompareObjects(object actual, object compare, IComparisonResult parentResult, string displayName, CompareOptions compareOptions)
        {
            var result = domainObjectTypedComparer.Compare(actual, compare, parentResult, displayName, compareOptions);

            // The override applies only in ProjectMerge scope. In other scopes the change type
            // chosen by the domain-object comparer is kept.
            if (result.IsRobotMergeWithDifferentTrafoName() && compareOptions.CompareScope == CompareScope.ProjectMerge){
                // if TrafoName has changed, the master data changed, and it should be updated
                result.ChangeType = ChangeType.Changed;
            }

            // The machines are read back from the result rather than from the parameters. Each is
            // null when that side is absent or is not a kinematic machine, and FormatDisplayName
            // then yields null for it.
            var actualKinematicMachine = result.ActualObject as IKinematicMachine;
            var compareKinematicMachine = result.CompareObject as IKinematicMachine;

            result.DisplayNameActualObject = FormatDisplayName(actualKinematicMachine);
            result.DisplayNameCompareObject = FormatDisplayName(compareKinematicMachine);

            // only compare archive folders for kinematic machines
            if (compareOptions.CompareScope == CompareScope.KinematicMachineMerge)
            {
                // The archive folders are compared only when both machines exist and each has an
                // external-files repository. The folder comparison is given this result as its
                // parent, and its return value is not used.
                if (actualKinematicMachine != null && compareKinematicMachine != null)
                {
                    var actualFolder = ExternalFilesUtilities.ExternalFilesRepositoryExists(actualKinematicMachine)
                        ? ExternalFilesUtilities.GetExternalFilesRepository(actualKinematicMachine)
                        : null;
                    var compareFolder = ExternalFilesUtilities.ExternalFilesRepositoryExists(compareKinematicMachine)
                        ? ExternalFilesUtilities.GetExternalFilesRepository(compareKinematicMachine)
                        : null;

                    if (actualFolder != null && compareFolder != null)
                    {
                        archiveFolderTypedComparer.Compare(actualFolder, compareFolder, result, displayName,
                            compareOptions);
                    }
                }
            }
            else
            {
                // Outside KinematicMachineMerge scope, this warning is logged on every comparison,
                // whether or not either machine has archive folders.
                TraceLogger.Warning("IArchiveFolder and IArchiveFile comparison is only supported for kinematic machine merges.");
            }

            return result;
        }

        protected override MergeResult HandleAdded(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            var result = new MergeResult(comparisonResult, parentResult);
            // Add new Kinematic Machine
            AddKinematicMachine(result, mergeOptions);

            return result;
        }

        protected override MergeResult HandleChanged(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // The delete runs first, on the actual machine, so the add of the selected machine
            // does not sit beside the old one. Any exception, including a MergeException already
            // thrown by a helper, is wrapped once more here.
            var result = new MergeResult(comparisonResult, parentResult);
            try
            {
                // delete old Kinematic Machine
                DeleteKinematicMachine(result, mergeOptions);

                // Add new Kinematic Machine
                AddKinematicMachine(result, mergeOptions);

                // Pushes the side choice down to every child: true when the selected object is the
                // actual machine, false when it is the compare machine.
                result.ComparisonResult.ApplyIsActualObjectSelectedOnChildren(comparisonResult.SelectedObject == comparisonResult.ActualObject);
            }
            catch (Exception exception)
            {
                throw new MergeException("could not replace kinematic machine", exception, result);
            }

            return result;
        }

        protected override MergeResult HandleDeleted(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            var result = new MergeResult(comparisonResult, parentResult);

            // Delete Kinematic Machine
            DeleteKinematicMachine(result, mergeOptions);

            return result;
        }

        protected override MergeResult HandleNone(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            return domainObjectTypedComparer.Merge(comparisonResult, parentResult, mergeOptions);
        }

        /// <summary>
        /// Inserts the selected object, which may be either the actual or the compare side. It
        /// throws, wrapped as a MergeException, when that object is not a kinematic machine.
        /// </summary>
        private static void AddKinematicMachine(MergeResult result, MergeOptions mergeOptions)
        {
            try
            {
                var commandProvider = mergeOptions.ObjectStore.GetService<ICommandProvider>();

                var kinematicMachine = result.ComparisonResult.SelectedObject as IKinematicMachine;
                if (kinematicMachine == null)
                {
                    throw new ArgumentException("CompareObject is not a kinematic machine");
                }

                // With a device controller in the merge options, the machine is added to that
                // controller. Without one, it is added to the cell as a physical object.
                if (mergeOptions.DeviceController != null)
                {
                    var addKinematicMachineToDeviceControllerCommand =
                        commandProvider.GetCommand<IAddKinematicMachinesToControllerCommand>(mergeOptions.ObjectStore);

                    addKinematicMachineToDeviceControllerCommand.Execute(mergeOptions.DeviceController, kinematicMachine);
                    // The added copy gets the source display name. If AddedMachines is empty,
                    // First() throws, and the catch below wraps that error.
                    addKinematicMachineToDeviceControllerCommand.AddedMachines.First().DisplayName = kinematicMachine.DisplayName;
                }
                else
                {
                    var addPhysicalObjectToCellCommand =
                        commandProvider.GetCommand<IAddPhysicalObjectToCellCommand>(mergeOptions.ObjectStore);

                    addPhysicalObjectToCellCommand.Execute(kinematicMachine);
                    addPhysicalObjectToCellCommand.PhysicalObject.DisplayName = kinematicMachine.DisplayName;
                }
            }
            catch (Exception exception)
            {
                throw new MergeException("could not add kinematic machine", exception, result);
            }
        }

        private static void DeleteKinematicMachine(MergeResult result, MergeOptions mergeOptions)
        {
            try
            {
                var commandProvider = mergeOptions.ObjectStore.GetService<ICommandProvider>();

                var deleteKinematicMachineCommand =
                    commandProvider.GetCommand<IDeleteKinematicMachineCommand>(mergeOptions.ObjectStore);

                // Set from ActualObject, so in the Changed path the old machine is removed. A
                // non-machine actual object is passed on as null.
                deleteKinematicMachineCommand.Machine = result.ComparisonResult.ActualObject as IKinematicMachine;
                deleteKinematicMachineCommand.Execute();
            }
            catch (Exception exception)
            {
                throw new MergeException("could not delete kinematic machine", exception, result);
            }
        }

        /// <summary>
        /// Example: display name "Robot1" with original name "R1" gives "Robot1 (R1)". When the
        /// original name is empty or equal to the display name, the plain display name is returned.
        /// </summary>
        private static string FormatDisplayName(INamedDomainModule kinematicMachine)
        {
            if (kinematicMachine == null)
            {
                return null;
            }

            lock (LockObject)
            {
                var originalName = kinematicMachine.GetOriginalName();
                var displayName = kinematicMachine.DisplayName;

                if (string.IsNullOrEmpty(originalName) || originalName.Equals(displayName))
                {
                    return displayName;
                }

                // The display name is read from the machine a second time here, inside the same
                // lock.
                return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", kinematicMachine.DisplayName, originalName);
            }
        }
    }
}

/*
 * Compares two device controllers, either of which may be null, and builds one ComparisonResult
 * whose children come from four passes in fixed order: data properties, kinematic machines, the
 * PLC project and the external file repository. Each pass hands object pairs to the shared compare
 * service with this result as parent, so the sub-results follow the controller's contents.
 * Kinematic machines are split into robots, which have a trafo name, and external kinematic
 * machines, which do not, and each group is paired separately. Merging a result with no change of
 * its own skips the controller itself and only merges its sub-results, all inside one archive
 * update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Syritia.Archive;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.Atoms.KinematicMachine;
using BelneVel.AtomsServices.Commands;
using BelneVel.AtomsServices.ExtensionMethods;

using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;

namespace BelneVel.Diff.Components.Comparer
{
    /// <summary>
    /// Provides a typed comparer for the <see cref="IDeviceController"/> type.
    /// </summary>
    public class DeviceControllerTypedComparer : SimpleTypedComparerBase
    {
        /// <summary>
        /// Internal reference to the compare service logic to break circular
        /// inheritance dependencies by the dependency injection framework.
        /// </summary>
        private readonly ICompareServiceLogic compareServiceLogic;

        /// <summary>
        /// Names of data properties that CompareProperties never compares, matched against each
        /// PropertyInfo.Name.
        /// </summary>
        private readonly IList<string> propertiesToExclude = new List<string>
            { "Identifier", nameof(IDeviceController.BaseAddress) };

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceControllerTypedComparer"/> class.
        /// </summary>
        /// <param name="compareServiceLogic">The instance of the compare service.</param>
        public DeviceControllerTypedComparer(ICompareServiceLogic compareServiceLogic)
            : base(compareServiceLogic)
        {
            // The same service passed to the base is kept so the private passes can dispatch
            // sub-comparisons of other types through it.
            this.compareServiceLogic = compareServiceLogic;
        }

        /// <inheritdoc/>
        public override Type Type
        {
            get
            {
                return typeof(IDeviceController);
            }
        }

        /// <inheritdoc/>
        protected override ComparisonResult CompareObjects(
            object actual,
            object compare,
            IComparisonResult parentResult,
            string displayName,
            CompareOptions compareOptions)
        {
            // Using as rather than a cast turns a null or non-controller argument into null, and
            // every later pass treats null as an absent side.
            var actualDeviceController = actual as IDeviceController;
            var compareDeviceController = compare as IDeviceController;

            // Display name example: an actual controller named "KRC1" gives "KRC1"; a null actual
            // and a compare named "KRC2" gives "KRC2"; both null gives "IDeviceController".
            ComparisonResult result = new ComparisonResult(actual, compare)
            {
                AccessRightGranted = true,
                DisplayName = GetDisplayName<IDeviceController>(actualDeviceController, compareDeviceController)
            };

            SetChangeType(actual, compare, result);
            // With both sides null there is nothing to descend into, and the early return also
            // keeps CompareProperties from reading properties off a null controller.
            if (actualDeviceController == null && compareDeviceController == null)
            {
                return result;
            }

            // The passes run in this order, and each passes result as the parent of what it
            // compares.
            this.CompareProperties(actualDeviceController, compareDeviceController, result);
            this.CompareDevices(actualDeviceController, compareDeviceController, result);
            this.CompareMultiprogProject(actualDeviceController, compareDeviceController, result);
            this.CompareFiles(actualDeviceController, compareDeviceController, result);

            return result;
        }

        /// <inheritdoc/>
        protected override MergeResult HandleNone(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            if (!comparisonResult.IsCompareSelected() && !comparisonResult.IsActualSelected())
            {
            }

            // A new merge result is chained to the parent and only the sub-results are merged into
            // it; the controller object itself is not merged here.
            MergeResult result = new MergeResult(comparisonResult, parentResult);
            return this.HandleOnlySubResults(comparisonResult, result, mergeOptions);
        }

        private static string GetDisplayName<T>(INamedDomainObject actual, INamedDomainObject compare)
        {
            // Prefers the actual side's name, then the compare side's, then the simple name of T.
            return actual != null
                ? actual.DisplayName
                : compare != null
                    ? compare.DisplayName
                    : typeof(T).Name;
        }

        private static IEnumerable<IKinematicMachine> GetExternalKinematicMachinesFromController(IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            // External kinematic machines are the active kinematic machines without a trafo name;
            // GetRobotsFromController takes those with one, so each machine falls into exactly one
            // group.
            return controller.ActiveDevices.OfType<IKinematicMachine>().Where(e => !e.HasTrafoName());
        }

        private static IEnumerable<IKinematicMachine> GetRobotsFromController(IDeviceController controller)
        {
            if (controller == null)
            {
                throw new ArgumentNullException(nameof(controller));
            }

            return controller.ActiveDevices.OfType<IKinematicMachine>().Where(r => r.HasTrafoName());
        }

        private static void SetChangeType(object actual, object compare, ComparisonResult result)
        {
            // Only compare present gives Added and only actual present gives Deleted; with both
            // present the change type is left as the result already holds it.
            if (actual == null)
            {
                if (compare == null)
                {
                    result.ChangeType = ChangeType.None;
                    return;
                }

                result.ChangeType = ChangeType.Added;
                return;
            }

            if (compare == null)
            {
                result.ChangeType = ChangeType.Deleted;
                return;
            }
        }

        private void CompareDevices(IDeviceController actualDeviceController, IDeviceController compareDeviceController, ComparisonResult result)
        {
            // A missing controller contributes an empty sequence, so the pairing helper still
            // receives the machines of the other side.
            var actualRobots = actualDeviceController == null
                ? Enumerable.Empty<IKinematicMachine>()
                : GetRobotsFromController(actualDeviceController);
            var compareRobots = compareDeviceController == null
                ? Enumerable.Empty<IKinematicMachine>()
                : GetRobotsFromController(compareDeviceController);
            var actualExternalKinematicMachines = actualDeviceController == null
                ? Enumerable.Empty<IKinematicMachine>()
                : GetExternalKinematicMachinesFromController(actualDeviceController);
            var compareExternalKinematicMachines = compareDeviceController == null
                ? Enumerable.Empty<IKinematicMachine>()
                : GetExternalKinematicMachinesFromController(compareDeviceController);

            // Robots and external machines are paired in separate calls tagged with their
            // kinematic type, then joined; Union drops any pair that occurs in both lists.
            var kinematicMachineCompareList =
                DeviceControllerCompareHelper.GetKinematicMachinesCompareList(actualRobots, compareRobots, KinematicTypeEnum.RobotType)
                    .Union(DeviceControllerCompareHelper.GetKinematicMachinesCompareList(
                        actualExternalKinematicMachines, compareExternalKinematicMachines, KinematicTypeEnum.ExternalKinematicMachineType));
            // Each pair is compared under this controller's result and named after the actual
            // machine or, if that is null, the compare machine.
            foreach (KeyValuePair<IKinematicMachine, IKinematicMachine> keyValuePair in kinematicMachineCompareList)
            {
                this.compareServiceLogic.Compare(
                    keyValuePair.Key,
                    keyValuePair.Value,
                    result,
                    GetDisplayName<IDeviceController>(keyValuePair.Key, keyValuePair.Value));
            }
        }

        private void CompareFiles(
            IDeviceController actualDeviceController,
            IDeviceController compareDeviceController,
            ComparisonResult result)
        {
            // A controller present on one side only compares its files against none.
            var actualFileRepository = actualDeviceController == null ? null : ExternalFilesUtilities.GetExternalFilesRepository(actualDeviceController.GetService<IObjectStore>(), actualDeviceController);
            var compareFileRepository = compareDeviceController == null ? null : ExternalFilesUtilities.GetExternalFilesRepository(compareDeviceController.GetService<IObjectStore>(), compareDeviceController);

            // The display name comes from whichever repository exists, the actual one first.
            this.compareServiceLogic.Compare(actualFileRepository, compareFileRepository, result, (actualFileRepository ?? compareFileRepository).Name);
        }

        private void CompareMultiprogProject(
            IDeviceController actualDeviceController,
            IDeviceController compareDeviceController,
            ComparisonResult parentResult)
        {
            // The PLC comparer reads both controllers, so a controller present on one side only
            // adds no PLC result.
            if (actualDeviceController == null || compareDeviceController == null)
            {
                return;
            }

            var actualMultiprogProject = PlcCompareHelpers.GetProjectFolder(actualDeviceController);
            var compareMultiprogProject = PlcCompareHelpers.GetProjectFolder(compareDeviceController);

            // Neither controller having a PLC project folder means nothing to compare; if only one
            // has one, both controllers are still wrapped and compared.
            if (actualMultiprogProject == null && compareMultiprogProject == null)
            {
                return;
            }

            // The wrappers hold the whole controller rather than the folder, and the result is
            // named after the actual side's wrapper.
            PlcData actualWrapper = new PlcData(actualDeviceController);
            PlcData compareWrapper = new PlcData(compareDeviceController);
            this.compareServiceLogic.Compare(actualWrapper, compareWrapper, parentResult, actualWrapper.DisplayName);
        }

        private void CompareProperties(IDeviceController actualDeviceController, IDeviceController compareDeviceController, ComparisonResult result)
        {
            // Properties are enumerated from whichever controller exists, actual first;
            // CompareObjects has already returned when both are null. A missing side passes null,
            // so a deleted controller compares each property value against null.
            foreach (var property in
                     (actualDeviceController ?? compareDeviceController).GetDataProperties().Where(x => !this.propertiesToExclude.Contains(x.Name)))
            {
                this.compareServiceLogic.Compare(
                    actualDeviceController == null ? null : property.GetValue(actualDeviceController),
                    compareDeviceController == null ? null : property.GetValue(compareDeviceController),
                    result,
                    property.Name);
            }
        }

        private MergeResult HandleOnlySubResults(IComparisonResult comparisonResult, MergeResult parentResult, MergeOptions mergeOptions)
        {
            // The cast requires the merge target object store to be an archive folder; any other
            // store makes it throw InvalidCastException.
            var archive = ((IArchiveFolder)mergeOptions.ObjectStore).Archive;
            // All sub-result merges run between BeginUpdate and EndUpdate on the same archive, so
            // they are grouped into one update.
            archive.BeginUpdate();
            foreach (IComparisonResult subResult in comparisonResult.SubResults)
            {
                // Each sub-result is merged with the new merge result as its parent, so the
                // children's merge results hang below it.
                this.compareServiceLogic.Merge(subResult, parentResult);
            }

            archive.EndUpdate();

            return parentResult;
        }
    }
}

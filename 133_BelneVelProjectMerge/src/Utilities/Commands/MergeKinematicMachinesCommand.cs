using System.Globalization;
using System.Linq.Expressions;
using Syritia.ObjectStore;
using BelneVel.Atoms;
using BelneVel.Atoms.Device;
using BelneVel.CoreUtil.Logging;
using BelneVel.Diff.Contracts;
using BelneVel.Diff.DataContracts;
using BelneVel.Diff.Extensions;
using BelneVel.Diff.ViewModels.Adapter;
using BelneVel.ProjectMerge.Properties;

namespace BelneVel.ProjectMerge.Utilities.Commands {
    /// <summary>
    /// Merge Kinematic Machines Command
    /// </summary>
    public class MergeKinematicMachinesCommand {
        #region Fields

        private readonly ICompareService compareService;

        private readonly MessageLogger logger;

        private readonly ICell offLineCell;

        private readonly IDeviceController offLineController;

        private readonly IObjectStore offLineObjectStore;

        private readonly ICell onLineCell;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeKinematicMachinesCommand"/> class.
        /// </summary>
        /// <param name="compareService">The compare service.</param>
        /// <param name="offLineObjectStore">The OffLine object store.</param>
        /// <param name="offLineController">The OffLine controller.</param>
        /// <param name="offLineCell">The OffLine cell.</param>
        /// <param name="onLineCell">The OnLine cell.</param>
        /// <param name="logger">The logger.</param>
        public MergeKinematicMachinesCommand(
            ICompareService compareService,
            IObjectStore offLineObjectStore,
            IDeviceController offLineController,
            ICell offLineCell,
            ICell onLineCell,
            MessageLogger logger) {
            this.compareService = compareService;
            this.offLineObjectStore = offLineObjectStore;
            this.offLineController = offLineController;
            this.offLineCell = offLineCell;
            this.onLineCell = onLineCell;
            this.logger = logger;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Executes the specified comparison result adapter.
        /// </summary>
        /// <param name="comparisonResultAdapter">The comparison result adapter.</param>
        public void Execute(ComparisonResultAdapterBase comparisonResultAdapter) {
            // Merge results are written into the offline object store and controller.
            var mergeOptions = new MergeOptions(this.offLineObjectStore) { DeviceController = this.offLineController };
            IComparisonResult comparisonResult = comparisonResultAdapter.ComparisonResult;
            IComparisonResult parentComparisonResult = this.AddControllerAsParentResult(comparisonResult);
            this.Merge(comparisonResultAdapter, parentComparisonResult, mergeOptions);
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Adds the controller as parent result.
        /// </summary>
        /// <param name="comparisonResult">The comparison result.</param>
        /// <returns>ComparisonResult.</returns>
        private IComparisonResult AddControllerAsParentResult(IComparisonResult comparisonResult) {
            // Merging needs a parent result at controller level. An existing parent is reused;
            // otherwise one is added for the two cells, so repeated runs do not stack extra
            // parents.
            IComparisonResult parentResult = comparisonResult.ParentResult ?? comparisonResult.AddParent(this.offLineCell, this.onLineCell, "Controller");
            return parentResult;
        }

        /// <summary>
        /// Merges the specified comparison result adapter.
        /// </summary>
        /// <param name="comparisonResultAdapter">The comparison result adapter.</param>
        /// <param name="parentComparisonResult">The parent comparison result.</param>
        /// <param name="mergeOptions">The merge options.</param>
        /// <exception cref="BelneVel.Diff.Contracts.MergeException"></exception>
        private void Merge(ComparisonResultAdapterBase comparisonResultAdapter, IComparisonResult parentComparisonResult, MergeOptions mergeOptions) {
            // The parent result is merged, not the machine result itself, so the merge takes in
            // the machine as a child.
            MergeResult mergeResult = this.compareService.Merge(parentComparisonResult, mergeOptions);

            // Both the node and all its children must succeed. A partial merge counts as a
            // failure.
            if (mergeResult.Succeeded && mergeResult.ChildrenSucceeded) {
                // Only after success is the adapter refreshed and made expandable, so the tree
                // shows the merged machine's contents.
                comparisonResultAdapter.UpdateAllProperties();
                comparisonResultAdapter.SetIsExpandable(true);
            } else {
                // The failure is logged before the exception is thrown, so it appears in the
                // message log even if the caller catches the exception.
                this.logger.AddError("AllMessages", () => Resources.FailedToMergeKinematicMachine, comparisonResultAdapter.DisplayName);
                throw new MergeException(string.Format(CultureInfo.InvariantCulture, Resources.FailedToMergeKinematicMachine, comparisonResultAdapter.DisplayName), null);
            }
        }
        #endregion Private Methods
    }
}

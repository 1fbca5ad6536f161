/*
 * Builds the cell-space and monitoring-space part of the configuration view model from a device
 * parameter description. Polygon nodes and monitoring spaces are found by probing the description
 * for ids numbered from 1 until one is missing, and each one is wired to a change-log handler.
 * UpdateParameterObject reloads values, clears the cell-area log entry and the monitoring-space
 * entry array, and recomputes SortedCellSpacePolygonNodes. That list is recomputed again whenever
 * a node raises ItemPropertyChanged. Changes of axis coupling or axis ids refresh the axis view of
 * every space.
 */
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.SafeGridParameters;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.PlausibilityCheck;
using BelneVel.SafetyConfig.ViewModel.ValueData;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using BelneVel.CoreUtil.Attributes;

namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    /// <summary>
    /// Represents the "SpaceData" object of the LANDALIA.SafeGridMonitoringOPT2 parameter grid.
    /// </summary>
    internal sealed class SpaceData82 : ParameterDataObject, ISafetySpaceData
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SpaceData82"/> class.
        /// </summary>
        /// <remarks>The <paramref name="axes"/> parameter has to be the complete list of all safety axes present on the device.</remarks>
        internal SpaceData82(ISafetyConfigBaseVM viewModel, IList<ISafetyAxis> axes, IParameterAccess parameterAccess, ISafetyConfigData metadataAccess, ISafetyMachineData machineData, IConvexHull convexHull) : base(viewModel)
        {
            if (null == axes)
                throw new ArgumentNullException("axes");
            if (null == parameterAccess)
                throw new ArgumentNullException("parameterAccess");
            if (null == metadataAccess)
                throw new ArgumentNullException("metadataAccess");
            if (null == machineData)
                throw new ArgumentNullException("machineData");

            this.convexHull = convexHull ?? throw new ArgumentNullException("convexHull");

            // Only the enable flag and the polygon nodes report to OnCellAreaParameterChanged.
            // ZMin and ZMax are created without a handler, so editing them adds no cell-area log
            // entry.
            CellSpaceMonitoringEnabled = new EnumValueData(this, cellSpaceParam.EnabledId, false, OnCellAreaParameterChanged);
            ZMin = new DoubleValueData(this, cellSpaceParam.ZMinId);
            ZMax = new DoubleValueData(this, cellSpaceParam.ZMaxId);
            
            // CellSpacePolygonNodes
            var tmpList = new List<ISafetyPolygonNode>();
            uint i = 1;  // one based index for nodes
            // Stops at the first node number the description lacks. With nodes 1 to 8 defined,
            // probing 9 returns null and eight nodes are created; numbers after a gap are never
            // reached.
            while (null != parameterAccess.ParentDevice.Description.GetParameterById(cellSpaceParam.GetPolyNodeEnabledId(i)))
            {
                PolygonNode polygonNode = new PolygonNode(ViewModel, cellSpaceParam, i);
                polygonNode.PolygonNodeParameterValueChanged += OnCellAreaParameterChanged;
                tmpList.Add(polygonNode);
                i++;
            }
            cellSpacePolygonNodes = new NotifyingReadOnlyCollection<ISafetyPolygonNode>(tmpList);

            // One slot per possible monitoring space.
            monitoringSpaceParameterChangedEntry = new ProtocolEntry[rangeMonitoringParam.WorkspaceMonitoringSpacesCountMax];

            var tmpSpaceList = new List<ISafetyMonitoringSpace>((int)rangeMonitoringParam.WorkspaceMonitoringSpacesCountMax);
            // Spaces are probed by range type id from 1. The index j - 1 passed on becomes
            // SpaceNumber j inside MonitoringSpace82, so both sides use the same parameter ids.
            // Because j - 1 also indexes the array, the description may define at most
            // WorkspaceMonitoringSpacesCountMax spaces.
            for (uint j = 1; null != parameterAccess.ParentDevice.Description.GetParameterById(rangeMonitoringParam.GetRangeTypeId(j)); j++)
                tmpSpaceList.Add(new MonitoringSpace82(ViewModel, axes, monitoringSpaceParameterChangedEntry[j - 1], machineData, (int)j - 1));
            MonitoringSpaces = tmpSpaceList.AsReadOnly();
            // FilterMonitoringSpaces decides for all spaces at once, so the view shows either
            // every space or none.
            MonitoringSpacesView = new CustomListCollectionView(MonitoringSpaces);
            MonitoringSpacesView.Filter = FilterMonitoringSpaces;

            // Must run after the node collection and the entry array exist, because the override
            // detaches and reattaches the node handler and clears the array.
            UpdateParameterObject(parameterAccess, metadataAccess, true, true);

            // Refresh views if axis was coupled or axis type changed.
            for (int axisIndex = 0; axisIndex < machineData.AxisIds.Count; axisIndex++)
            {
                // AxisCoupling is indexed like AxisIds, so it needs at least as many entries.
                machineData.AxisCoupling[axisIndex].ValueChanged += RefreshAxesViews;
                machineData.AxisIds[axisIndex].ValueChanged += RefreshAxesViews;
            }
        }

        #endregion // Constructor

        #region Public methods

        /// <summary>
        /// Returns a new list of the nodes whose Active flag is set, in their original order. The
        /// list is empty when no node is active.
        /// </summary>
        public IList<ISafetyPolygonNode> GetActiveCellSpaceNodes()
        {
            List<ISafetyPolygonNode> nodes = new List<ISafetyPolygonNode>();

            foreach (ISafetyPolygonNode node in CellSpacePolygonNodes)
            {
                if (node.Active.CurrentBoolValue)
                {
                    nodes.Add(node);
                }
            }
            return nodes;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the CellSpaceMonitoringEnabled property stuff.
        /// </summary>
        public IEnumValueData CellSpaceMonitoringEnabled { get; }

        public ReadOnlyCollection<ISafetyPolygonNode> CellSpacePolygonNodes { get { return cellSpacePolygonNodes; } }

        public ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; }

        public ListCollectionView MonitoringSpacesView { get; }

        /// <summary>Takes the original CellSpacePolygonNode list and removes inactive ones and duplicated nodes.</summary>
        [ExcludeFromDataReflection]
        public ReadOnlyCollection<ISafetyPolygonNode> SortedCellSpacePolygonNodes
        {
            get
            {
                return sortedCellSpacePolygonNodes;
            }
            // UpdateSortedCellSpacePolygonNodes always passes a new collection, so the reference
            // check lets every recomputation raise SortedPolygonNodeListChanged and then
            // PropertyChanged, even when the contents are equal.
            private set
            {
                if (value != sortedCellSpacePolygonNodes)
                {
                    sortedCellSpacePolygonNodes = value;
                    OnSortedPolygonNodeListChanged();
                    FirePropertyChanged(nameof(SortedCellSpacePolygonNodes));
                }
            }
        }

        public event EventHandler SortedPolygonNodeListChanged;

        public IDoubleValueData ZMax { get; }

        public IDoubleValueData ZMin { get; }

        #endregion // Public properties

        #region Public overrides

        /// <summary>
        /// Detaching the handler first means node changes raised during the base reload do not each
        /// recompute the sorted list. It also avoids a second subscription when this method runs
        /// again. Clearing cellAreaParameterChangedEntry makes the next cell-area change add a new
        /// log entry.
        /// </summary>
        public override void UpdateParameterObject(IParameterAccess parameterAccess, ISafetyConfigData metadataAccess, bool reloadValues, bool resetChanges)
        {
            cellSpacePolygonNodes.ItemPropertyChanged -= CellSpacePolygonNodesItemPropertyChanged;

            base.UpdateParameterObject(parameterAccess, metadataAccess, reloadValues, resetChanges);

            cellAreaParameterChangedEntry = null;
            for (int i = 0; i < rangeMonitoringParam.WorkspaceMonitoringSpacesCountMax; i++)
            {
                monitoringSpaceParameterChangedEntry[i] = null;
            }

            cellSpacePolygonNodes.ItemPropertyChanged += CellSpacePolygonNodesItemPropertyChanged;

            UpdateSortedCellSpacePolygonNodes();  // Logically wrong, but necessary after data reloading or parameter adding to get THIS instance initialized
        }

        #endregion // Public overrides

        private void CellSpacePolygonNodesItemPropertyChanged(object o, EventArgs e)
        {
            UpdateSortedCellSpacePolygonNodes();
        }

        #region (private) methods

        private bool FilterMonitoringSpaces(object space)
        {
            // The space argument is not read. Every space is shown when either option is
            // installed, and none otherwise.
            if (ViewModel.SafeOperationInstalled || ViewModel.SafeRangeMonitoringInstalled)
                return true;
            return false;
        }

        /// <summary>
        /// Skipped while logging is off. The first change adds one cell-area entry without message
        /// parameters; later changes only update it until UpdateParameterObject clears it.
        /// </summary>
        private void OnCellAreaParameterChanged(object o, EventArgs args)
        {
            if (!ParameterAccess.LogChanges)
                return;

            if (cellAreaParameterChangedEntry == null)
            {
                cellAreaParameterChangedEntry = MetadataAccess.ChangeLog.Add("ChangeLog_CellAreaParameterChanged");
            }
            else
            {
                MetadataAccess.ChangeLog.Update(cellAreaParameterChangedEntry);
            }
        }

        /// <summary>
        /// Re-runs each space's axis filter so that axes which became used or unused appear or
        /// disappear.
        /// </summary>
        private void RefreshAxesViews(object sender1, EventArgs e)
        {
            foreach(ISafetyMonitoringSpace monitoringSpace in MonitoringSpaces)
                monitoringSpace.AxesView.Refresh();
        }

        private void OnSortedPolygonNodeListChanged()
        {
            SortedPolygonNodeListChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// The same list goes through duplicate removal, hull calculation and the count comparison.
        /// The hull is used only when it has more points than that list. For example, with 5
        /// remaining nodes and a 4-point hull, the 5 nodes are kept, and with equal counts the node
        /// list is kept too.
        /// </summary>
        private void UpdateSortedCellSpacePolygonNodes()
        {
            IList<ISafetyPolygonNode> nodes = GetActiveCellSpaceNodes();
            convexHull.RemoveDuplicatedNodes(nodes);
            convexHull.CalcConvexHull(nodes, out IList<ISafetyPolygonNode> hullPoints);
            SortedCellSpacePolygonNodes = (hullPoints.Count <= nodes.Count) ? new ReadOnlyCollection<ISafetyPolygonNode>(nodes) : new ReadOnlyCollection<ISafetyPolygonNode>(hullPoints);
        }


        #endregion // (private) methods

        #region Private fields

        /// <summary>
        /// Reports item changes through ItemPropertyChanged, which UpdateParameterObject hooks to
        /// recompute the sorted nodes.
        /// </summary>
        private readonly NotifyingReadOnlyCollection<ISafetyPolygonNode> cellSpacePolygonNodes;

        private ProtocolEntry cellAreaParameterChangedEntry;

        private readonly IConvexHull convexHull;

        /// <summary>
        /// Sized in the constructor to WorkspaceMonitoringSpacesCountMax and reset to nulls by
        /// UpdateParameterObject.
        /// </summary>
        private readonly ProtocolEntry[] monitoringSpaceParameterChangedEntry;
        private ReadOnlyCollection<ISafetyPolygonNode> sortedCellSpacePolygonNodes;
        #endregion

        private readonly ICellSpaceParameter cellSpaceParam = new CellSpaceParameter(null);
        private readonly IRangeMonitoringParameter rangeMonitoringParam = new RangeMonitoringParameter(null);
    }
}

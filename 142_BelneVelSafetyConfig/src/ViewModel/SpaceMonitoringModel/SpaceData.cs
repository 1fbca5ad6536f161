using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using BelneVel.CoreUtil.Attributes;
using BelneVel.Interfaces.Safety;
using BelneVel.SafetyConfig.Common;
using BelneVel.SafetyConfig.ViewModel.Interfaces;
using BelneVel.SafetyConfig.ViewModel.Model;
using BelneVel.SafetyConfig.ViewModel.ValueData;

namespace BelneVel.SafetyConfig.ViewModel.SpaceMonitoringModel
{
    /// <summary>
    ///     All cell space specific settings.
    /// </summary>
    internal sealed class SpaceData : ParameterDataObject, ISafetySpaceData, IUpdatable
    {
        public event EventHandler SortedPolygonNodeListChanged;

        internal SpaceData(ISafetyConfigBaseVM viewModel,
                           IList<ISafetyAxis> axes,
                           IParameterAccess parameterAccess,
                           SafetyConfig.Common.ISafetyConfigData metadataAccess,
                           IConvexHull convexHull,
                           [CanBeNull] SafetyConfig.Interfaces.IAxisListViewProvider axisListViewProvider)
            : base(viewModel)
        {
            if (axes == null)
            {
                throw new ArgumentNullException("axes");
            }

            if (parameterAccess == null)
            {
                throw new ArgumentNullException("parameterAccess");
            }

            if (metadataAccess == null)
            {
                throw new ArgumentNullException("metadataAccess");
            }

            this.convexHull = convexHull ?? throw new ArgumentNullException("convexHull");
            // Only the enabled flag logs its changes directly. ZMin and ZMax are created without a
            // change handler.
            CellSpaceMonitoringEnabled = new EnumValueData(this, cellSpaceParam.EnabledId, false, OnCellAreaParameterChanged);
            ZMin = new DoubleValueData(this, cellSpaceParam.ZMinId);
            ZMax = new DoubleValueData(this, cellSpaceParam.ZMaxId);

            // instantiate the polygon nodes.
            List<ISafetyPolygonNode> cellPolygonNodeList = new List<ISafetyPolygonNode>();
            // Nodes are probed from number 1 upward until the device description has no enabled
            // parameter for the next number. The node count therefore follows the device, and the
            // first missing number ends the list.
            UInt32 polygonNodeNumber = 1;

            // parameter test is just one example ...
            while (parameterAccess.ParentDevice.Description.GetParameterById(cellSpaceParam.GetPolyNodeEnabledId(polygonNodeNumber), null) != null)
            {
                var pn = new PolygonNode(this.ViewModel, cellSpaceParam, polygonNodeNumber);
                // A change to any value of any node is logged as a cell area change.
                pn.PolygonNodeParameterValueChanged += OnCellAreaParameterChanged;
                cellPolygonNodeList.Add(pn);
                polygonNodeNumber++;
            }

            cellSpacePolygonNodes = new NotifyingReadOnlyCollection<ISafetyPolygonNode>(cellPolygonNodeList);

            // instantiate the monitoring spaces.
            monitoringSpaceParameterChangedEntry = new ProtocolEntry[rangeMonitoringParam.WorkspaceMonitoringSpacesCountMax];
            // The entry array is sized by the maximum space count. The loop below indexes it by
            // space number minus one, so finding more spaces than that maximum would throw.
            List<ISafetyMonitoringSpace> monitoringSpaceList = new List<ISafetyMonitoringSpace>(16);
            UInt32 monitoringSpaceNumber = 1;

            // parameter test is just one example ...
            while (parameterAccess.ParentDevice.Description.GetParameterById(rangeMonitoringParam.GetRangeTypeId(monitoringSpaceNumber), null) != null)
            {
                monitoringSpaceList.Add(new MonitoringSpace(
                    this.ViewModel,
                    axes,
                    monitoringSpaceParameterChangedEntry[monitoringSpaceNumber - 1],
                    (int)monitoringSpaceNumber - 1,
                    axisListViewProvider));
                monitoringSpaceNumber++;
            }

            MonitoringSpaces = monitoringSpaceList.AsReadOnly();

            MonitoringSpacesView = new CustomListCollectionView(MonitoringSpaces);

            // The filter ignores the item itself. All spaces are shown, or all hidden, depending
            // on whether either option is installed.
            MonitoringSpacesView.Filter = o =>
            {
                return this.ViewModel.SafeOperationInstalled || this.ViewModel.SafeRangeMonitoringInstalled;
            };

            // set the parameter object here: we do not have to update the change log for adding of the boundaries
            // and of the polygon nodes. Initial parameter update was executed only to update the the sorted
            // list of polygon nodes. The parameter change log was updated explicitly by upper level allocate function.
            UpdateParameterObject(parameterAccess, metadataAccess, true, true);
        }

        public string Name
        {
            get { return this.ViewModel.Resources.Strings["CellConfiguration"]; }
        }

        /// <summary>
        ///     Gets or sets cell space monitoring enabled.
        /// </summary>
        public IEnumValueData CellSpaceMonitoringEnabled { get; private set; }

        /// <summary>Gets the list of the available polygon nodes</summary>
        public ReadOnlyCollection<ISafetyPolygonNode> CellSpacePolygonNodes
        {
            get { return cellSpacePolygonNodes; }
        }

        /// <summary>Gets the monitoring spaces.</summary>
        public ReadOnlyCollection<ISafetyMonitoringSpace> MonitoringSpaces { get; private set; }

        public ListCollectionView MonitoringSpacesView { get; private set; }

        /// <summary>
        ///     Gets or sets the sorted cell space polygon nodes, the contents is the convex hull of
        ///     <see cref="CellSpacePolygonNodes" />.
        /// </summary>
        [ExcludeFromDataReflection]
        public ReadOnlyCollection<ISafetyPolygonNode> SortedCellSpacePolygonNodes
        {
            get { return sortedCellSpacePolygonNodes; }
            private set
            {
                // This is a reference comparison. Every recalculation builds a new collection, so
                // the event fires each time, even when the content is unchanged.
                if (value != sortedCellSpacePolygonNodes)
                {
                    sortedCellSpacePolygonNodes = value;
                    OnSortedPolygonNodeListChanged();
                    FirePropertyChanged("SortedCellSpacePolygonNodes");
                }
            }
        }

        /// <summary>Gets or sets the z max of cell space.</summary>
        public IDoubleValueData ZMax { get; private set; }

        /// <summary>Gets or sets the z min of cell space.</summary>
        public IDoubleValueData ZMin { get; private set; }

        /// <summary>
        ///     Provides a filtered view on the data source <see cref="CellSpacePolygonNodes" />.
        /// </summary>
        /// <returns>Returns a filtered list of the cell space polygon nodes.</returns>
        public IList<ISafetyPolygonNode> GetActiveCellSpaceNodes()
        {
            var result = new List<ISafetyPolygonNode>();
            foreach (ISafetyPolygonNode polygonNode in CellSpacePolygonNodes)
            {
                // Inactive nodes are left out of the sorted list but stay in
                // CellSpacePolygonNodes.
                if (polygonNode.Active.CurrentBoolValue)
                {
                    result.Add(polygonNode);
                }
            }

            return result;
        }

        public void Update()
        {
            // Update the axes view for all monitoring spaces, because
            // the axis names may have changed, e.g. a new driver has been
            // added or the configuration has been received.
            foreach (ISafetyMonitoringSpace space in MonitoringSpaces)
            {
                space.UpdateAxesView();
            }

            FirePropertyChanged(() => MonitoringSpaces);
            // The view is announced as well, so bindings to it refresh along with the list.
            FirePropertyChanged(() => MonitoringSpacesView);
        }

        public override void UpdateParameterObject(IParameterAccess parameterAccess,
                                                   SafetyConfig.Common.ISafetyConfigData metadataAccess,
                                                   bool reloadValues,
                                                   bool resetChanges)
        {
            // The handler is detached during the base update, so reloading the node values does
            // not recompute the sorted list once per value. It is recomputed once at the end.
            cellSpacePolygonNodes.ItemPropertyChanged -= CellSpacePolygonNodesItemPropertyChanged;
            base.UpdateParameterObject(parameterAccess, metadataAccess, reloadValues, resetChanges);
            // Cleared entries make the first change after a load create a new change log entry
            // instead of updating the previous one.
            cellAreaParameterChangedEntry = null;
            for (int i = 0; i < rangeMonitoringParam.WorkspaceMonitoringSpacesCountMax; i++)
            {
                monitoringSpaceParameterChangedEntry[i] = null;
            }

            cellSpacePolygonNodes.ItemPropertyChanged += CellSpacePolygonNodesItemPropertyChanged;
            UpdateSortedCellSpacePolygonNodes();
        }

        /// <summary>
        ///     Update the parameter change log when the cell space parameters has been changed.
        /// </summary>
        internal void OnCellAreaParameterChanged(object s, EventArgs args)
        {
            // No logging while LogChanges is off. Further changes update the same entry until the
            // next parameter update clears it.
            if (!ParameterAccess.LogChanges)
            {
                return;
            }

            if (cellAreaParameterChangedEntry == null)
            {
                cellAreaParameterChangedEntry = MetadataAccess.ChangeLog.Add("ChangeLog_CellAreaParameterChanged");
            }
            else
            {
                MetadataAccess.ChangeLog.Update(cellAreaParameterChangedEntry);
            }
        }

        private void CellSpacePolygonNodesItemPropertyChanged(object s, EventArgs e)
        {
            // Any property change of a node, including Active, X or Y, rebuilds the sorted list.
            UpdateSortedCellSpacePolygonNodes();
        }

        private void OnSortedPolygonNodeListChanged()
        {
            if (SortedPolygonNodeListChanged != null)
            {
                SortedPolygonNodeListChanged(this, new EventArgs());
            }
        }

        private void UpdateSortedCellSpacePolygonNodes()
        {
            IList<ISafetyPolygonNode> polyNodes = GetActiveCellSpaceNodes();
            convexHull.RemoveDuplicatedNodes(polyNodes);
            IList<ISafetyPolygonNode> convexHullNodes;
            convexHull.CalcConvexHull(polyNodes, out convexHullNodes);

            // If the convexhull is smaller than or equal in size than the polyNodes list us this one
            if (convexHullNodes.Count <= polyNodes.Count)
            {
                SortedCellSpacePolygonNodes = new ReadOnlyCollection<ISafetyPolygonNode>(polyNodes);
            }
            else
            {
                SortedCellSpacePolygonNodes = new ReadOnlyCollection<ISafetyPolygonNode>(convexHullNodes);
            }
        }

        /// <summary>
        /// Fixed at construction; its size is the number of nodes found in the device description.
        /// </summary>
        private readonly NotifyingReadOnlyCollection<ISafetyPolygonNode>      cellSpacePolygonNodes;
        private readonly IConvexHull                                          convexHull;

        private readonly SafeGridParameters.ICellSpaceParameter               cellSpaceParam = new SafeGridParameters.CellSpaceParameter();
        private readonly SafeGridParameters.IRangeMonitoringParameter         rangeMonitoringParam = new SafeGridParameters.RangeMonitoringParameter();
        /// <summary>
        /// One change log entry per monitoring space slot, indexed by space number minus one.
        /// </summary>
        private readonly ProtocolEntry[]                                      monitoringSpaceParameterChangedEntry;
        private ProtocolEntry                                                 cellAreaParameterChangedEntry;
        private ReadOnlyCollection<ISafetyPolygonNode>                        sortedCellSpacePolygonNodes;
    }
}

namespace BelneVel.ProjectMerge.MergeHelpers.TreeNodes
{
    using BelneVel.Atoms.Device;
    using BelneVel.ProjectMerge.Utilities.Commands;
    using BelneVel.Controls.TreeList;
    using BelneVel.Diff.DataContracts;
    using BelneVel.Diff.Extensions;
    using BelneVel.Diff.ViewModels.Adapter;
    using BelneVel.Diff.ContextMerge.Files.Comparer;
    using BelneVel.ProjectMerge.Properties;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.ComponentModel;

    /// <summary>
    /// Base class for merge tree nodes
    /// </summary>
    internal class MergeTreeBaseNode : ITreeModel, INotifyPropertyChanged, IDisposable
    {
        

        #region Fields

        private readonly MergeKinematicMachinesCommand mergeKinematicMachinesCommand;
        private readonly IList<ITreeModel> children;

        private bool checkBoxIsEnabled;
        private bool childrenInitialized;
        private NodeChangeType nodeType;
        private object offlineValue;
        private bool offlineValueAvailable;
        private string offlineValueDisplayText;
        private bool? offlineValueSelected;
        private object onlineValue;
        private bool onlineValueAvailable;
        private string onlineValueDisplayText;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeTreeBaseNode"/> class.
        /// </summary>
        /// <param name="parentNode">The parent node.</param>
        /// <param name="displayName">Display name of the node.</param>
        /// <param name="mergeManager">The merge manager.</param>
        public MergeTreeBaseNode(MergeTreeBaseNode parentNode, string displayName, ProjectMergeManager mergeManager)
        {
            this.children = new List<ITreeModel>(10);
            this.DisplayName = displayName;
            this.MergeManager = mergeManager;
            this.NodeType = NodeChangeType.None;
            // ParentNode is assigned only after this line, so the initial selection does not walk
            // up into the parent. The checkbox is still disabled here, so the value is forced to
            // true anyway.
            this.OfflineValueSelected = true;
            this.Image = Resources.TreeFolder;
            this.ParentNode = parentNode;

            // Every node builds its own command from the manager's services. mergeManager must not
            // be null.
            this.mergeKinematicMachinesCommand = new MergeKinematicMachinesCommand
            (
                mergeManager.CompareService,
                mergeManager.OfflineObjectStore,
                mergeManager.OfflineController,
                mergeManager.OfflineCell,
                mergeManager.OnlineCell,
                mergeManager.MessageLogger
            );
        }

        #endregion Constructors

        #region Events
        #pragma warning disable 1591
        public event PropertyChangedEventHandler PropertyChanged;
        #pragma warning restore 1591
        #endregion Events

        #region Properties

        /// <summary>
        /// Determines whether the detailled difference can be shown for this node.
        /// </summary>
        public virtual bool CanShowDetailledDiff
        {
            // DiffBuilder is used in ComputeChanges only when a derived node returns true here.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether CheckBox Is Enabled.
        /// </summary>
        public bool CheckBoxIsEnabled
        {
            get { return this.checkBoxIsEnabled; }
            set
            {
                if (this.checkBoxIsEnabled == value)
                {
                    return;
                }

                this.checkBoxIsEnabled = value;
                this.FirePropertyChanged("CheckBoxIsEnabled");
            }
        }

        /// <summary>
        /// Gets the children of this node.
        /// </summary>
        public IList<ITreeModel> Children
        {
            // Not filled on access. See EnsureChildrenInitialized.
            get { return this.children; }
        }

        /// <summary>
        /// Gets the device controller.
        /// </summary>
        public IDeviceController DeviceController
        {
            // Always the offline controller.
            get { return MergeManager.OfflineController; }
        }

        /// <summary>
        /// Gets or sets the difference builder.
        /// </summary>
        public BelneVel.Diff.ContextMerge.Files.Comparer.DiffBuilder DiffBuilder { get; protected set; }

        /// <summary>
        /// Gets the display name of the node.
        /// </summary>
        public virtual string DisplayName { get; private set; }

        /// <summary>
        /// Gets or sets the image to show in the tree
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public object Image
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the merge manager.
        /// </summary>
        public ProjectMergeManager MergeManager { get; private set; }

        /// <summary>
        /// Gets or internal sets the type of the node e.g. changed, added, removed.
        /// </summary>
        public NodeChangeType NodeType
        {
            get { return this.nodeType; }
            internal set
            {
                if (this.nodeType == value)
                {
                    return;
                }

                this.nodeType = value;
                this.FirePropertyChanged("NodeType");
            }
        }

        /// <summary>
        /// Gets or sets the offline value when available.
        /// </summary>
        public virtual object OfflineValue
        {
            get { return this.offlineValue; }
            set
            {
                // This is reference equality on object, so assigning a freshly boxed equal value
                // still raises PropertyChanged.
                if (this.offlineValue == value)
                {
                    return;
                }

                this.offlineValue = value;
                this.FirePropertyChanged("OfflineValue");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Offline value is available.
        /// </summary>
        public virtual bool OfflineValueAvailable
        {
            get { return this.offlineValueAvailable; }
            set
            {
                if (this.offlineValueAvailable == value)
                {
                    return;
                }

                this.offlineValueAvailable = value;
                this.FirePropertyChanged("OfflineValueAvailable");
            }
        }

        /// <summary>
        /// Gets or sets the text to display for the offline value.
        /// </summary>
        public virtual string OfflineValueDisplayText
        {
            get
            {
                // A null backing text falls back to the value's text. With no value, a node with
                // children shows an empty string and a leaf shows the "no value" text. Assigning
                // null brings this computed text back.
                return this.offlineValueDisplayText ??
                    (this.OfflineValue == null
                        ? (this.Children.Count > 0 ? string.Empty : Resources.MergeNoValueAvailable)
                        : this.OfflineValue.ToString());
            }
            set
            {
                // An empty assigned text is replaced by a visible marker, so an assigned text
                // never displays as blank.
                if (value == string.Empty)
                {
                    value = Resources.MergeEmptyText;
                }

                if (this.offlineValueDisplayText == value)
                {
                    return;
                }

                this.offlineValueDisplayText = value;
                this.FirePropertyChanged("OfflineValueDisplayText");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the offline value is selected for merge.
        /// </summary>
        public bool? OfflineValueSelected
        {
            get { return this.offlineValueSelected; }
            set
            {
                // A node whose checkbox is disabled always keeps its offline value. Any write,
                // including OnlineValueSelected = true or null, is stored as true.
                if (!CheckBoxIsEnabled)
                {
                    value = true;
                }

                if (this.offlineValueSelected == value)
                {
                    return;
                }

                this.offlineValueSelected = value;
                this.FirePropertyChanged("OfflineValueSelected");
                // OnlineValueSelected is derived from the same field, so its binding must be
                // refreshed too.
                this.FirePropertyChanged("OnlineValueSelected");

                // Inside a walk, the walk itself handles propagation.
                if (Suspended)
                {
                    return;
                }

                UpdateTree(false);
            }
        }

        /// <summary>
        /// Gets or sets the online value when available.
        /// </summary>
        public virtual object OnlineValue
        {
            get { return this.onlineValue; }
            set
            {
                if (this.onlineValue == value)
                {
                    return;
                }

                this.onlineValue = value;
                this.FirePropertyChanged("OnlineValue");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the online value is available.
        /// </summary>
        public virtual bool OnlineValueAvailable
        {
            get { return this.onlineValueAvailable; }
            set
            {
                if (this.onlineValueAvailable == value)
                {
                    return;
                }

                this.onlineValueAvailable = value;
                this.FirePropertyChanged("OnlineValueAvailable");
            }
        }

        /// <summary>
        /// Gets or sets the text to display for the online value.
        /// </summary>
        public virtual string OnlineValueDisplayText
        {
            get
            {
                return this.onlineValueDisplayText ??
                    (this.OnlineValue == null
                        ? (this.Children.Count > 0 ? string.Empty : Resources.MergeNoValueAvailable)
                        : this.OnlineValue.ToString());
            }
            set 
            {
                if (value == string.Empty)
                {
                    value = Resources.MergeEmptyText;
                }

                if (this.onlineValueDisplayText == value)
                {
                    return;
                }

                this.onlineValueDisplayText = value;
                this.FirePropertyChanged("OnlineValueDisplayText");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the online value is selected for merge.
        /// </summary>
        public bool? OnlineValueSelected
        {
            // Online and offline selection are one stored flag. Online is its negation, and null
            // (mixed) stays null on both sides. Setting OnlineValueSelected to true stores false
            // in OfflineValueSelected.
            get { return OfflineValueSelected.HasValue ? !OfflineValueSelected : null; }
            set { this.OfflineValueSelected = value.HasValue ? !value : default(bool?); }
        }

        /// <summary>
        /// Gets or sets the parent node.
        /// </summary>
        protected MergeTreeBaseNode ParentNode { get; private set; }

        /// <summary>
        /// Static, so it is shared by every node in every tree. While one UpdateTree walk runs,
        /// selection writes on any node skip their own walk and adapter events are ignored, which
        /// keeps the walk from re-entering itself.
        /// </summary>
        internal static bool Suspended { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Computes the changes between the offline and online values.
        /// </summary>
        /// <param name="reportProgress">The report progress.</param>
        public void ComputeChanges(Action<string, int> reportProgress)
        {
            // The progress values 50 and 75 are fixed and do not reflect the share of the tree
            // processed.
            reportProgress.Invoke("Processing " + this.DisplayName, 50);
            ComputeOnlineOfflineValues();
            CheckAndSetCheckBox();

            if (CanShowDetailledDiff
                && this.DiffBuilder != null
                && this.OfflineValue != null
                && !this.OfflineValue.Equals(this.OnlineValue)
                && this.offlineValueAvailable
                && this.onlineValueAvailable)
            {
                this.DiffBuilder.BuildDifferences(GetOfflineLines(), GetOnlineLines());
                if (this.DiffBuilder.DiffCount == 0)
                {
                    // A line diff with no differences counts as unchanged. Both fields get the
                    // same value 1, which is neither null, 0 nor false, so the classification
                    // below yields None. The backing fields are written directly, so no
                    // PropertyChanged is raised.
                    this.offlineValue = 1;
                    this.onlineValue = 1;
                }
            }

            reportProgress.Invoke(this.DisplayName + " done", 75);
            // Null, int 0 and false count as "no value". Example: offline 0 and online 5 gives
            // Added. Offline 3 and online false gives Removed. Offline 3 and online 4 gives
            // Changed.
            if (IsDefault(OfflineValue))
            {
                NodeType = IsDefault(OnlineValue) ? NodeChangeType.None : NodeChangeType.Added;
            }
            else 
            {
                var value = this.OfflineValue;
                NodeType = IsDefault(OnlineValue)
                    ? NodeChangeType.Removed
                    : (value != null && value.Equals(OnlineValue)) ? NodeChangeType.None : NodeChangeType.Changed;
            }

            // Called again now that NodeType is final, because the enabled state also depends on
            // MergeHelper.ConsiderNodeForMerge(this). The first call still saw the previous
            // NodeType.
            CheckAndSetCheckBox();

            foreach (MergeTreeBaseNode child in this.GetChildren(null).OfType<MergeTreeBaseNode>())
            {
                child.ComputeChanges(reportProgress);
                // Any child still considered for merge overrides this node's own classification
                // with Changed.
                if (MergeHelper.ConsiderNodeForMerge(child))
                {
                    NodeType = NodeChangeType.Changed;
                }
            }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns>Enumerable of children</returns>
        public IEnumerable GetChildren(object parent = null)
        {
            // Children are filled lazily, once, on the first GetChildren or HasChildren call. The
            // Children property does not trigger this, so code that reads Children directly sees
            // an empty list until then.
            this.EnsureChildrenInitialized();

            return this.children.Cast<object>();
        }

        /// <summary>
        /// Gets the offline lines.
        /// </summary>
        /// <returns>The offline lines.</returns>
        public virtual IList<string> GetOfflineLines()
        {
            return EmptyLines;
        }

        /// <summary>
        /// Gets the online lines.
        /// </summary>
        /// <returns>The online lines.</returns>
        public virtual IList<string> GetOnlineLines()
        {
            return EmptyLines;
        }

        /// <summary>
        /// The HasChildren predicate is used to check if the item has any children or not. 
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns>True if node has children otherwise false</returns>
        public bool HasChildren(object parent = null)
        {
            this.EnsureChildrenInitialized();

            return this.children.Any();
        }

        /// <summary>
        /// Merges the online value.
        /// </summary>
        public virtual void MergeOnlineValue()
        {
            ReportProgress(50, this.DisplayName + " merge value");
            // The base copies only the reference. Derived nodes override this to perform the real
            // merge.
            this.OfflineValue = this.OnlineValue;
        }

        /// <summary>
        /// Merges the online values.
        /// </summary>
        public void MergeOnlineValues()
        {
            // Skipping returns before recursing, so the whole subtree is left untouched.
            if (CanNotMergeOnlineValue())
            {
                ReportProgress(100, "Processing: " + this.DisplayName + " - skipped for merge.");
                return;
            }

            ReportProgress(0, "Processing: " + this.DisplayName + " - considered for merge.");

            // Debug output is indented by tree depth. The increment sits after the early return so
            // that every increment is matched by the decrement at the end.
            Debug.IndentLevel++;
            var begin = DateTime.Now;
            MergeOnlineValue();
            ReportProgress(100, this.DisplayName + " - processed in ms: " + (DateTime.Now - begin));

            var childNodeChangeType = NodeChangeType.None;

            foreach (var x in Children)
            {
                var child = x as MergeTreeBaseNode;
                if (child != null)
                {
                    child.MergeOnlineValues();
                    if (childNodeChangeType != NodeChangeType.Changed && MergeHelper.ConsiderNodeForMerge(child))
                    {
                        childNodeChangeType = NodeChangeType.Changed;
                    }
                }

                var kinematicCompareResult = x as ComparisonResultAdapterBase;
                if (kinematicCompareResult != null)
                {
                    // Each kinematic machine adapter child is copied into the offline project by
                    // this node's command.
                    this.mergeKinematicMachinesCommand.Execute(kinematicCompareResult);
                }
            }

            // After merging, the node stays Changed only if some child is still considered for
            // merge. Comparison adapters do not affect this.
            NodeType = childNodeChangeType;
            // A fully merged node is shown as unchanged. It keeps offline selected and now
            // displays the online text.
            if (NodeType == NodeChangeType.None)
            {
                this.OfflineValueSelected = true;
                this.OfflineValueDisplayText = this.OnlineValueDisplayText;
            }

            CheckAndSetCheckBox();
            Debug.IndentLevel--;
        }

        /// <summary>
        /// Sets the default selection used when a new child is added.
        /// </summary>
        /// If only Online is available set selection to Online otherwise Offline
        public virtual void SetDefaultSelection()
        {
            // When the checkbox is disabled, the online selection below is stored as offline
            // selected, because of the rule in the OfflineValueSelected setter.
            if (this.OnlineValueAvailable && !this.OfflineValueAvailable)
            {
                this.OnlineValueSelected = true;
                return;
            }

            this.OfflineValueSelected = true;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return this.DisplayName;
        }

        /// <summary>
        /// Returns true if this node is considered for merge and has no children, otherwise false.
        /// </summary>
        /// <returns>True if this node is considered for merge and has no children, otherwise false</returns>
        public virtual bool HasChanges()
        {
            // Only leaves report changes. Parent nodes report through their children.
            return MergeHelper.ConsiderNodeForMerge(this) && !this.HasChildren(null);
        }

        /// <summary>
        /// Called when DynamicsOption changed.
        /// </summary>
        /// <param name="progress">The progress.</param>
        public virtual void OptionsChanged(global::Syritia.Components.IProgress progress)
        {
            foreach (MergeTreeBaseNode child in this.GetChildren(null).OfType<MergeTreeBaseNode>())
            {
                child.OptionsChanged(progress);
            }
        }

        #endregion Methods

        #region INotifyPropertyChanged Members

        /// <summary>
        /// justParents true means the change came from a child adapter. Only ancestors are
        /// recomputed, because pushing down would overwrite the adapter's new value.
        /// </summary>
        internal void UpdateTree(bool justParents)
        {
            Suspended = true;
            if (!justParents)
            {
                UpdateChildrenStatus();
            }

            // The root has no parent to recompute, so propagation starts from its first child.
            // That child recomputes the root from all of the root's children.
            if (this.ParentNode == null && this.Children.Any())
            {
                MergeTreeBaseNode firstOrDefault = this.Children.FirstOrDefault() as MergeTreeBaseNode;
                if (firstOrDefault != null)
                {
                    firstOrDefault.UpdateParentSelectedForMerge();
                }
            }
            else
            {
                UpdateParentSelectedForMerge();
            }

            Suspended = false;
        }

        internal void CheckAndSetCheckBox()
        {
            // The checkbox is enabled if any child node or child adapter is enabled, or this node
            // itself is considered for merge.
            var nodeIsEnabled = this
                .GetChildren(this)
                .OfType<MergeTreeBaseNode>()
                .Any(c => c.CheckBoxIsEnabled)
            || this
                .GetChildren(this)
                .OfType<ComparisonResultAdapterBase>()
                .Any(adapter => adapter.CheckBoxIsEnabled)
            || MergeHelper.ConsiderNodeForMerge(this);

            if (this.CheckBoxIsEnabled == nodeIsEnabled)
            {
                return;
            }

            // Disabling does not reset the current selection. Only later writes are forced to
            // true.
            this.CheckBoxIsEnabled = nodeIsEnabled;

            // Recursion stops at the first ancestor whose enabled state does not change.
            if (this.ParentNode != null)
            {
                this.ParentNode.CheckAndSetCheckBox();
            }
        }

        /// <summary>
        /// Descends only through children of type T, so subtrees under other child types are not
        /// visited. Union removes duplicates by Equals.
        /// </summary>
        internal IEnumerable<T> GetAllChildren<T>(ITreeModel parent)
        {
            return parent.GetChildren(null).OfType<T>().Union(
                parent.GetChildren(null).OfType<T>().SelectMany(
                    c => GetAllChildren<T>(c as ITreeModel)));
        }

        /// <summary>
        /// Only the outer adapter is added to Children and subscribed. The system data adapter is
        /// reached through AdditionalComparisonResultAdapter.
        /// </summary>
        internal void AddKinematicMachine(IComparisonResult comparisonResult)
        {
            var isKinematicCompareExpandable = KinematicMachineHelpers.IsKinematicCompareExpandable(comparisonResult);
            var kinematicCompareResult = new ComparisonResultAdapter(
                comparisonResult,
                null,
                isKinematicCompareExpandable);

            var systemDataCompareResult = new SystemDataComparisonResultAdapter(
                comparisonResult,
                kinematicCompareResult,
                isKinematicCompareExpandable);

            kinematicCompareResult.AdditionalComparisonResultAdapter.Add(systemDataCompareResult);
            Children.Add(kinematicCompareResult);
            // Subscribing lets a selection change on the adapter update this node's ancestors.
            kinematicCompareResult.PropertyChanged += this.ResultAdapter_PropertyChanged;
        }

        private static bool IsDefault(object testValue)
        {
            // Equals(0) matches only a boxed int zero. A long 0 or a double 0.0 is not treated as
            // default.
            return testValue == null || testValue.Equals(0) || testValue.Equals(false);
        }

        private static MemberInfo GetMemberInfo<TProperty>(Expression<Func<TProperty>> expression)
        {
            var unaryExpression = expression.Body as UnaryExpression;
            // A conversion wrapping the member access is unwrapped. Any other expression body
            // throws InvalidCastException.
            var body = unaryExpression == null ? (MemberExpression)expression.Body : (MemberExpression)unaryExpression.Operand;
            return body.Member;
        }

        /// <summary>
        /// Determines whether this node can not merge its online value due to a child is checked for merge
        /// or the node is checked and all its children are unchecked.
        /// </summary>
        /// <returns>
        /// True when not to merge the node otherwise false.
        /// </returns>
        protected virtual bool CanNotMergeOnlineValue()
        {
            // The node is skipped when it is not considered for merge, or is a leaf that keeps its
            // offline value. It is still merged if any child holds an enabled comparison adapter.
            // Only adapters one level below the children are inspected.
            return (!MergeHelper.ConsiderNodeForMerge(this)
                    || (this.Children.Count == 0 && this.OfflineValueSelected.GetValueOrDefault(false)))
                && !this.GetChildren(null).OfType<ITreeModel>().Any(child => child.GetChildren(null)
                     .OfType<ComparisonResultAdapterBase>().Any(c => c.CheckBoxIsEnabled));
        }

        /// <summary>
        /// Computes the online offline values.
        /// </summary>
        protected virtual void ComputeOnlineOfflineValues()
        {
            // The base node has no values of its own. Both columns show the display name.
            this.OnlineValue = this.OfflineValue = null;
            this.OnlineValueDisplayText = this.OfflineValueDisplayText = this.DisplayName;
        }

        /// <summary>
        /// Fills the children.
        /// </summary>
        protected virtual void FillChildren()
        {
        }

        /// <summary>
        /// Fires the Property Changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void FirePropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// One list is shared by every node. Adding to it would change what every node returns.
        /// </summary>
        private static readonly IList<string> EmptyLines = new List<string>(0);

        private void EnsureChildrenInitialized()
        {
            if (this.childrenInitialized)
            {
                return;
            }

            FillChildren();

            this.childrenInitialized = true;
        }

        private void ReportProgress(int value, string text)
        {
            // Does nothing when no callback is set.
            if (this.MergeManager.MergeEnvironment.ReportProgressCallback != null)
            {
                this.MergeManager.MergeEnvironment.ReportProgressCallback(this, new ProgressChangedEventArgs(value, text));
            }
        }

        /// <summary>
        /// Updates children status according to its parents modified status.
        /// </summary>
        private void UpdateChildrenStatus()
        {
            // The selection is pushed only into child nodes considered for merge. The walk still
            // descends through all of them, and every comparison adapter receives the selection.
            foreach (var item in this.Children.OfType<MergeTreeBaseNode>())
            {
                if (MergeHelper.ConsiderNodeForMerge(item))
                {
                    item.OfflineValueSelected = this.OfflineValueSelected;
                }

                item.UpdateChildrenStatus();
            }

            foreach (var item in this.Children.OfType<ComparisonResultAdapterBase>())
            {
                item.IsActualObjectSelected = this.OfflineValueSelected;
                item.UpdateTreeModel();
            }
        }

        /// <summary>
        /// Updates parent checkbox status according to its child check status.
        /// </summary>
        private void UpdateParentSelectedForMerge()
        {
            if (this.ParentNode == null)
            {
                return;
            }

            var childrenComparisonAdapterList = this.ParentNode.Children.OfType<ComparisonResultAdapterBase>().Where(c => c.CheckBoxIsEnabled).ToList();
            // A disabled node does not drive its parent's selection unless the parent also has
            // enabled comparison adapters.
            if (!childrenComparisonAdapterList.Any() && !this.CheckBoxIsEnabled)
            {
                return;
            }

            var childrenBaseNodeList = this.ParentNode.Children.OfType<MergeTreeBaseNode>().Where(c => c.CheckBoxIsEnabled).ToList();
            var parentOfflineValueSelected = this.OfflineValueSelected;

            //// Check the status of all children in a child list against the parent
            var childrenBaseNodeAllSelectedStatus = childrenBaseNodeList.Select(
                childBaseNode => childBaseNode.OfflineValueSelected == parentOfflineValueSelected
                    ? true as bool?
                    : childBaseNode.OfflineValueSelected.HasValue ? false : null).ToList();
            var checkBaseNodeAllSelectedStatus = childrenBaseNodeAllSelectedStatus.Distinct().Count() == 1 ? childrenBaseNodeAllSelectedStatus.Distinct().FirstOrDefault() : null;

            //// Check the status of all children in a child list against the parent
            var childrenComparisonAllAllSelectedStatus = childrenComparisonAdapterList.Select(
                result => result.IsActualObjectSelected == parentOfflineValueSelected
                    ? true as bool?
                    : result.IsActualObjectSelected.HasValue ? false : null).ToList();
            var comparisonAllAllSelectedStatus = childrenComparisonAllAllSelectedStatus.Distinct().Count() == 1 ? childrenComparisonAllAllSelectedStatus.Distinct().FirstOrDefault() : null;

            //// Neither the child nodes nor the comparison results share a common status
            if (!checkBaseNodeAllSelectedStatus.HasValue && !comparisonAllAllSelectedStatus.HasValue)
            {
                parentOfflineValueSelected = null;
            }
            
            //// No child nodes: the comparison results decide
            else if (!childrenBaseNodeAllSelectedStatus.Any())
            {
                // This is reached only when the adapters share one status. The parent becomes true
                // when every enabled adapter matches this node's selection and false when every
                // one differs. It is never null here.
                parentOfflineValueSelected = comparisonAllAllSelectedStatus.HasValue && comparisonAllAllSelectedStatus.Value ? true : false;
            }

            //// No comparison results: keep the status of this node
            else if (!childrenComparisonAllAllSelectedStatus.Any())
            {
                parentOfflineValueSelected = this.offlineValueSelected;
            }

            //// All is as the parent is and thus all children
            else if (checkBaseNodeAllSelectedStatus.HasValue && comparisonAllAllSelectedStatus.HasValue && checkBaseNodeAllSelectedStatus.Value == comparisonAllAllSelectedStatus.Value)
            {
                parentOfflineValueSelected = this.OfflineValueSelected;
            }

            //// Several different values
            else
            {
                parentOfflineValueSelected = null;
            }

            this.ParentNode.OfflineValueSelected = parentOfflineValueSelected;
            // Walks up to the root. UpdateTree has set Suspended, so the assignment above does not
            // start a nested walk.
            this.ParentNode.UpdateParentSelectedForMerge();
        }

        private void ResultAdapter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Suspended)
            {
                return;
            }

            var comparisonResult = sender as ComparisonResultAdapterBase;
            if (comparisonResult == null)
            {
                return;
            }

            // The name is taken from the property expression, so the comparison follows a rename
            // of IsActualObjectSelected.
            if (e.PropertyName != GetMemberInfo(() => comparisonResult.IsActualObjectSelected).Name)
            {
                return;
            }

            // Only adapters directly under this node are handled here.
            if (this.Children.All(c => c != comparisonResult))
            {
                return;
            }

            UpdateTree(true);
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Child nodes are IDisposable, so this disposes the whole subtree.
                    foreach (IDisposable disposable in Children.OfType<IDisposable>())
                    {
                        disposable.Dispose();
                    }

                    Children.Clear();

                    this.OnlineValue = null;
                    this.OfflineValue = null;
                }

                disposedValue = true;
            }
        }

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #endregion INotifyPropertyChanged Members
    }
}

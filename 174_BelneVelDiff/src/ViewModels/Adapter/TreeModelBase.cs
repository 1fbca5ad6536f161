/*
 * Base class for the diff tree's view-model nodes, tying lazily built children to a three-state
 * choice between the actual and the compare side. Children are created once by the subclass's
 * CreateChildren and reused. Selection reads are derived by GetIsActualObjectSelected, usually
 * from children with changes, while writes go through the abstract ApplyIsActualObjectSelected.
 * Notification helpers push the two selection properties down the subtree or up the parent chain,
 * and Merge and GetErrorHandler walk the same child and parent links.
 */
namespace BelneVel.Diff.ViewModels.Adapter
{
    #region Using Directives

    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Syritia.ObjectStore.DomainObjects;

    using BelneVel.Atoms;
    using BelneVel.Atoms.KinematicMachine;
    using BelneVel.CoreUtil.Windows;
    using BelneVel.Controls.TreeList;
    using BelneVel.Diff.DataContracts;
    using BelneVel.Diff.Components;

    #endregion

    /// <summary>
    ///   Model for treeview items
    /// </summary>
    public abstract class TreeModelBase : NotifyPropertyChanged, ITreeModel, IComparisonTreeNode, INavigationSupport
    {
        #region Fields

        /// <summary>
        /// Null until Children is first read; after that it holds the materialized result of
        /// CreateChildren.
        /// </summary>
        private IList<TreeModelBase> children;

        private bool isExpandable;

        /// <summary>
        /// Fallback selection that GetIsActualObjectSelected returns when no child has changes.
        /// </summary>
        private bool? isActualObjectSelected;

        #endregion

        #region Constructors

        protected TreeModelBase(TreeModelBase parent)
        {
            this.Parent = parent;
        }

        #endregion

        #region Abstract Properties

        public abstract bool HasChanges { get; }

        public abstract string DisplayName { get; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Raises change notifications for both selection properties; with recursive set, it
        /// repeats this on every descendant. Reading Children here can trigger CreateChildren.
        /// </summary>
        public virtual void Refresh(bool recursive)
        {
            this.FirePropertyChanged(() => IsActualObjectSelected);
            this.FirePropertyChanged(() => IsCompareObjectSelected);

            if (recursive)
            {
                foreach (var child in Children)
                {
                    child.Refresh(true);
                }
            }
        }

        public virtual bool ChildrenHaveChanges
        {
            get
            {
                // Recursive: a child counts if it or any of its descendants has changes, unless a
                // subclass overrides this.
                return this.Children.Any(c => c.HasChanges || c.ChildrenHaveChanges);
            }
        }

        public bool HasAnyChanges()
        {
            return this.HasChanges || this.ChildrenHaveChanges;
        }

        public IEnumerable GetChildren(object parent)
        {
            if (this.Children.Count <= 0)
            {
                this.IsExpandable = true;
            }

            return this.Children;
        }

        /// <summary>
        ///   Returns true if the object has it's own children
        /// </summary>
        /// <param name = "parent">view model object which owns the children.</param>
        /// <returns><c>true</c> if has children</returns>
        public bool HasChildren(object parent)
        {
            // A null parent yields true and an object that is not a TreeModelBase yields false;
            // otherwise the node's own HasChildren decides.
            if (parent == null)
            {
                return true;
            }
            var result = parent as TreeModelBase;
            return result != null && result.HasChildren();
        }

        public virtual object ActualObject
        {
            get
            {
                return null;
            }
        }

        public virtual object ActualValue
        {
            get
            {
                return this.ActualObject;
            }
        }

        public virtual ChangeType ChangeType
        {
            get
            {
                return ChangeType.None;
            }
        }

        public virtual bool CheckBoxIsEnabled
        {
            get
            {
                return this.HasChanges || this.ChildrenHaveChanges;
            }
        }

        public virtual object CompareObject
        {
            get
            {
                return null;
            }
        }

        public virtual object CompareValue
        {
            get
            {
                return this.CompareObject;
            }
        }

        public virtual string DisplayNameKey
        {
            get
            {
                return null;
            }
        }

        public bool? IsActualObjectSelected
        {
            get
            {
                return this.GetIsActualObjectSelected();
            }
            set
            {
                // Assigning the current value does nothing, so no notifications are raised.
                if (this.GetIsActualObjectSelected() == value)
                {
                    return;
                }

                this.ApplyIsActualObjectSelected(value);

                // true selects ActualObject and false selects CompareObject; null, the mixed
                // state, leaves SelectedObject as it was.
                if (value.HasValue)
                {
                    this.SelectedObject = value.Value ? this.ActualObject : this.CompareObject;
                }

                this.FirePropertyChanged(() => IsActualObjectSelected);
                this.FirePropertyChanged(() => IsCompareObjectSelected);
            }
        }

        public bool? IsCompareObjectSelected
        {
            get
            {
                var isActualObjectSelected = this.GetIsActualObjectSelected();
                // Always the negation of the actual-side selection, with null kept as null.
                return isActualObjectSelected.HasValue ? !isActualObjectSelected : null;
            }
            set
            {
                var oldSelection = this.GetIsActualObjectSelected();
                // Example: setting true gives newSelection false. If the actual side already reads
                // false, nothing happens; otherwise IsActualObjectSelected is set to false, which
                // raises both notifications.
                var newSelection = value.HasValue ? !value : null;
                if (oldSelection == newSelection)
                {
                    return;
                }

                newSelection = value;
                this.IsActualObjectSelected = newSelection.HasValue ? !newSelection : null;
            }
        }

        public bool IsExpandable
        {
            get
            {
                return this.isExpandable;
            }
            private set
            {
                this.isExpandable = value;
                this.FirePropertyChanged(() => IsExpandable);
            }
        }

        public TreeModelBase Parent { get; private set; }

        public virtual object SelectedObject { get; set; }

        #endregion

        #region Properties

        protected IList<TreeModelBase> Children
        {
            get
            {
                if (this.children == null)
                {
                    // ToArray runs the CreateChildren iterator once, so any side effects in it
                    // happen only on the first read, and later reads share the same list.
                    this.children = this.CreateChildren().ToArray();
                }
                return this.children;
            }
        }

        #endregion

        #region Public Methods and Operators

        public virtual IErrorHandler GetErrorHandler()
        {
            // Returns the nearest handler: this node if it implements IErrorHandler, otherwise the
            // first ancestor that does, or null past the root.
            var errorHandlerFromHierarchy = this as IErrorHandler;
            if (errorHandlerFromHierarchy != null)
            {
                //This instance is an ErrorHandler, so use it.
                return errorHandlerFromHierarchy;
            }
            if (this.Parent != null)
            {
                //Look for errorHandler at parent.
                return this.Parent.GetErrorHandler();
            }

            //There is no ErrorHandler which can be used.
            return null;
        }

        public virtual void UpdateParents()
        {
            if (this.Parent != null)
            {
                // The lambda only supplies the property names, which are the same on the parent.
                // Each ancestor up to the root is notified in turn.
                this.Parent.FirePropertyChanged(() => this.IsActualObjectSelected);
                this.Parent.FirePropertyChanged(() => this.IsCompareObjectSelected);
                this.Parent.UpdateParents();
            }
        }

        public virtual void UpdateChildren()
        {
            // Unlike UpdateParents, the notifications are raised on this node itself, so a root
            // node needs no parent.
            this.FirePropertyChanged(() => this.IsActualObjectSelected);
            this.FirePropertyChanged(() => this.IsCompareObjectSelected);
            foreach (var child in this.Children)
            {
                child.UpdateChildren();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        ///   Creates the children.
        /// </summary>
        /// <returns>The list of sub models.</returns>
        protected abstract IEnumerable<TreeModelBase> CreateChildren();

        protected virtual void MergeOverride()
        {
        }

        /// <summary>
        ///   Gets a value indicating whether this instance has children.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has children; otherwise, <c>false</c>.
        /// </returns>
        public abstract bool HasChildren();

        public void Merge()
        {
            // Pre-order, depth first: the node's own merge step runs before its children's.
            this.MergeOverride();

            foreach (var child in this.Children)
            {
                child.Merge();
            }
        }

        protected abstract void ApplyIsActualObjectSelected(bool? value);

        protected virtual bool? GetIsActualObjectSelected()
        {
            // Only children with changes take part. Example: children A (changes, true), B (no
            // changes, false) and C (changes, true) give true; if C were false or null, the result
            // would be null. With no changed child, the stored field is returned.
            var simpleEvaluationChildren = this.Children.FirstOrDefault(c => c.HasChanges);
            if (simpleEvaluationChildren == null)
            {
                return this.isActualObjectSelected;
            }

            bool? lastResult = simpleEvaluationChildren.IsActualObjectSelected;
            foreach (var child in this.Children.Where(c => c.HasChanges))
            {
                if (child.IsActualObjectSelected == null)
                {
                    return null;
                }

                if (lastResult != child.IsActualObjectSelected)
                {
                    return null;
                }
            }

            return lastResult;
        }

        protected IKinematicNode GetNode(object theObject)
        {
            var comparisonResult = theObject as IComparisonResult;
            if (comparisonResult != null)
            {
                // A comparison result is unwrapped to its actual object, or to the compare object
                // when the actual one is null.
                return GetNode(comparisonResult.ActualObject ?? comparisonResult.CompareObject);
            }

            var node = theObject as IDomainObject;
            if (node != null)
            {
                var iKinematicNode = node as IKinematicNode;
                if (iKinematicNode != null)
                {
                    return iKinematicNode;
                }

                // A domain object that is not a kinematic node is climbed through its Parent chain
                // until a kinematic node is found. Anything else, including null, ends with null.
                return GetNode(node.Parent);
            }

            return null;
        }
        #endregion
    }
}

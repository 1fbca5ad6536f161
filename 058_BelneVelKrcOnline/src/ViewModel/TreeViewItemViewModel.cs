/*
 * Base view model for nodes of a checkable, filterable tree belonging to a CellsTreeViewModel.
 * Setting IsChecked pushes a definite value down to every descendant, then each ancestor
 * recomputes its own state from its children. Each node whose check value actually changes raises
 * the tree's CheckedChanged. Expanding a node also expands its ancestors. Filter stores the filter
 * text on the whole subtree and raises IsVisible so bindings re-read visibility.
 */
using BelneVel.AtomsServices.Interfaces.OnlineCellsTree;
using BelneVel.KrcOnline.CellsTree.ViewModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace BelneVel.KrcOnline.ViewModel
{
    public abstract class TreeViewItemViewModel :
        ViewModelBase,
        IOnlineTreeItem
    {
        #region Data

        private readonly ObservableKeyedTreeItemCollection children;
        /// <summary>
        /// Starts unchecked; null means the node's children disagree.
        /// </summary>
        private bool? isChecked = false;
        private bool isExpanded;
        private bool isSelected;

        #endregion Data

        #region Constructors

        /// <summary>
        /// The tree is used unguarded by SetIsChecked whenever a check value changes.
        /// </summary>
        protected TreeViewItemViewModel(ViewModelBase parent, CellsTreeViewModel tree)
            : base(parent)
        {
            Tree = tree;
            this.children = new ObservableKeyedTreeItemCollection();
        }

        #endregion Constructors

        #region Presentation Members

        public ObservableKeyedTreeItemCollection Children
        {
            get { return this.children; }
        }

        public bool? IsChecked
        {
            get { return this.isChecked; }
            // The public setter always cascades both down to children and up to parents.
            set { SetIsChecked(value, true, true); }
        }

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                if (value != this.isExpanded)
                {
                    this.isExpanded = value;
                    OnPropertyChanged("IsExpanded");
                }

                // Expand all the way up to the root.
                if (this.isExpanded && this.TreeViewItemParent != null)
                {
                    // Runs even when the value was already true, so setting IsExpanded reasserts
                    // the whole ancestor chain; collapsing leaves parents untouched.
                    this.TreeViewItemParent.IsExpanded = true;
                }
            }
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set
            {
                if (value == this.isSelected)
                {
                    return;
                }
                this.isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Example with filter "cell": a node named "Cell01" is visible; a parent named "Robots" is
        /// visible through that child; a nameless node with no visible children is hidden. Matching
        /// ignores case.
        /// </summary>
        public virtual bool IsVisible
        {
            get
            {
                if (string.IsNullOrEmpty(this.FilterText))
                {
                    return true;
                }

                if (this.Children.Any(c => c.IsVisible))
                {
                    return true;
                }

                if (string.IsNullOrEmpty(this.Name))
                {
                    return false;
                }

                return this.Name.ToLower().Contains(this.FilterText.ToLower());
            }
        }

        #endregion Presentation Members

        public CellsTreeViewModel Tree
        {
            get;
            private set;
        }

        #region Common Members

        public abstract string Id
        {
            get;
        }

        public abstract string Key
        {
            get;
        }

        public abstract string Name
        {
            get;
            protected set;
        }

        protected string FilterText { get; private set; }

        /// <summary>
        /// Null when the parent is not a tree node, which stops upward expansion and check
        /// verification.
        /// </summary>
        private TreeViewItemViewModel TreeViewItemParent
        {
            get { return this.Parent as TreeViewItemViewModel; }
        }

        #endregion Common Members

        #region Public Methods

        /// <summary>
        /// Recurses first, so every node in the subtree raises its own IsVisible change; children
        /// must be TreeViewItemViewModel or the loop cast throws.
        /// </summary>
        public void Filter(string filterText)
        {
            this.FilterText = filterText;
            foreach (TreeViewItemViewModel child in Children)
            {
                child.Filter(filterText);
            }
            base.OnPropertyChanged("IsVisible");
        }

        public IEnumerable<IOnlineTreeItem> GetChildren()
        {
            return this.Children.Cast<IOnlineTreeItem>();
        }
        #endregion

        #region Private Methods
        private void SetIsChecked(bool? value, bool updateChildren, bool updateParent)
        {
            if (value == this.isChecked)
            {
                // Even an unchanged value asks the parent to re-verify, so a check change always
                // climbs to the topmost tree node.
                if (updateParent && this.TreeViewItemParent != null)
                {
                    this.TreeViewItemParent.VerifyCheckState();
                }
                return;
            }

            this.isChecked = value;
            // Null maps to the enum's default value.
            CheckedChangedType state = default(CheckedChangedType);
            if (this.isChecked != null)
            {
                state = this.isChecked == true ? CheckedChangedType.Checked : CheckedChangedType.Unchecked;
            }
            Tree.RaiseCheckedChanged(new CheckedChangedEventArgs(this, state));
            // Children are updated without notifying their parent one by one; the parent is
            // verified once afterwards instead. An indeterminate value is never pushed down.
            if (updateChildren && this.isChecked.HasValue)
            {
                foreach (var child in Children)
                {
                    child.SetIsChecked(this.isChecked, true, false);
                }
            }
            if (updateParent && this.TreeViewItemParent != null)
            {
                this.TreeViewItemParent.VerifyCheckState();
            }

            this.OnPropertyChanged("IsChecked");
        }

        /// <summary>
        /// Example: children true, true gives true; true, false gives null at the second child. The
        /// result is applied without touching children, and the climb continues upward.
        /// </summary>
        private void VerifyCheckState()
        {
            bool? state = null;
            for (int i = 0; i < this.Children.Count; ++i)
            {
                bool? current = this.Children[i].IsChecked;
                if (i == 0)
                {
                    state = current;
                }
                else if (state != current)
                {
                    state = null;
                    break;
                }
            }
            this.SetIsChecked(state, false, true);
        }
        #endregion

    }
}

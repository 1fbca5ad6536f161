using System.Collections.Generic;
using System.Linq.Expressions;

using BelneVel.Common.ViewModel;

namespace BelneVel.Inspection.VersionIndependent.ManagementWizard.ViewModels.Adapters
{
    /// <summary>
    /// Base for the adapter tree. Dirty state bubbles from child to parent, so a parameter edit
    /// marks its step and the step's ancestors dirty.
    /// </summary>
    public abstract class AdapterBase : PropertyChangedNotifier
    {
        #region Fields

        private bool isChildDirty;

        private readonly HashSet<AdapterBase> dirtyChildren = new HashSet<AdapterBase>();

        private bool isDirty;

        private bool isSelected;

        #endregion Fields

        /// <summary>
        /// Initializes a new instance of the AdapterBase class.
        /// </summary>
        public AdapterBase(AdapterBase parentAdapter)
        {
            this.Parent = parentAdapter;
        }

        #region Properties

        /// <summary>
        ///     Gets or sets whether the adapter or one of its children has been modified.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // An adapter counts as dirty if it was edited itself or if a child reported dirty,
                // so clearing isDirty alone does not clean it while a child stays dirty.
                return this.isDirty || this.isChildDirty;
            }

            set
            {
                if (this.isDirty == value)
                {
                    return;
                }

                this.isDirty = value;
                this.NotifyParentIsDirtyHasChanged(this.IsDirty);
            }
        }

        /// <summary>
        ///     Gets or sets the value if the item is selected within the UI.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                this.FirePropertyChanged(() => this.IsSelected);
            }
        }

        /// <summary>
        /// Gets the parentadapter
        /// </summary>
        public AdapterBase Parent { get; private set; }

        #endregion Properties

        #region Helper

        /// <summary>
        /// Receives whether any child is still dirty, so a clean report from one child does not
        /// clear isChildDirty while a sibling is still dirty.
        /// </summary>
        private void NotifyChildIsDirtyChanged(bool childIsDirty)
        {
            this.isChildDirty = childIsDirty;
            this.NotifyParentIsDirtyHasChanged(this.IsDirty);
        }

        /// <summary>
        /// The own effective state is passed upward, so a parent receives a child's combined dirty
        /// state, not just the raw flag that changed.
        /// </summary>
        private void NotifyParentIsDirtyHasChanged(bool value)
        {
            this.FirePropertyChanged(() => this.IsDirty);

            if (this.Parent != null)
            {
                if (value)
                {
                    this.Parent.dirtyChildren.Add(this);
                }
                else
                {
                    this.Parent.dirtyChildren.Remove(this);
                }

                this.Parent.NotifyChildIsDirtyChanged(this.Parent.dirtyChildren.Count > 0);
            }
        }

        #endregion Helper
    }
}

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
                this.NotifyParentIsDirtyHasChanged(value);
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
        /// Only the latest child's state is kept: a clean report from one child clears isChildDirty
        /// even if a sibling is still dirty.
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
                this.Parent.NotifyChildIsDirtyChanged(value);
            }
        }

        #endregion Helper
    }
}

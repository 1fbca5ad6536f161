using System.Collections.Generic;
using System.Linq;

using BelneVel.Atoms;
using BelneVel.Diff.DataContracts;

namespace BelneVel.Diff.ViewModels.Adapter
{
    /// <summary>
    /// ViewModel for PropertyDescriptions
    /// </summary>
    public class PropertyDescriptionViewModel : TreeModelBase
    {
        /// <summary>
        /// The display name.
        /// </summary>
        private readonly string displayName;

        /// <summary>
        /// The ResourceKey for Displayname.
        /// </summary>
        private readonly string displayNameKey;

        /// <summary>
        /// The property description tree comparison result for the value property.
        /// </summary>
        private IComparisonResult valueComparisonResult;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDescriptionViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="displayName">Name of the display.</param>
        /// <param name="propertyDescriptionTree">The IComparisonTree for comparing the PropertyDescription attributes</param>
        public PropertyDescriptionViewModel(TreeModelBase parent, string displayName, ComparisonTree propertyDescriptionTree) : this(parent, displayName, null, propertyDescriptionTree)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyDescriptionViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="displayName">The display name.</param>
        /// <param name="resourceKey">The key to the display Resource.</param>
        /// <param name="propertyDescriptionTree">The property description tree.</param>
        public PropertyDescriptionViewModel(TreeModelBase parent, string displayName, string resourceKey, ComparisonTree propertyDescriptionTree)
            : base(parent)
        {
            this.displayName = displayName;
            displayNameKey = resourceKey;
            PropertyDescriptionTree = propertyDescriptionTree;

            // The shown values come from the child result named exactly "Value"; without one both
            // sides show null.
            this.valueComparisonResult = propertyDescriptionTree.FirstOrDefault(c => Equals(c.DisplayName, "Value"));
        }

        /// <summary>
        /// Gets the actual object.
        /// </summary>
        /// <returns>The actual used object.</returns>
        public override object ActualObject
        {
            get
            {
                return this.valueComparisonResult == null ? null : this.valueComparisonResult.ActualObject;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [children have changes].
        /// </summary>
        /// <returns><c>true</c> if [children have changes]; otherwise, <c>false</c>.</returns>
        public override bool ChildrenHaveChanges
        {
            get
            {
                // Change state is taken from the wrapped tree, not from view model children,
                // because this node creates none.
                return PropertyDescriptionTree.Root.ChildrenHaveChanges;
            }
        }

        /// <summary>
        /// Gets the compare object.
        /// </summary>
        /// <value>The compare object.</value>
        public override object CompareObject
        {
            get
            {
                return this.valueComparisonResult == null ? null : this.valueComparisonResult.CompareObject;
            }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        /// <value>The display name.</value>
        public override string DisplayName
        {
            get
            {
                return this.displayName;
            }
        }

        /// <summary>
        /// Gets the display name key.
        /// </summary>
        /// <returns>The resource identifier.</returns>
        public override string DisplayNameKey
        {
            get
            {
                return this.displayNameKey;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has changes.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has changes; otherwise, <c>false</c>.
        /// </value>
        public override bool HasChanges
        {
            get
            {
                // Delegates to the tree so the checkbox reflects differences in any attribute, not
                // only Value.
                return PropertyDescriptionTree.HasChanges;
            }
        }

        /// <summary>
        /// Gets or sets the property description tree.
        /// </summary>
        /// <value>
        /// The property description tree.
        /// </value>
        public ComparisonTree PropertyDescriptionTree { get; private set; }

        #region Methods

        /// <summary>
        /// Gets a value indicating whether this instance has children.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has children; otherwise, <c>false</c>.
        /// </returns>
        public override bool HasChildren()
        {
            // Property descriptions are always leaves; their attributes are not shown as child
            // nodes.
            return false;
        }

        protected override void ApplyIsActualObjectSelected(bool? value)
        {
            // Selection is written to the wrapped tree, which is also where
            // GetIsActualObjectSelected reads it, so the two stay consistent.
            this.PropertyDescriptionTree.IsActualObjectSelected = value;
        }

        /// <summary>
        /// Creates the children.
        /// </summary>
        /// <returns>The list of sub models.</returns>
        protected override IEnumerable<TreeModelBase> CreateChildren()
        {
            yield break;
        }

        protected override bool? GetIsActualObjectSelected()
        {
            // Overrides the child-vote logic of the base class, because this node has no child
            // view models.
            return this.PropertyDescriptionTree.IsActualObjectSelected;
        }

        #endregion
    }
}

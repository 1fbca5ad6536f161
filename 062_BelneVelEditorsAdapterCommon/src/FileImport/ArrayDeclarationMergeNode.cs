namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System.Collections.Generic;
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.Editors.Resources;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Compare;
    using BelneVel.Merge.UI;

    /// <summary>
    /// Provides a node for an array declaration.
    /// </summary>
    internal class ArrayDeclarationMergeNode : DeclarationMergeNodeBase
    {
        #region Fields

        /// <summary>
        /// The variable declaration of the array.
        /// </summary>
        private readonly IVariableDeclaration variableDeclaration;

        /// <summary>
        /// Stores the child elements from the array initialization.
        /// </summary>
        private readonly List<IMergeElementDescription> dependantArrayInitializations = new List<IMergeElementDescription>();


        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayDeclarationMergeNode" /> class.
        /// </summary>
        /// <param name="element">
        /// The merge element description.
        /// </param>
        /// <exception cref="System.ArgumentOutOfRangeException">If the element is not an declaration.</exception>
        public ArrayDeclarationMergeNode([NotNull] IMergeElementDescription element)
            : base(element)
        {
            // Only elements whose relevant object is a variable declaration are accepted; any
            // other element fails fast here, so Name and ComputeChildren can rely on the field
            // being set.
            this.variableDeclaration = element.GetRelevantObject<IVariableDeclaration>();
            if (this.variableDeclaration == null)
            {
                throw new System.ArgumentOutOfRangeException(nameof(element));
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the node has children.
        /// </summary>
        /// <value><c>true</c> if the node has children; otherwise, <c>false</c>.</value>
        public override bool HasChildren
        {
            get
            {
                // Array initializations count as children even when the element itself has no
                // child elements, so the node still expands to show them.
                return this.dependantArrayInitializations.Count > 0 || this.Element.ChildElements.Count > 0;
            }
        }
        
        /// <summary>
        /// Gets the icon.
        /// </summary>
        public override object Icon => Icons.Field;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public override string Name
        {
            get
            {
                // The setter ignores assignments, so the displayed name always comes from the
                // declaration's identifier.
                return string.Format("[ArrayDeclaration] {0}", this.variableDeclaration.Identifier);
            }

            set
            {
                // Intentionally left empty.
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Computes the children of the node that correspond to array initializations.
        /// </summary>
        /// <param name="elements">
        /// All remaining elements in the merge object.
        /// </param>
        internal void ComputeChildren(List<IMergeElementDescription> elements)
        {
            // Array initializations are matched to this declaration by name, ignoring case.
            string arrayName = this.variableDeclaration.Identifier.Name;
            // A snapshot is iterated because matching elements are removed from the caller's list
            // inside the loop. Each initialization is claimed by the first declaration that scans
            // the list, and the caller sees what is left over.
            foreach (IMergeElementDescription element in elements.ToArray())
            {
                var arrayInitialization = element.GetRelevantObject<IKrlArrayInitialization>();
                if (arrayInitialization != null && string.Equals(arrayInitialization.ArrayName, arrayName, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    this.dependantArrayInitializations.Add(element);
                    elements.Remove(element);
                }
            }

            // This must run after the initializations are collected; a changed initialization
            // marks the declaration as Update even when the declaration itself is unchanged.
            this.ComputeMergeAction();
        }

        /// <summary>
        /// Creates the children of the node.
        /// </summary>
        /// <returns>All children.</returns>
        protected override IEnumerable<IMergeNode> CreateChildren()
        {
            // Value children from the base come first, followed by one node per claimed
            // initialization in list order.
            foreach (IMergeNode child in base.CreateChildren())
            {
                yield return child;
            }

            foreach (IMergeElementDescription description in this.dependantArrayInitializations)
            {
                yield return new ArrayInitializationMergeNode(description, this);
            }
        }

        /// <summary>
        /// Computes the merge action.
        /// </summary>
        private void ComputeMergeAction()
        {
            // Update is the only non-None action set here; an Add or Delete on the declaration or
            // an initialization still shows as Update at this level.
            if ((this.Element.Action != BelneVel.Krl2.Compare.MergeAction.None) || this.dependantArrayInitializations.Any(x => x.Action != BelneVel.Krl2.Compare.MergeAction.None))
            {
                this.MergeAction = BelneVel.Merge.MergeAction.Update;
                return;
            }

            this.MergeAction = BelneVel.Merge.MergeAction.None;
        }

        #endregion
    }
}

namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using BelneVel.Editors.Resources;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Compare;

    /// <summary>
    /// Provides a node for an EXT declaration.
    /// </summary>
    internal class ExtDeclarationMergeNode : DeclarationMergeNodeBase
    {
        #region Fields

        /// <summary>
        /// The external declaration (if this entry contains an external declaration).
        /// </summary>
        private readonly IKrlExternalBase extDeclaration;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExtDeclarationMergeNode" /> class.
        /// </summary>
        /// <param name="element">
        /// The merge element description.
        /// </param>
        public ExtDeclarationMergeNode(IMergeElementDescription element)
            : base(element)
        {
            // The Name getter dereferences this without a check, so the element must describe an
            // external declaration.
            this.extDeclaration = element.GetRelevantObject<IKrlExternalBase>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the node has children.
        /// </summary>
        /// <value><c>true</c> if the node has children; otherwise, <c>false</c>.</value>
        public override bool HasChildren { get; }

        /// <summary>
        /// Gets the icon.
        /// </summary>
        public override object Icon => Icons.Method;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public override string Name
        {
            get
            {
                return "[ExtDeclaration] " + this.extDeclaration.Identifier.Name;
            }

            set
            {
                // Intentionally left empty.
            }
        }

        #endregion
    }
}

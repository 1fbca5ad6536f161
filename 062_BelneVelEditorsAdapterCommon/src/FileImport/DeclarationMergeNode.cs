namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using BelneVel.Krl2.Compare;

    /// <summary>
    /// Provides a node for a global declaration.
    /// </summary>
    internal class DeclarationMergeNode : DeclarationMergeNodeBase
    {
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeclarationMergeNode" /> class.
        /// </summary>
        /// <param name="element">The merge element.</param>
        public DeclarationMergeNode(IMergeElementDescription element)
            : base(element)
        {
        }

        #endregion
        
        #region Public Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name
        {
            get
            {
                // The setter ignores assignments, so the name is always rebuilt from the element's
                // relevant object.
                return "[Declaration] " + this.Element.GetRelevantObject().ToKrl();
            }

            set
            {
                // Nothing to do.
            }
        }

        /// <summary>
        /// Gets a value indicating whether the node has children.
        /// </summary>
        /// <value><c>true</c> if the node has children; otherwise, <c>false</c>.</value>
        public override bool HasChildren
        {
            // HasChildren has only a getter and is never assigned, so it is always false and no
            // value children are created.
            get;
        }

        /// <summary>
        /// Gets the icon of the node.
        /// </summary>
        public override object Icon
        {
            // The getter-only Icon is never assigned, so it is always null.
            get;
        }

        #endregion
    }
}

namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System;

    using BelneVel.Editors.Resources;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Compare;

    /// <summary>
    /// Provides a node for an enumeration merge node.
    /// </summary>
    internal class EnumerationMergeNode : DeclarationMergeNodeBase
    {
        #region Fields

        /// <summary>
        /// The enumeration declaration (if this entry contains an enumeration declaration).
        /// </summary>
        private readonly IKrlEnumDeclaration enumDeclaration;
        
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerationMergeNode" /> class.
        /// </summary>
        /// <param name="element">
        /// The merge element description.
        /// </param>
        public EnumerationMergeNode(IMergeElementDescription element)
            : base(element)
        {
            // This is null when the element is not an enumeration declaration, and then the node
            // has no children.
            this.enumDeclaration = this.Element.GetRelevantObject<IKrlEnumDeclaration>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the node has children.
        /// </summary>
        /// <value><c>true</c> if the node has children; otherwise, <c>false</c>.</value>
        public override bool HasChildren => this.enumDeclaration != null;

        /// <summary>
        /// Gets the icon.
        /// </summary>
        public override object Icon => Icons.Enumeration;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public override string Name
        {
            get
            {
                // The null-conditional leaves just the prefix when the element has no enumeration
                // declaration.
                return "[EnumDeclaration] " + this.enumDeclaration?.Name;
            }

            set
            {
                // Intentionally left empty.
            }
        }

        #endregion

        #region Methods

        protected override NodeData ComputeData(Krl2.Document.TextDocument document, IKrlNode node)
        {
            NodeData data = base.ComputeData(document, node);
            // Only enumeration text longer than the display limit is shortened; other node types
            // pass through unchanged.
            if (node is IKrlEnumDeclaration && data.Text.Length > maximumTextLength)
            {
                return this.ComputeDisplayString(data);
            }

            return data;
        }

        private NodeData ComputeDisplayString(NodeData nodeData)
        {
            string tmpText = nodeData.Text;
            // Trailing values are dropped at the last comma and " ..." is appended until the text
            // fits. Text with no comma is cut hard at the limit, without an ellipsis.
            while (tmpText.Length > maximumTextLength)
            {
                int lastIndexOfComma = tmpText.LastIndexOf(',');
                if (lastIndexOfComma < 0)
                {
                    nodeData.Text = tmpText.Substring(0, maximumTextLength);
                    return nodeData;
                }

                // The appended " ..." has no comma, so each pass cuts at an earlier comma and the
                // loop always makes progress.
                tmpText = tmpText.Substring(0, lastIndexOfComma) + " ...";
            }

            nodeData.Text = tmpText;
            return nodeData;
        }

        #endregion
    }
}

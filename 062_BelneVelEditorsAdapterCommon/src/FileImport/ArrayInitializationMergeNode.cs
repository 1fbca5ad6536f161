namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System.Linq;

    using JetBrains.Annotations;

    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Compare;

    /// <summary>
    /// Provides a node for an array initialization.
    /// </summary>
    internal class ArrayInitializationMergeNode : DeclarationMergeNodeBase, IChildMergeNode
    {
        #region Fields

        /// <summary>
        /// The array initialization of the destination Krl file.
        /// </summary>
        private readonly IKrlArrayInitialization arrayInitialization;
        
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ArrayInitializationMergeNode" /> class.
        /// </summary>
        /// <param name="element">
        /// The merge element description.
        /// </param>
        /// <param name="parent">The parent node of this child node.</param>
        public ArrayInitializationMergeNode([NotNull] IMergeElementDescription element, ArrayDeclarationMergeNode parent)
            : base(element)
        {
            // Parent is set only after the base constructor has run, so it is still null while the
            // base computes data and highlighting.
            this.Parent = parent;
            // The name getter assumes a non-null initialization with at least one index; this
            // element must describe an array initialization.
            this.arrayInitialization = element.GetRelevantObject<IKrlArrayInitialization>();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Marks that the destination source is selected.
        /// </summary>
        /// <param name="value">
        /// Selected state of the source.
        /// </param>
        public void SetSourceSelected(bool value)
        {
            // Unlike the parent's SourceSelected setter, this does not notify the parent; the
            // caller is the parent updating its own children.
            this.Element.Enabled = value;
            this.FirePropertyChanged("SourceSelected");
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a value indicating whether the node has children.
        /// </summary>
        /// <value><c>true</c> if the node has children; otherwise, <c>false</c>.</value>
        public override bool HasChildren => false;

        /// <summary>
        /// Gets the icon.
        /// </summary>
        public override object Icon => null;

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public override string Name
        {
            get
            {
                // Only the first index is shown, so multi-dimensional initializations display
                // their first index alone.
                return string.Format("[ArrayInitialization] [{0}] {1}", this.arrayInitialization.IdentifierReference.Indices[0], this.arrayInitialization.Constant.ToKrl());
            }

            set
            {
                // Intentionally left empty.
            }
        }
        
        /// <summary>
        ///     Computes the source and target highlighting.
        /// </summary>
        /// <param name="mergeElement">The merge element description.</param>
        protected override void ComputeHighlighting(IMergeElementDescription mergeElement)
        {
            var destinationLines = new System.Collections.Generic.List<Editors.Controls.ILineHighlighting>();
            var sourceLines = new System.Collections.Generic.List<Editors.Controls.ILineHighlighting>();

            // Aggregates are expanded breadth-first into their changed members, so only leaf
            // values are highlighted and never the whole aggregate span.
            var queue = new System.Collections.Generic.Queue<IMergeElementDescription>(mergeElement.ChildElements.Where(c => c.Action != BelneVel.Krl2.Compare.MergeAction.None));
            while (queue.Count > 0)
            {
                IMergeElementDescription childElement = queue.Dequeue();
                if (childElement.GetRelevantObject<IKrlAggregate>() != null)
                {
                    foreach (IMergeElementDescription child in childElement.ChildElements.Where(c => c.Action != BelneVel.Krl2.Compare.MergeAction.None))
                    {
                        queue.Enqueue(child);
                    }

                    continue;
                }

                IKrlNode destinationElement = childElement.Destination;
                if (destinationElement != null)
                {
                    var destinationHighlighting = new Editors.Controls.LineHighlighting
                    {
                        Background = this.GetBrush(childElement.Action),
                        Column = destinationElement.Column - this.DestinationData.HighlightingOffset, // To account for trimmed ws
                        Length = destinationElement.EndColumn - destinationElement.Column
                    };

                    if (destinationHighlighting.Column + destinationHighlighting.Length - 1 <= this.DestinationText.Length)
                    {
                        destinationLines.Add(destinationHighlighting);
                    }
                }

                IKrlNode sourceElement = childElement.Source;
                if (sourceElement != null)
                {
                    var sourceHighlighting = new Editors.Controls.LineHighlighting
                    {
                        Background = this.GetBrush(childElement.Action),
                        Column = sourceElement.Column - this.SourceData.HighlightingOffset, // To account for trimmed ws
                        Length = sourceElement.EndColumn - sourceElement.Column
                    };

                    if (sourceHighlighting.Column + sourceHighlighting.Length - 1 <= this.SourceText.Length)
                    {
                        sourceLines.Add(sourceHighlighting);
                    }
                }
            }

            this.TargetHighlighting = destinationLines;
            this.SourceHighlighting = sourceLines;
        }

        #endregion
    }
}

namespace BelneVel.EditorsAdapter.Common.FileImport
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;

    using JetBrains.Annotations;

    using BelneVel.CoreUtil.Windows;
    using BelneVel.Editors.Controls;
    using BelneVel.EditorsAdapter.Common.Properties;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.Compare;
    using BelneVel.Krl2.Document;
    using BelneVel.Merge.UI;

    /// <summary>
    ///     Provides a base class for declaration merge nodes.
    /// </summary>
    internal abstract class DeclarationMergeNodeBase : NotifyPropertyChanged, IMergeNode, IParentMergeNode
    {
        #region Constants

        /// <summary>
        /// The maximum length of text to show in the grid.
        /// </summary>
        protected const int maximumTextLength = 60;

        #endregion

        #region Static Fields

        /// <summary>
        ///     Defines the default merge state.
        /// </summary>
        private static readonly MergeStatus DefaultState = new MergeStatus { IsEnabled = true };

        #endregion

        #region Fields

        /// <summary>
        ///     Holds the children.
        /// </summary>
        private IReadOnlyCollection<IMergeNode> children;

        /// <summary>
        ///     Indicates if the node is visible.
        /// </summary>
        private bool isVisible;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DeclarationMergeNodeBase" /> class.
        /// </summary>
        /// <param name="element">The merge element.</param>
        protected DeclarationMergeNodeBase([NotNull] IMergeElementDescription element)
        {
            // Nodes start visible, and the merge status is shared by every instance that does not
            // override it.
            this.isVisible = true;
            this.MergeStatus = DefaultState;

            this.Element = element;
            // The compare-layer action is cast straight into the UI enum, so both enums must keep
            // matching underlying values.
            this.MergeAction = (BelneVel.Merge.MergeAction)element.Action;

            // This is a virtual call made from the base constructor. Overrides of ComputeData,
            // ComputeHighlighting and the other Compute methods run before the derived constructor
            // body, so derived fields such as enumDeclaration are still null there.
            this.Initialize(element);
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the children.
        /// </summary>
        public IReadOnlyCollection<IMergeNode> Children
        {
            get
            {
                // Children are created on first access and cached, so later changes to the
                // element's child elements are not picked up.
                return this.children ?? (this.children = this.CreateChildren().ToList());
            }
        }

        /// <summary>
        /// Gets a value indicating whether the node has children.
        /// </summary>
        /// <value><c>true</c> if the node has children; otherwise, <c>false</c>.</value>
        public abstract bool HasChildren { get; }

        /// <summary>
        ///     Gets a value indicating whether the node is expanded.
        /// </summary>
        public bool IsExpanded { get; set; }

        /// <summary>
        ///     Gets a value indicating whether the node is selected.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the node is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }

            set
            {
                if (value == this.isVisible)
                {
                    return;
                }

                this.isVisible = value;
                this.FirePropertyChanged(() => this.IsVisible);
            }
        }

        /// <summary>
        ///     Gets the merge action.
        /// </summary>
        public BelneVel.Merge.MergeAction MergeAction { get; set; }

        /// <summary>
        /// Gets the merge status for styling the nodes.
        /// </summary>
        public virtual MergeStatus MergeStatus { get; }

        /// <summary>
        ///     Gets the parent node.
        /// </summary>
        public IMergeNode Parent { get; protected set; }
        
        /// <summary>
        /// Gets the icon.
        /// </summary>
        public abstract object Icon { get; }
        
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public abstract string Name { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether the source is selected.
        /// </summary>
        /// <value>
        ///     <c>true</c> if the source is selected; <c>false</c> if the destination is selected; <c>null</c> if a
        ///     child element determines the state.
        /// </value>
        public virtual bool? SourceSelected
        {
            get
            {
                // When any child carries a change, the selection comes from the children, and it
                // can be null when they disagree.
                if (this.Children.Any(x => x.MergeAction != BelneVel.Merge.MergeAction.None))
                {
                    return this.ComputeSelection();
                }

                // An unchanged element with no changed children always reads as destination
                // selected.
                if (this.Element.Action == BelneVel.Krl2.Compare.MergeAction.None)
                {
                    return false;
                }

                return this.Element.Enabled;
            }

            set
            {
                if (!value.HasValue)
                {
                    // Only true or false can be set; the indeterminate state exists only as a
                    // computed value.
                    throw new System.NotSupportedException("Indetermined selection is not supported");
                }

                // The order matters: the element is updated first, then the children are pushed to
                // the same value, and only then is the parent asked to recompute from the
                // children, which now reflect the new state.
                this.Element.Enabled = value.Value;
                this.UpdateChildren(value.Value);
                (this.Parent as IParentMergeNode)?.UpdateSourceSelected();
                this.FirePropertyChanged(() => this.SourceSelected);
            }
        }

        /// <summary>
        ///     Forces an <see cref="SourceSelected" /> refresh.
        /// </summary>
        void IParentMergeNode.UpdateSourceSelected()
        {
            // A mixed child state (null) is stored as not enabled on this element, while the
            // getter still reports null.
            this.Element.Enabled = this.ComputeSelection() ?? false;
            this.FirePropertyChanged(nameof(this.SourceSelected));
        }

        /// <summary>
        ///     Gets a value indicating whether the destination is available.
        /// </summary>
        public bool DestinationAvailable => this.DestinationData.ElementAvailable;

        /// <summary>
        ///     Gets the destination opacity.
        /// </summary>
        public double DestinationOpacity => this.DestinationData.ElementAvailable ? 1.0d : 0.5d;

        /// <summary>
        ///     Gets the destination text.
        /// </summary>
        public string DestinationText => this.DestinationData.Text;

        /// <summary>
        ///     Gets the merge element.
        /// </summary>
        public IMergeElementDescription Element { get; }

        /// <summary>
        ///     Gets a value indicating whether the source is available.
        /// </summary>
        public bool SourceAvailable => this.SourceData.ElementAvailable;

        /// <summary>
        ///     Gets the source highlighting lines.
        /// </summary>
        public IList<ILineHighlighting> SourceHighlighting { get; protected set; }

        /// <summary>
        ///     Gets the source opacity.
        /// </summary>
        public double SourceOpacity => this.SourceData.ElementAvailable ? 1.0d : 0.5d;

        /// <summary>
        ///     Gets the source text.
        /// </summary>
        public string SourceText => this.SourceData.Text;

        /// <summary>
        ///     Gets the target highlighting lines.
        /// </summary>
        public IList<ILineHighlighting> TargetHighlighting { get; protected set; }

        #endregion

        #region Properties

        /// <summary>
        ///     Gets or sets the destination data.
        /// </summary>
        protected NodeData DestinationData { get; set; }

        /// <summary>
        ///     Gets or sets the source data.
        /// </summary>
        protected NodeData SourceData { get; set; }

        #endregion

        #region Methods

        /// <summary>
        ///     Computes the data.
        /// </summary>
        /// <param name="document">The text document.</param>
        /// <param name="node">The Krl node.</param>
        /// <returns><see cref="NodeData" /></returns>
        protected virtual NodeData ComputeData(TextDocument document, IKrlNode node)
        {
            // This placeholder text remains when the document has no matching node, and
            // ElementAvailable stays false in that case.
            var nodeData = new NodeData { Text = Resources.DeclarationNotAvailable };
            var text = this.GetText(document, node);
            if (text != null)
            {
                nodeData.ElementAvailable = true;
                // Leading whitespace is trimmed for display and its length recorded, so highlight
                // columns can be shifted back. For example, "  DECL INT X" gives an offset of 2
                // and the text "DECL INT X".
                string trimmedText = text.TrimStart();
                nodeData.HighlightingOffset = text.Length - trimmedText.Length;
                nodeData.Text = trimmedText;
            }

            return nodeData;
        }

        /// <summary>
        ///     Computes the destination data.
        /// </summary>
        /// <returns><see cref="NodeData" /></returns>
        protected virtual NodeData ComputeDestinationData()
        {
            return this.ComputeData(this.Element.DestinationDocument, this.Element.Destination);
        }

        /// <summary>
        /// Computes the source and target highlighting.
        /// </summary>
        /// <param name="mergeElement">The merge element.</param>
        protected virtual void ComputeHighlighting(IMergeElementDescription mergeElement)
        {
            var destinationLines = new List<ILineHighlighting>();
            var sourceLines = new List<ILineHighlighting>();
            
            // Only changed child elements get a highlight, and both sides are computed
            // independently.
            foreach (IMergeElementDescription childElement in mergeElement.ChildElements.Where(c => c.Action != BelneVel.Krl2.Compare.MergeAction.None))
            {
                IKrlNode destinationElement = childElement.Destination;
                if (destinationElement != null)
                {
                    var destinationHighlighting = new LineHighlighting
                    {
                        Background = this.GetBrush(childElement.Action),
                        Column = destinationElement.Column - this.DestinationData.HighlightingOffset, // To account for trimmed ws
                        Length = destinationElement.EndColumn - destinationElement.Column
                    };

                    // Highlights that would run past the displayed text are dropped instead of
                    // clipped.
                    if (destinationHighlighting.Column + destinationHighlighting.Length - 1 <= this.DestinationText.Length)
                    {
                        destinationLines.Add(destinationHighlighting);
                    }
                }

                IKrlNode sourceElement = childElement.Source;
                if (sourceElement != null)
                {
                    var sourceHighlighting = new LineHighlighting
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

        /// <summary>
        ///     Computes the current selection state.
        /// </summary>
        /// <returns>
        ///     <c>true</c> if new child elements will be added;
        ///     <c>false</c> if child elements will be removed or no element has to be changed;
        ///     <c>null</c> if both cases are true.
        /// </returns>
        protected virtual bool? ComputeSelection()
        {
            IMergeNode[] children = this.Children.Where(x => x.MergeAction != BelneVel.Merge.MergeAction.None).ToArray();

            if (children.Length == 0)
            {
                // With no changed children, a changed element selects the source by default and an
                // unchanged one does not.
                return this.Element.Action != BelneVel.Krl2.Compare.MergeAction.None;
            }

            // Every changed child is compared with the first; any mismatch yields the
            // indeterminate null.
            bool? selection = children[0].SourceSelected;
            foreach (IMergeNode child in children)
            {
                if (child.SourceSelected != selection)
                {
                    return null;
                }
            }

            return selection;
        }

        /// <summary>
        ///     Computes the source data.
        /// </summary>
        /// <returns><see cref="NodeData" /></returns>
        protected virtual NodeData ComputeSourceData()
        {
            return this.ComputeData(this.Element.SourceDocument, this.Element.Source);
        }

        /// <summary>
        /// Creates the children of the element.
        /// </summary>
        /// <returns><see cref="IMergeNode" />s</returns>
        protected virtual IEnumerable<IMergeNode> CreateChildren()
        {
            if (!this.HasChildren)
            {
                // This guard lets derived nodes that report no children skip creating value nodes
                // altogether.
                return Enumerable.Empty<IMergeNode>();
            }

            return this.Element.ChildElements.Select(x => new ValueMergeNode(x, this));
        }

        /// <summary>
        ///     Gets the brush for the merge action.
        /// </summary>
        /// <param name="elementAction">
        ///     The merge action.
        /// </param>
        /// <returns>
        ///     The <see cref="Brush" />.
        /// </returns>
        protected Brush GetBrush(MergeAction elementAction)
        {
            // The default branch throws for any compare action that has no brush mapping.
            switch (elementAction)
            {
                case BelneVel.Krl2.Compare.MergeAction.None:
                    return Brushes.Transparent;
                case BelneVel.Krl2.Compare.MergeAction.Update:
                    return MergeBrushes.LightChangeBrush;
                case BelneVel.Krl2.Compare.MergeAction.Add:
                    return MergeBrushes.LightAddBrush;
                case BelneVel.Krl2.Compare.MergeAction.Delete:
                    return MergeBrushes.LightDeleteBrush;
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(elementAction), elementAction, null);
            }
        }

        /// <summary>
        /// Updates the children and applies the new selection value.
        /// </summary>
        /// <param name="value">The source selection value.</param>
        protected virtual void UpdateChildren(bool value)
        {
            if (!this.HasChildren)
            {
                return;
            }

            // Only changed children are updated. Children that are not IChildMergeNode become null
            // through the as cast and are skipped.
            foreach (IChildMergeNode node in this.Children.Where(x => x.MergeAction != BelneVel.Merge.MergeAction.None).Select(x => x as IChildMergeNode))
            {
                node?.SetSourceSelected(value);
            }
        }

        /// <summary>
        ///     Gets the text for node data.
        /// </summary>
        /// <param name="document">The text document.</param>
        /// <param name="node">The Krl node.</param>
        /// <returns>Text of the node or enclosing line.</returns>
        private string GetText(TextDocument document, IKrlNode node)
        {
            if (node == null)
            {
                return null;
            }

            // Display whole line when we have a declaration
            var declaration = node as IKrlDeclaration ?? node.Parent as IKrlDeclaration;
            if (declaration != null)
            {
                // The line is looked up by the declaration's line, so any other declaration on
                // that line appears in the text as well.
                return document.GetText(document.GetLineByNumber(declaration.Line));
            }

            // Any other node is shown as its regenerated KRL text, not the original file text.
            return node.ToKrl();
        }

        /// <summary>
        ///     Initializes the instance.
        /// </summary>
        /// <param name="element">The merge element.</param>
        private void Initialize(IMergeElementDescription element)
        {
            // Both sides' data must exist before highlighting, because ComputeHighlighting reads
            // their text and offsets.
            this.DestinationData = this.ComputeDestinationData();
            this.SourceData = this.ComputeSourceData();

            this.ComputeHighlighting(element);
        }

        #endregion
    }
}

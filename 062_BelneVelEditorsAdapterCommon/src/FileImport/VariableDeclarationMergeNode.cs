/*
 * Merge node for a KRL variable declaration. When the initial value is an aggregate constant, the
 * node shows value nodes as children. ComputeData cuts such a declaration's text at the first '=',
 * so the header names the variable while the values appear in the children. HasChildren also
 * requires the element to have child elements.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using BelneVel.Editors.Resources;
using BelneVel.Krl2.Compare;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Document;
using BelneVel.Merge.UI;

namespace BelneVel.EditorsAdapter.Common.FileImport
{
    internal class VariableDeclarationMergeNode : DeclarationMergeNodeBase
    {
        public VariableDeclarationMergeNode(IMergeElementDescription element)
            : base(element)
        {
            this.variableDeclaration = element.GetRelevantObject<IVariableDeclaration>();
        }

        public override bool HasChildren
            => this.Element.ChildElements.Count > 0 && this.Element.GetRelevantObject<IVariableDeclaration>()?.Constant is IKrlConstantAggregate;

        public override object Icon => Icons.Field;

        public override string Name
        {
            get => $"[VariableDeclaration] {this.variableDeclaration.Identifier}";
            set { }
        }

        protected override NodeData ComputeData([NotNull] TextDocument document, IKrlNode node)
        {
            var result = base.ComputeData(document, node);

            if (this.Element.GetRelevantObject<IVariableDeclaration>()?.Constant is IKrlConstantAggregate)
            {
                var text = result.Text;
                // For example, "DECL POS p = {X 1}" becomes "DECL POS p ", with the trailing space
                // kept. Text without '=' is left whole.
                var indexOfEqualChar = text.IndexOf('=');
                indexOfEqualChar = indexOfEqualChar < 0 ? text.Length : indexOfEqualChar;
                result.Text = text.Substring(0, indexOfEqualChar);
            }

            return result;
        }

        /// <summary>
        /// Flattens one level as an iterator. A child element that is itself an aggregate
        /// contributes its own children as value nodes, and any other child becomes a value node
        /// directly. Nothing is yielded when the constant is not an aggregate.
        /// </summary>
        protected override IEnumerable<IMergeNode> CreateChildren()
        {
            var constant = this.Element.GetRelevantObject<IVariableDeclaration>()?.Constant;
            if (constant is IKrlConstantAggregate)
            {
                foreach (var element in this.Element.ChildElements)
                {
                    var aggregate = element.GetRelevantObject<IKrlAggregate>();
                    if (aggregate != null)
                    {
                        foreach (var childElement in element.ChildElements)
                        {
                            yield return new ValueMergeNode(childElement, this);
                        }
                    }
                    else
                    {
                        yield return new ValueMergeNode(element, this);
                    }
                }
            }
        }

        private readonly IVariableDeclaration variableDeclaration;
    }
}

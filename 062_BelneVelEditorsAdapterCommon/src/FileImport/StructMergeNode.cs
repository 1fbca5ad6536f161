/*
 * Merge-tree node for a KRL struc declaration that keeps its display text short. ComputeData takes
 * the base result and, when the node is a struc declaration whose text exceeds 60 characters,
 * trims the text at comma boundaries.
 */
using JetBrains.Annotations;

using BelneVel.Editors.Resources;
using BelneVel.Krl2.Compare;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.Document;

namespace BelneVel.EditorsAdapter.Common.FileImport
{
    internal class StructMergeNode : DeclarationMergeNodeBase
    {
        public StructMergeNode(IMergeElementDescription element)
            : base(element)
        {
            this.strucDeclaration = element.GetRelevantObject<IKrlStrucDeclaration>();
        }

        /// <summary>
        /// Reports children whenever the element's relevant object is a struc declaration.
        /// </summary>
        public override bool HasChildren
            => this.Element.GetRelevantObject<IKrlStrucDeclaration>() != null;

        public override object Icon => Icons.Struc;

        public override string Name
        {
            get => $"[StrucDeclaration] {this.strucDeclaration.Identifier.Name}";
            set { }
        }

        protected override NodeData ComputeData([NotNull] TextDocument document, IKrlNode node)
        {
            var result = base.ComputeData(document, node);
            if (node is IKrlStrucDeclaration && result.Text.Length > MaxLengthStrucText)
            {
                return this.ComputeTrimmedData(result);
            }

            return result;
        }

        /// <summary>
        /// Repeatedly cuts the text at its last comma and appends " ..." until it fits in 60
        /// characters. For example, an 80-character text with its last comma at 70 becomes 74
        /// characters; the next comma back, at 40, gives 44, which fits. When no comma remains, the
        /// text is cut hard to 60 characters. The passed NodeData is modified and returned.
        /// </summary>
        private NodeData ComputeTrimmedData(NodeData nodeData)
        {
            var text = nodeData.Text;
            while (text.Length > MaxLengthStrucText)
            {
                var lastIndexOf = text.LastIndexOf(',');
                if (lastIndexOf < 0)
                {
                    nodeData.Text = text.Substring(0, MaxLengthStrucText);
                    return nodeData;
                }

                text = text.Substring(0, lastIndexOf) + " ...";
            }

            nodeData.Text = text;
            return nodeData;
        }

        private const int MaxLengthStrucText = 60;

        private readonly IKrlStrucDeclaration strucDeclaration;
    }
}

/*
 * Merge-tree node for a KRL signal declaration. It shows the signal's identifier after a fixed
 * prefix together with the signal icon. HasChildren has no setter or initializer, so it is always
 * false and the node is a leaf. The Name setter discards any value it receives.
 */
using BelneVel.Editors.Resources;
using BelneVel.Krl2.Compare;
using BelneVel.Krl2.Contracts;

namespace BelneVel.EditorsAdapter.Common.FileImport
{
    internal class SignalDeclarationMergeNode : DeclarationMergeNodeBase
    {
        public SignalDeclarationMergeNode(IMergeElementDescription element)
            : base(element)
        {
            this.signalDeclaration = element.GetRelevantObject<IKrlSignalDeclaration>();
        }

        public override bool HasChildren { get; }

        public override object Icon => Icons.Signal;

        public override string Name
        {
            get => $"[SignalDeclaration] {this.signalDeclaration.Identifier.Name}";
            set { }
        }

        private readonly IKrlSignalDeclaration signalDeclaration;
    }
}

/*
 * Tree node for a case scope. It builds its scope base with true and refuses dropped data whenever
 * the owning tree is read-only.
 */
namespace LanviTix.Programming.Editor.Ui.Nodes
{
    using System.Windows;
    using LanviTix.Programming.Editor.Ui.Controls;
    using TelveVo.Create3D;

    internal class CaseScopeTreeNode : ScopeTreeNode
    {
        public CaseScopeTreeNode(ICaseScope scope, StatementTree ownerTree)
            : base(scope, true, ownerTree)
        {
        }

        /// <summary>
        /// The cast relies on Scope being the ICaseScope given to the constructor.
        /// </summary>
        public ICaseScope CaseScope => (ICaseScope)Scope;

        public override bool CanAcceptData(IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }
    }
}

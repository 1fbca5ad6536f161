/*
 * Tree node for one branch scope of an if statement. It cannot be cloned, and it is removable
 * unless its case type is the default case. It refuses dropped data while the owning tree is
 * read-only.
 */
namespace LanviTix.Programming.Editor.Ui.Nodes
{
    using System.Windows;
    using LanviTix.Programming.Editor.Ui.Controls;
    using LanviTix.ProgrammingCore;
    using TelveVo.Create3D;
    using CaseType = LanviTix.ProgrammingCore.LanviTixCaseScopeType;

    internal sealed class IfScopeTreeNode : ScopeTreeNode
    {
        public IfScopeTreeNode(ILanviTixCaseScopeStatement scope, StatementTree ownerTree)
            : base(scope, true, ownerTree)
        {
            IsCloneable = false;
            IsRemovable = scope.CaseType != CaseType.DefaultCase;
        }

        public override bool CanAcceptData(IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }
    }
}

/*
 * Wraps one statement as a tree node. Its only rule is that drops are refused while the owning
 * tree is read-only; otherwise the base class check decides.
 */
using TelveVo.Create3D;
using TelveVo.UX.Shared;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Programs;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Editor.Ui.Controls;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal class StatementTreeNode : TreeNodeViewModel
    {
        #region Constructor

        public StatementTreeNode(IStatement statement, StatementTree ownerTree)
            : base(statement, ownerTree)
        {
        }

        public override bool CanAcceptData(System.Windows.IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        #endregion Constructor
    }
}

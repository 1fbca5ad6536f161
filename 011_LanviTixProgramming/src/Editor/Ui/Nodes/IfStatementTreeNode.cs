/*
 * Tree node for an if statement. It always builds a "Then" child and, only when the statement has
 * an else scope, an "Else" child. Drops onto the statement node itself always fail. Connecting or
 * disconnecting the source is passed on to each scope node after the base call.
 */
namespace LanviTix.Programming.Editor.Ui.Nodes
{
    using System.Windows;
    using LanviTix.Programming.Editor.Ui.Controls;
    using LanviTix.ProgrammingCore;
    using TelveVo.UX.Shared;

    internal class IfStatementTreeNode : StatementTreeNode
    {
        public IfStatementTreeNode(ILanviTixIfStatement ifStatement, StatementTree ownerTree)
            : base(ifStatement, ownerTree)
        {
            ThenScope = new IfScopeTreeNode(ifStatement.ThenScope, ownerTree)
            {
                Description = "Then"
            };

            AddChild(ThenScope, constructingSubTree: true);

            // Without an else scope, ElseScope stays null, which is why ConnectSource and
            // DisconnectSource use ?. for it.
            if (ifStatement.ElseScope != null)
            {
                ElseScope = new IfScopeTreeNode(ifStatement.ElseScope, ownerTree)
                {
                    Description = "Else"
                };

                AddChild(ElseScope, constructingSubTree: true);
            }

            IsExpanded = true;
        }

        public ScopeTreeNode ThenScope { get; }

        public ScopeTreeNode ElseScope { get; }

        public override bool CanAcceptData(IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        /// <summary>
        /// Returns false even in cases where CanAcceptData would return true.
        /// </summary>
        public override bool AcceptDrop(ITreeNode dragData, int position)
        {
            return false;
        }

        public override void ConnectSource()
        {
            base.ConnectSource();

            ThenScope.ConnectSource();
            ElseScope?.ConnectSource();
        }

        public override void DisconnectSource()
        {
            base.DisconnectSource();

            ThenScope.DisconnectSource();
            ElseScope?.DisconnectSource();
        }
    }
}

/*
 * Shows a switch statement as a node whose children are one scope node for each case, and keeps a
 * parallel list of those case nodes. Connecting and disconnecting pass on to every case node and
 * hook the switch's added, moved and removed events, which keep the children in step with the
 * model. The node starts expanded.
 */
using System.Collections.Generic;
using System.Linq;

using TelveVo.Create3D;
using TelveVo.UX.Shared;

using LanviTix.ProgrammingCore;
using LanviTix.Programming.Editor.Ui.Controls;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal class SwitchStatementTreeNode : StatementTreeNode
    {
        /// <summary>
        /// Holds the same case nodes that were added as children, so ConnectSource and
        /// DisconnectSource can reach each one.
        /// </summary>
        private readonly List<CaseScopeTreeNode> cases;

        #region Constructor

        public SwitchStatementTreeNode(ISwitchCaseStatement statement, StatementTree ownerTree)
            : base(statement, ownerTree)
        {
            cases = new List<CaseScopeTreeNode>();
            foreach (ICaseScope scope in statement.Cases)
            {
                CaseScopeTreeNode @case = new CaseScopeTreeNode(scope, ownerTree);
                cases.Add(@case);
                AddChild(@case, constructingSubTree: true);
            }

            // Always starts expanded; no cached state is consulted.
            IsExpanded = true;
        }

        #endregion Constructor

        #region Public Methods

        public System.Collections.Generic.IList<CaseScopeTreeNode> CaseScopes => cases;

        public override void ConnectSource()
        {
            base.ConnectSource();
            // The base is connected first, then each case node, and the case events are subscribed
            // last.
            cases.ForEach(it => it.ConnectSource());
            var switchStatement = Source as ISwitchCaseStatement;

            if (switchStatement != null)
            {
                switchStatement.CaseAdded += OnCaseAdded;
                switchStatement.CaseMoved += OnCaseMoved;
                switchStatement.CaseRemoved += OnCaseRemoved;
            }
        }

        public override void DisconnectSource()
        {
            // This undoes ConnectSource in reverse order: case nodes first, then the event
            // handlers, and the base last.
            cases.ForEach(it => it.DisconnectSource());
            var switchStatement = Source as ISwitchCaseStatement;

            if (switchStatement != null)
            {
                switchStatement.CaseAdded -= OnCaseAdded;
                switchStatement.CaseMoved -= OnCaseMoved;
                switchStatement.CaseRemoved -= OnCaseRemoved;
            }

            base.DisconnectSource();
        }

        public override bool CanAcceptData(System.Windows.IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        #endregion Public Methods

        #region Private Methods

        private void OnCaseAdded(object sender, CaseAddedEventArgs e)
        {
            // The label "Case" is set only on cases added after construction. The case nodes built
            // in the constructor do not set it.
            var caseScopeTreeNode = new CaseScopeTreeNode(e.CaseScope, (StatementTree)_ownerTree)
            {
                Description = "Case"
            };
            cases.Add(caseScopeTreeNode);
            caseScopeTreeNode.ConnectSource();
            // The new node is connected at once, because ConnectSource has already run for the
            // existing cases.
            AddChild(caseScopeTreeNode, constructingSubTree: true);
        }

        /// <summary>
        /// The model's old and new indices are used directly as child indices, so this relies on
        /// each case's child position matching its position in the model.
        /// </summary>
        private void OnCaseMoved(object sender, CaseMovedEventArgs e) =>
            MoveChild(System.Convert.ToInt32(e.OldIndex), System.Convert.ToInt32(e.NewIndex));

        private void OnCaseRemoved(object sender, CaseRemovedEventArgs e)
        {
            // The child is found by its Source. It is disconnected before removal and dropped from
            // the list, so later connect and disconnect calls skip it. Nothing happens when there
            // is no match.
            if (Children.FirstOrDefault(it => it.Source == e.CaseScope) is CaseScopeTreeNode node)
            {
                node.DisconnectSource();
                RemoveChild(node, false);
                cases.Remove(node);
            }
        }

        #endregion Private Methods
    }
}

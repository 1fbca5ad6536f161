/*
 * Keeps a position statement node's description current by listening for name changes on each
 * position frame the statement uses and calling UpdateDescription whenever one fires.
 */
using System.ComponentModel;
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using System.Windows;
using LanviTix.Programming.Editor.Ui.Controls;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal class PositionStatementTreeNode : StatementTreeNode
    {
        public PositionStatementTreeNode(IPositionStatement positionStatement, StatementTree ownerTree)
            : base(positionStatement, ownerTree)
        {
        }

        public IPositionStatement PositionStatement => (IPositionStatement)Source;

        public override void ConnectSource()
        {
            if (_sourceConnected)
            {
                return;
            }

            base.ConnectSource();

            // Only positions present at connect time are hooked; a change to any of their Name
            // properties refreshes this node's description.
            foreach (IPositionFrame element in PositionStatement.Positions)
            {
                element.GetProperty("Name").PropertyChanged += PositionNameChanged;
            }
        }

        public override void DisconnectSource()
        {
            if (!_sourceConnected)
            {
                return;
            }

            // Unhooking walks Positions as they are at disconnect time, and it is skipped entirely
            // when the statement is no longer valid.
            if (PositionStatement.IsValid)
            {
                foreach (IPositionFrame element in PositionStatement.Positions)
                {
                    element.GetProperty("Name").PropertyChanged -= PositionNameChanged;
                }
            }

            base.DisconnectSource();
        }

        public override bool CanAcceptData(IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        private void PositionNameChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateDescription();
        }
    }
}

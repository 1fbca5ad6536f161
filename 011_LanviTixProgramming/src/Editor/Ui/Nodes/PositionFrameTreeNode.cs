/*
 * Shows a position frame as a node whose content is the frame's name, with a fixed icon; it
 * refuses data while the owning tree is read-only.
 */
using TelveVo.Create3D;
using TelveVo.UX.Shared;
using System.Windows;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Icons;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal sealed class PositionFrameTreeNode : TreeNodeViewModel
    {
        public PositionFrameTreeNode(IPositionFrame positionFrame, StatementTree ownerTree)
            : base(positionFrame, ownerTree)
        {
        }

        public override object Content
        {
            get { return ((INamed)PositionFrame)?.Name ?? string.Empty; }

            // Content is read-only: any attempt to set it throws NotSupportedException.
            set
            {
                throw new System.NotSupportedException();
            }
        }

        public IPositionFrame PositionFrame => (IPositionFrame)Source;

        public override string Icon
        {
            get =>
                IconNames.PositionFrameProgramIcon;
        }

        public override bool CanAcceptData(IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        /// <summary>
        /// Like Content, falls back to an empty string when there is no source or no name.
        /// </summary>
        public override string ToString()
        {
            return Source?.Name ?? string.Empty;
        }
    }
}

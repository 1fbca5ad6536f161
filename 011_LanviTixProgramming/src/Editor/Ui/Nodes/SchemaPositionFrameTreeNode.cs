/*
 * Wraps a schema position frame as a node in the statement tree. It exposes the source as an
 * ISchemaPositionFrame and refuses drops while the owning tree is read-only.
 */
using TelveVo.Create3D;
using TelveVo.UX.Shared;

using LanviTix.ProgrammingCore;
using LanviTix.ProgrammingCore.Statements;
using LanviTix.Programming.Editor.Ui.Controls;
using LanviTix.Programming.Icons;

namespace LanviTix.Programming.Editor.Ui.Nodes
{
    internal class SchemaPositionFrameTreeNode : TreeNodeViewModel
    {
        #region Constructor

        public SchemaPositionFrameTreeNode(ISchemaPositionFrame frame, StatementTree ownerTree)
            : base(frame, ownerTree)
        {
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// The cast is done on Source at every read; no typed copy is stored.
        /// </summary>
        public ISchemaPositionFrame Frame => (ISchemaPositionFrame)Source;

        public override bool CanAcceptData(System.Windows.IDataObject data, int position = -1)
        {
            return !Owner.IsReadOnly && base.CanAcceptData(data, position);
        }

        #endregion Public Methods
    }
}

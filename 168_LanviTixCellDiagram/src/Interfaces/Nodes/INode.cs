/*
 * Contract for every node in the cell diagram tree: display data, icons and icon-visibility flags,
 * a lock condition, tags, context actions and a sort order, with CompareTo and Dispose coming from
 * its base interfaces.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.Interfaces.Nodes
{
    public interface INode : IComparable<INode>, IDisposable
    {
        /// <summary>
        /// NodeBase raises this through InvokeNodeChanged with a ValueEventArgs.
        /// </summary>
        event EventHandler NodeChanged;

        IEnumerable<IContextMenuCommand> Actions { get; }

        string Category { get; }

        Bitmap IconBitmap { get; }

        bool IsEnabled { get; }

        bool IsLockPadIconVisible { get; }

        bool IsRemoveIconVisible { get; }

        bool IsVisibilityIconVisible { get; }

        bool IsVisibleInCategoryView { get; }

        ILockCondition LockCondition { get; }

        string Name { get; }

        uint Order { get; }
        
        object OriginalObject { get; }

        Bitmap PreviewBitmap { get; }

        bool ShowRemoveNodeWarning { get; }

        IVisualObject VisualObject { get; }

        string SvgIconName { get; }

        IList<ITag> Tags { get; }

        void OnDeleting();
    }
}

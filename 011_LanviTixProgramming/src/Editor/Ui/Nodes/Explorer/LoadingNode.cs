/*
 * Defines a placeholder tree entry that is visible but cannot be expanded or removed and has an
 * empty icon key. It uses the owner's context menu list, asks the owner to refresh it before the
 * menu opens, and always reports itself as not active.
 */
using System.Collections;
using System.Windows.Controls;
using LanviTix.Programming.Editor.Ui.Controls;
using TelveVo.UX.Shared;

namespace LanviTix.Programming.Editor.Ui.Nodes.Explorer
{
    /// <summary>
    /// Represents a loading node.
    /// </summary>
    internal sealed class LoadingNode : TreeNodeEx
    {
        public LoadingNode(ProgramExplorer owner)
        {
            Owner = owner;
            IsLazy = false;
            IsExpandable = false;

            Content = this;
            IsVisible = true;

            IsRemovable = false;
            Icon = string.Empty;
            ContextMenu = (IList)owner.ContextMenuItems;
        }

        public ProgramExplorer Owner { get; }

        public bool IsActive => false;
        
        /// <inheritdoc />
        public override void OnContextMenuOpening(ContextMenuEventArgs e)
        {
            Owner.RefreshContextMenu();
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"Loading node";
        }
    }
}

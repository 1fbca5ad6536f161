/*
 * Base node for the cell diagram tree that supplies defaults for INode. It orders nodes by Order
 * and gathers context menu commands from every registered IContextMenuProvider. It reads a
 * category from the visual object's properties and makes the icon flags depend on whether
 * VisualObject is set. Disposing a node disposes its VisualObject; ClearSimComponent detaches the
 * object so that a later Dispose leaves it alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Caliburn.Micro;
using LanviTix.CellDiagram.Interfaces;
using LanviTix.CellDiagram.Interfaces.Nodes;
using LanviTix.Utils.LockConditions;
using TelveVo.Create3D;

namespace LanviTix.CellDiagram.Implementation
{
    public abstract class NodeBase : INode
    {
        public event EventHandler NodeChanged;

        public virtual string Name { get; protected set; } = string.Empty;

        public virtual bool IsEnabled { get; protected set; } = true;

        /// <inheritdoc />
        public int CompareTo(INode other)
        {
            if (other == null)
            {
                return -1;
            }

            if (Order > other.Order)
            {
                return 1;
            }

            if (Order < other.Order)
            {
                return -1;
            }

            return 0;
        }

        public virtual IEnumerable<IContextMenuCommand> Actions
        {
            // Builds a new list on every read by asking each provider for this node's commands, in
            // the order IoC returns the providers.
            get
            {
                var contextMenuCommands = new List<IContextMenuCommand>();
                foreach (var provider in IoC.GetAll<IContextMenuProvider>())
                {
                    contextMenuCommands.AddRange(provider.GetContextMenuCommands(this));   
                }
                return contextMenuCommands;
            }
        }

        /// <summary>
        /// Falls back to the unknown-category resource text when VisualObject is not an
        /// ISimComponent, has no Category entry, or that entry's value is null.
        /// </summary>
        public virtual string Category => GetPropertyByName("Category")?.Item2?.ToString() ?? Properties.Resource.CategoryFilterUnknown;

        public virtual bool IsVisibleInCategoryView => true;

        public virtual Bitmap IconBitmap => null;

        public virtual string SvgIconName => null;

        public virtual Bitmap PreviewBitmap => null;

        public virtual ILockCondition LockCondition => null;

        public virtual bool IsLockPadIconVisible => VisualObject != null;

        public virtual bool IsRemoveIconVisible => VisualObject != null;

        public virtual bool IsVisibilityIconVisible => VisualObject != null;

        public virtual uint Order => (uint)OrderId.Default;

        public virtual object OriginalObject => null;

        public virtual IVisualObject VisualObject { get; protected set; }
        
        /// <summary>
        /// Returns a new empty list on each read, so items added to it are not kept.
        /// </summary>
        public virtual IList<ITag> Tags => new List<ITag>();

        public virtual bool ShowRemoveNodeWarning => false;
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual void OnDeleting()
        {
        }

        /// <summary>
        /// Raises NodeChanged with the given sender rather than this, carrying value in a
        /// ValueEventArgs.
        /// </summary>
        public void InvokeNodeChanged(INode sender, string value)
        {
            NodeChanged?.Invoke(sender, new ValueEventArgs(value));
        }

        /// <summary>
        /// Dropping the reference turns the three icon flags false and keeps Dispose from disposing
        /// the component.
        /// </summary>
        internal void ClearSimComponent()
        {
            VisualObject = null;
        }

        /// <summary>
        /// A non-null VisualObject is cast to IDisposable, so it must implement that interface; a
        /// null one is skipped, and disposing is not checked.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            ((IDisposable)VisualObject)?.Dispose();
        }

        /// <summary>
        /// Finds the name/value pair whose name equals the argument; null when absent or when
        /// VisualObject is not an ISimComponent.
        /// </summary>
        private Tuple<string, object> GetPropertyByName(string category)
        {
            if (VisualObject is ISimComponent component)
            {
                return component
                    ?.PropertyNamesAndValues.FirstOrDefault(x => x.Item1 == category);
            }

            return null;
        }        
    }

    internal class ValueEventArgs : EventArgs
    {
        public ValueEventArgs(string value)
        {
            Value = value;
        }

        public string Value { get; }
    }
}

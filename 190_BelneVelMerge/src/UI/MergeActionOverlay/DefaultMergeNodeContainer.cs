/*
 * Mirrors a tree view's generated item containers as a tree of wrappers, one for each child tree
 * item whose data is a merge node. All wrappers report through a single shared callback. Each
 * wrapper listens to its merge node, its item generator and its visibility. It calls the callback
 * when the node's action or source selection changes, when its visibility changes, or when the
 * number of wrapped children changes. Generator events rebuild the child list, disposing the old
 * child wrappers first, and disposal detaches every handler recursively.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BelneVel.Merge.UI.MergeActionOverlay
{
    internal class DefaultMergeNodeContainer : IDisposable
    {
        private readonly ItemsControl itemsControl;

        /// <summary>
        /// The root may be the tree view itself, in which case Container is null. Every child
        /// wrapper has a tree item as its Container.
        /// </summary>
        public DefaultMergeNodeContainer(ItemsControl itemsControl, Action onContainersChanged)
        {
            this.itemsControl = itemsControl;
            // The callback is stored before LoadContainers runs. LoadContainers hands it to each
            // child and, when the first load finds children, already calls it during construction.
            this.onContainersChanged = onContainersChanged;

            Container = itemsControl as TreeViewItem;
            MergeNode = itemsControl.DataContext as IMergeNode;
            if (MergeNode != null)
            {
                MergeNode.PropertyChanged += OnMergeNodePropertyChanged;
            }

            childContainers = new List<DefaultMergeNodeContainer>();
            containerGenerator = itemsControl.ItemContainerGenerator;
            containerGenerator.ItemsChanged += OnItemsChanged;
            containerGenerator.StatusChanged += OnContainerStatusChanged;

            itemsControl.IsVisibleChanged += OnIsVisibleChanged;

            LoadContainers();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public IMergeNode MergeNode { get; }

        public TreeViewItem Container { get; }

        /// <summary>
        /// Walks depth-first, parent before children. A visible wrapper is yielded and then its
        /// visible descendants; a hidden one is skipped together with its whole subtree.
        /// </summary>
        public IEnumerable<DefaultMergeNodeContainer> GetVisibleChildContainers()
        {
            foreach (var itemContainer in childContainers)
            {
                if (!itemContainer.Container.IsVisible)
                {
                    continue;
                }

                yield return itemContainer;
                foreach (var container in itemContainer.GetVisibleChildContainers())
                {
                    yield return container;
                }
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (MergeNode != null)
                    {
                        MergeNode.PropertyChanged -= OnMergeNodePropertyChanged;
                    }

                    containerGenerator.ItemsChanged -= OnItemsChanged;
                    containerGenerator.StatusChanged -= OnContainerStatusChanged;


                    itemsControl.IsVisibleChanged -= OnIsVisibleChanged;

                    ClearContainerList();

                    // Dropping the callback means any event that still arrives afterwards invokes
                    // nothing.
                    onContainersChanged = null;
                }
            }

            disposed = true;
        }

        private void OnMergeNodePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IMergeNode.MergeAction):
                case nameof(IMergeNode.SourceSelected):
                    onContainersChanged?.Invoke();
                    break;
            }
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            onContainersChanged?.Invoke();
        }

        private void LoadContainers()
        {
            var oldContainerCount = childContainers.Count;

            ClearContainerList();

            for (var index = 0; index < containerGenerator.Items.Count; index++)
            {
                // Items whose container isn't generated yet return null and are skipped. The
                // reload on StatusChanged picks them up once they are generated.
                var itemContainer = containerGenerator.ContainerFromIndex(index) as TreeViewItem;
                if (itemContainer == null)
                {
                    continue;
                }

                // Items whose data is not a merge node get no wrapper, so neither they nor their
                // descendants are tracked.
                if (itemContainer.DataContext is IMergeNode)
                {
                    childContainers.Add(new DefaultMergeNodeContainer(itemContainer, onContainersChanged));
                }
            }

            // Reports any change in the number of children. A rebuild that keeps the count
            // relies on the children's own visibility or property events instead.
            if (oldContainerCount != childContainers.Count)
            {
                onContainersChanged?.Invoke();
            }
        }

        private void OnItemsChanged(object sender, ItemsChangedEventArgs e)
        {
            LoadContainers();
        }

        private void OnContainerStatusChanged(object sender, EventArgs e)
        {
            // A change in generation status rebuilds the list in the same way as an item change
            // does.
            LoadContainers();
        }

        private void ClearContainerList()
        {
            foreach (var container in childContainers)
            {
                container.Dispose();
            }
            childContainers.Clear();
        }

        private readonly ItemContainerGenerator containerGenerator;
        private readonly List<DefaultMergeNodeContainer> childContainers;
        private Action onContainersChanged;
        private bool disposed;
    }
}

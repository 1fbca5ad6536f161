/*
 * Acts as the root model of a merge tree list: it holds the top-level merge nodes and answers
 * GetChildren and HasChildren for itself, or forwards them to another ITreeModel passed as the
 * parent. AddChild raises a CollectionChanged Add event for each new node. OptionsChanged walks
 * the nodes, reporting progress through an IProgress obtained from the service provider. Dispose
 * disposes every node and empties the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using BelneVel.Controls.TreeList;
using BelneVel.ProjectMerge.MergeHelpers.TreeNodes;
using Syritia.Components;

namespace BelneVel.ProjectMerge.MergeHelpers
{
    /// <summary>
    /// Tree model holding the merge nodes.
    /// </summary>
    internal class MergeTreeModel : ITreeModel, INotifyCollectionChanged, IDisposable
    {
        private readonly IList<MergeTreeBaseNode> childNodes;
        private bool disposedValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="MergeTreeModel"/> class.
        /// </summary>
        public MergeTreeModel(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            // The capacity of 5 is only an initial size; the list grows as nodes are added.
            this.childNodes = new List<MergeTreeBaseNode>(5);
        }

        #region INotifyCollectionChanged Member

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        /// <summary>
        /// Gets the service provider.
        /// </summary>
        /// <value>The service provider.</value>
        public IServiceProvider ServiceProvider { get; private set; }

        /// <summary>
        /// tells all included merge nodes that colors might have changed
        /// </summary>
        public void OptionsChanged()
        {
            var progress = (IProgress)this.ServiceProvider.GetService(typeof(IProgress));
            // Each node is worth 10 ticks; for example, 3 nodes give 30 ticks, and each finished
            // node advances progress by 10.
            var ticks = this.childNodes.Count * 10;
            progress.Begin("Updating tree", ticks);
            try
            {
                foreach (MergeTreeBaseNode node in this.childNodes)
                {
                    node.OptionsChanged(progress);
                    progress.Progress(10, node.DisplayName + " is up to date");
                }
            }
            catch (Exception)
            {
            }

            progress.End();
        }

        /// <summary>
        /// adds a child (MergeNode) to this tree
        /// </summary>
        /// <param name="childNode">merge node to add</param>
        public void AddChild(MergeTreeBaseNode childNode)
        {
            this.childNodes.Add(childNode);
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, childNode));
        }

        public IEnumerable GetChildren(object parent)
        {
            // Only a foreign ITreeModel gets the request forwarded; null, this model or any other
            // object yields this model's own nodes.
            if (parent is ITreeModel && !(parent is MergeTreeModel))
            {
                foreach (object child in ((ITreeModel)parent).GetChildren(parent))
                {
                    yield return child;
                }
            }
            else
            {
                foreach (MergeTreeBaseNode child in this.childNodes)
                {
                    yield return child;
                }
            }
        }

        public bool HasChildren(object parent)
        {
            var childrenModel = parent as ITreeModel;
            if (childrenModel == null)
            {
                // A parent that is not a tree model has children only when it is null, the root;
                // merge nodes passed here therefore report false.
                return (parent == null);
            }

            if (parent is MergeTreeModel)
            {
                return this.childNodes.Count > 0;
            }

            return childrenModel.HasChildren(parent);
        }

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated Dispose calls do nothing after the first.
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    foreach (MergeTreeBaseNode node in this.childNodes)
                    {
                        node.Dispose();
                    }

                    this.childNodes.Clear();
                }

                this.disposedValue = true;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
        }
    }
}

/*
 * Directory node in a tree of modifications. It owns an ordered child list, links each added child
 * back to itself as parent, raises an event on each addition and can enumerate its whole subtree
 * depth first. The XML loader rebuilds trees through AddChild, so parent links are set there.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.WorkOnline.Contracts
{
    public class DirectoryModification : Modification
    {
        /// <summary>
        /// The short forms describe a directory that was not renamed, reusing the current name as
        /// the original name.
        /// </summary>
        public DirectoryModification(string currentName, string originalPath) : this(currentName, currentName, originalPath, ModificationType.None)
        {
        }

        public DirectoryModification(string currentName, string originalPath, ModificationType modificationType) : this(currentName, currentName, originalPath, modificationType)
        {
        }

        public DirectoryModification(string currentName, string originalName, string originalPath, ModificationType modificationType) : base(currentName, originalPath)
        {
            this.Children = new List<Modification>();
            
            if (currentName == null)
                throw new ArgumentNullException("currentName");

            if (originalName == null)
                throw new ArgumentNullException("originalName");

            this.OriginalName = originalName;
            this.Type = modificationType;
        }

        public event EventHandler<ModificationEventArgs> ModificationAdded;

        public IList<Modification> Children { get; private set; }

        /// <summary>
        /// The enumeration is lazy and pre-order: each child comes before its own descendants. For
        /// example, children A (a directory holding x) and B give A, x, B. Changing Children during
        /// iteration makes the list enumerator throw.
        /// </summary>
        public IEnumerable<Modification> Descendants
        {
            get
            {
                foreach (Modification modification in this.Children)
                {
                    yield return modification;

                    var directoryModification = modification as DirectoryModification;
                    if (directoryModification == null)
                        continue;

                    foreach (Modification descendant in directoryModification.Descendants)
                        yield return descendant;
                }
            }
        }

        // ReSharper disable UnusedMember.Global
        internal T AddChild<T>(T child) where T : Modification
        {
            // Parent is set before the event fires, so handlers already see the child's full
            // CurrentPath.
            child.Parent = this;
            this.Children.Add(child);

            this.RaiseModificationAdded(new ModificationEventArgs(child));
            return child;
        }

        internal void RemoveChild<T>(T child) where T : Modification
        {
            // Parent is cleared even when the child is not in this list, and no event is raised
            // here.
            child.Parent = null;

            if (this.Children.Contains(child))
                this.Children.Remove(child);
        }
        
        protected virtual void RaiseModificationAdded(ModificationEventArgs e)
        {
            EventHandler<ModificationEventArgs> eventCopy = this.ModificationAdded;
            if (eventCopy != null)
                eventCopy(this, e);
        }
    }
}

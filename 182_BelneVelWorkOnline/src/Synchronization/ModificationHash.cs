using System;
using System.Collections.Generic;
using BelneVel.WorkOnline.Contracts;
using BelneVel.WorkOnline.FileOperationsUtil;

namespace BelneVel.WorkOnline.Synchronization
{
    /// <summary>
    /// Diction encapsulating all Modification originalPaths used to increase performance
    /// </summary>
    public class ModificationHash : IModificationHash
    {
        /// <summary>
        /// Keys are lower-cased original paths, so lookups ignore case; Get throws for an unknown
        /// path, so check Contains first.
        /// </summary>
        private readonly Dictionary<string, Modification> modifications;

        private readonly DirectoryModification rootModification;

        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModificationHash"/> class
        /// </summary>
        /// <param name="modificationTree">Modification tree to hashify</param>
        public ModificationHash(IModificationTree modificationTree)
            : this(modificationTree.RootModification)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModificationHash"/> class
        /// </summary>
        /// <param name="directoryModification">Root modification of modification tree.</param>
        public ModificationHash(DirectoryModification directoryModification)
        {
            // Subscribes to ModificationAdded on every directory, so modifications added to the
            // tree later also appear in the hash.
            this.rootModification = directoryModification;
            this.modifications = this.BuildOriginalDictionary(directoryModification);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc/>
        public bool Contains(string path)
        {
            return this.modifications.ContainsKey(Normalize.ToLower(path));
        }

        /// <inheritdoc/>
        public Modification Get(string path)
        {
            return this.modifications[Normalize.ToLower(path)];
        }

        /// <inheritdoc/>
        public void Add(Modification modification)
        {
            var directoryModification = modification as DirectoryModification;

            if (directoryModification != null)
            {
                // Make sure we don't subscribe to events several times for one object
                directoryModification.ModificationAdded -= this.OnModificationAdded;
                directoryModification.ModificationAdded += this.OnModificationAdded;
            }

            var key = Normalize.ToLower(modification.OriginalPath);
            this.modifications[key] = modification;
        }

        /// <summary>
        /// Dispose the instance
        /// </summary>
        /// <param name="disposing">true if it was a call of Dispose, false if it was finalization</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    this.rootModification.ModificationAdded -= this.OnModificationAdded;
                    foreach (Modification modification in this.modifications.Values)
                    {
                        DirectoryModification dirMod = modification as DirectoryModification;

                        if (dirMod != null)
                        {
                            dirMod.ModificationAdded -= this.OnModificationAdded;
                        }
                    }
                }
            }

            // Set after a finalizer-path call too, so event handlers are then never unsubscribed.
            this.disposed = true;
        }

        private Dictionary<string, Modification> BuildOriginalDictionary(DirectoryModification modification)
        {
            Dictionary<string, Modification> dict = new Dictionary<string, Modification>();
            // Only descendants are stored; the root is subscribed but not stored.
            modification.ModificationAdded += this.OnModificationAdded;
            foreach (var descendant in modification.Descendants)
            {
                DirectoryModification directoryModification = descendant as DirectoryModification;
                if (directoryModification != null)
                {
                    directoryModification.ModificationAdded += this.OnModificationAdded;
                }

                // Paths that differ only in case overwrite each other; the last descendant wins.
                dict[Normalize.ToLower(descendant.OriginalPath)] = descendant;
            }

            return dict;
        }

        private void OnModificationAdded(object sender, ModificationEventArgs e)
        {
            // Raised by a directory in the tree; adding a directory also subscribes to it, so
            // nested additions are tracked too.
            this.Add(e.Modification);
        }
    }
}

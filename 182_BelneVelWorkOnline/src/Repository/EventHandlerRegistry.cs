/*
 * Keeps track of which handlers are registered for which path, one set per event kind, so that the
 * handlers for a changed file or directory can be looked up by its path. Seven dictionaries, one
 * per kind, map a path key to a list of handlers. Register adds to a list and Unregister removes
 * from it, dropping lists that become empty. The Get methods return the list for a path. When an
 * item is renamed, OnFileRename and OnDirectoryRename move the lists to the new path, so
 * registrations follow the item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelneVel.WorkOnline.FileOperationsUtil;

namespace BelneVel.WorkOnline.Repository
{
    public class EventHandlerRegistry
    {
        /// <summary>
        /// Each of the seven maps holds one event kind, with keys in the form Normalize.ToLower
        /// returns. Register creates a key together with its first handler, and Unregister removes
        /// a key once its list is empty.
        /// </summary>
        private readonly Dictionary<string, List<EventHandler<FileChangedEventArgs>>> fileChangedHandlers = new Dictionary<string, List<EventHandler<FileChangedEventArgs>>>();
        private readonly Dictionary<string, List<EventHandler<FileChangedEventArgs>>> fileAddedHandlers = new Dictionary<string, List<EventHandler<FileChangedEventArgs>>>();
        private readonly Dictionary<string, List<EventHandler<FileChangedEventArgs>>> fileDeletedHandlers = new Dictionary<string, List<EventHandler<FileChangedEventArgs>>>();
        private readonly Dictionary<string, List<EventHandler<FileRenamedEventArgs>>> fileRenamedHandlers = new Dictionary<string, List<EventHandler<FileRenamedEventArgs>>>();
        private readonly Dictionary<string, List<EventHandler<DirectoryRenamedEventArgs>>> directoryRenamedHandlers = new Dictionary<string, List<EventHandler<DirectoryRenamedEventArgs>>>();
        private readonly Dictionary<string, List<EventHandler<DirectoryChangedEventArgs>>> directoryDeletedHandlers = new Dictionary<string, List<EventHandler<DirectoryChangedEventArgs>>>();
        private readonly Dictionary<string, List<EventHandler<DirectoryChangedEventArgs>>> directoryAddedHandlers = new Dictionary<string, List<EventHandler<DirectoryChangedEventArgs>>>();

        /// <summary>
        /// Every change of the dictionaries (register, renames, unregister) takes this lock;
        /// lookups read them without it.
        /// </summary>
        private readonly object handlersLock = new object();

        /// <summary>
        /// Each Get method normalizes the path the same way Register does, so a lookup meets the
        /// stored key whatever form the caller passes. GetHandlers describes what comes back.
        /// </summary>
        internal IList<EventHandler<FileChangedEventArgs>> GetFileChangedHandlers(string absolutePath)
        {
            return GetHandlers(fileChangedHandlers, absolutePath);
        }

        internal IList<EventHandler<FileChangedEventArgs>> GetFileDeletedHandlers(string absolutePath)
        {
            return GetHandlers(fileDeletedHandlers, absolutePath);
        }

        internal IList<EventHandler<FileRenamedEventArgs>> GetFileRenamedHandlers(string absolutePath)
        {
            return GetHandlers(fileRenamedHandlers, absolutePath);
        }

        internal IList<EventHandler<FileChangedEventArgs>> GetFileAddedHandlers(string absolutePath)
        {
            return GetHandlers(fileAddedHandlers, absolutePath);
        }

        internal IList<EventHandler<DirectoryChangedEventArgs>> GetDirectoryAddedHandlers(string absolutePath)
        {
            return GetHandlers(directoryAddedHandlers, absolutePath);
        }

        internal IList<EventHandler<DirectoryRenamedEventArgs>> GetDirectoryRenamedHandlers(string absolutePath)
        {
            return GetHandlers(directoryRenamedHandlers, absolutePath);
        }

        internal IList<EventHandler<DirectoryChangedEventArgs>> GetDirectoryDeletedHandlers(string absolutePath)
        {
            return GetHandlers(directoryDeletedHandlers, absolutePath);
        }

        /// <summary>
        /// Runs all seven maps through AdjustFileHandlers inside one lock. Handlers for the renamed
        /// directory and for keys below it then move together, and a concurrent Register or
        /// Unregister waits until every map is updated.
        /// </summary>
        internal void OnDirectoryRename(string oldFullPath, string newFullPath)
        {
            // Both paths are normalized like the stored keys; otherwise the prefix match in
            // AdjustFileHandlers would compare unlike forms.
            var oldPath = Normalize.ToLower(oldFullPath);
            var newPath = Normalize.ToLower(newFullPath);

            lock (handlersLock)
            {
            AdjustFileHandlers(fileChangedHandlers, oldPath, newPath);
            AdjustFileHandlers(fileDeletedHandlers, oldPath, newPath);
            AdjustFileHandlers(fileRenamedHandlers, oldPath, newPath);
            AdjustFileHandlers(directoryRenamedHandlers, oldPath, newPath);
            AdjustFileHandlers(directoryDeletedHandlers, oldPath, newPath);
            AdjustFileHandlers(fileAddedHandlers, oldPath, newPath);
            AdjustFileHandlers(directoryAddedHandlers, oldPath, newPath);
            }
        }

        /// <summary>
        /// Moves the lists of three maps (renamed, deleted and changed) from the old key to the new
        /// one. A map without the old key is left alone, and indexer assignment replaces any list
        /// already stored under the new key.
        /// </summary>
        internal void OnFileRename(string oldFullPath, string fullPath)
        {
            var oldPath = Normalize.ToLower(oldFullPath);
            var newPath = Normalize.ToLower(fullPath);

            lock (handlersLock)
            {
            if (fileRenamedHandlers.ContainsKey(oldPath))
            {
                var handlers = fileRenamedHandlers[oldPath];
                fileRenamedHandlers.Remove(oldPath);
                fileRenamedHandlers[newPath] = handlers;
            }
            if (fileDeletedHandlers.ContainsKey(oldPath))
            {
                var handlers = fileDeletedHandlers[oldPath];
                fileDeletedHandlers.Remove(oldPath);
                fileDeletedHandlers[newPath] = handlers;
            }
            if (fileChangedHandlers.ContainsKey(oldPath))
            {
                var handlers = fileChangedHandlers[oldPath];
                fileChangedHandlers.Remove(oldPath);
                fileChangedHandlers[newPath] = handlers;
            }
            }
        }

        /// <summary>
        /// Rekeys every entry for which FileOperation.EqualsOrStartsWith matches its key against
        /// the old directory path. The matching keys are copied with ToList first, because the loop
        /// removes and adds keys, and changing a Dictionary while enumerating its Keys throws
        /// InvalidOperationException.
        /// </summary>
        private void AdjustFileHandlers<T>(Dictionary<string, List<EventHandler<T>>> handlers, 
            string oldFullPath, string newFullPath) where T : EventArgs
        {
            var affectedKeys = handlers.Keys.Where(path => FileOperation.EqualsOrStartsWith(path, oldFullPath)).ToList();
            foreach (var path in affectedKeys)
            {
                var handler = handlers[path];
                handlers.Remove(path);
                // string.Replace swaps the old directory path for the new one. For example, with
                // old c:\docs and new c:\work, the key c:\docs\a.txt becomes c:\work\a.txt.
                var newPath = path.Replace(oldFullPath, newFullPath);
                handlers[newPath] = handler;
            }
        }

        /// <summary>
        /// Returns the list stored in the map itself, so a later Register or Unregister on the same
        /// path changes what the caller holds. For an unknown path it returns a new empty list that
        /// is not stored, so adding to it registers nothing.
        /// </summary>
        private IList<EventHandler<T>> GetHandlers<T>(Dictionary<string, List<EventHandler<T>>> all, string absolutePath) where T : EventArgs
        {
            List<EventHandler<T>> handlers;
            if (all.TryGetValue(Normalize.ToLower(absolutePath), out handlers))
            {
                return handlers;
            }
            return new List<EventHandler<T>>();
        }

        internal void RegisterFileChangedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            Register(fileChangedHandlers, fullPath, eventHandler);
        }

        internal void RegisterFileDeletedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            Register(fileDeletedHandlers, fullPath, eventHandler);
        }

        internal void RegisterFileRenamedHandler(string fullPath, EventHandler<FileRenamedEventArgs> eventHandler)
        {
            Register(fileRenamedHandlers, fullPath, eventHandler);
        }

        internal void RegisterDirectoryRenamedHandler(string fullPath, EventHandler<DirectoryRenamedEventArgs> eventHandler)
        {
            Register(directoryRenamedHandlers, fullPath, eventHandler);
        }

        internal void RegisterDirectoryDeletedHandler(string fullPath, EventHandler<DirectoryChangedEventArgs> eventHandler)
        {
            Register(directoryDeletedHandlers, fullPath, eventHandler);
        }

        internal void RegisterFileAddedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            Register(fileAddedHandlers, fullPath, eventHandler);
        }

        internal void RegisterDirectoryAddedHandler(string fullPath, EventHandler<DirectoryChangedEventArgs> eventHandler)
        {
            Register(directoryAddedHandlers, fullPath, eventHandler);
        }

        /// <summary>
        /// Throws ArgumentNullException before any normalizing or locking when fullPath is null. A
        /// path's list is created on its first registration. A handler added twice is stored twice
        /// and then needs two Unregister calls, because List.Remove takes out one occurrence.
        /// </summary>
        private void Register<T>(Dictionary<string, List<EventHandler<T>>> handlers, string fullPath, EventHandler<T> eventHandler) where T : EventArgs
        {
            if (fullPath == null)
            {
                throw new ArgumentNullException("fullPath");
            }

            var path = Normalize.ToLower(fullPath);
            lock (handlersLock)
            {   
                if (!handlers.ContainsKey(path))
                {
                    handlers[path] = new List<EventHandler<T>>();
                }
                handlers[path].Add(eventHandler);
            }
        }

        internal void UnregisterFileChangedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            Unregister(fileChangedHandlers, fullPath, eventHandler);
        }

        internal void UnregisterFileDeletedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            Unregister(fileDeletedHandlers, fullPath, eventHandler);
        }

        internal void UnregisterRenamedHandler(string fullPath, EventHandler<FileRenamedEventArgs> eventHandler)
        {
            Unregister(fileRenamedHandlers, fullPath, eventHandler);
        }

        internal void UnregisterDirectoryRenamedHandler(string fullPath, EventHandler<DirectoryRenamedEventArgs> eventHandler)
        {
            Unregister(directoryRenamedHandlers, fullPath, eventHandler);
        }

        internal void UnregisterDirectoryDeletedHandler(string fullPath, EventHandler<DirectoryChangedEventArgs> eventHandler)
        {
            Unregister(directoryDeletedHandlers, fullPath, eventHandler);
        }

        internal void UnregisterFileAddedHandler(string fullPath, EventHandler<FileChangedEventArgs> eventHandler)
        {
            Unregister(fileAddedHandlers, fullPath, eventHandler);
        }

        internal void UnregisterDirectoryAddedHandler(string fullPath, EventHandler<DirectoryChangedEventArgs> eventHandler)
        {
            Unregister(directoryAddedHandlers, fullPath, eventHandler);
        }

        /// <summary>
        /// Removes one occurrence of the handler from the path's list. An unknown path or handler
        /// leaves the maps unchanged. Once the list is empty, its key is removed, so later lookups
        /// get a fresh empty list and the rename methods have no entry to move.
        /// </summary>
        private void Unregister<T>(Dictionary<string, List<EventHandler<T>>> allHandlers, string fullPath, EventHandler<T> eventHandler) where T : EventArgs
        {
            var path = Normalize.ToLower(fullPath);
            lock (handlersLock)
            {
            if (allHandlers.ContainsKey(path))
            {
                var handlers = allHandlers[path];
                handlers.Remove(eventHandler);
                if (!handlers.Any())
                {
                    allHandlers.Remove(path);
                }
            }
            }
        }
    }
}

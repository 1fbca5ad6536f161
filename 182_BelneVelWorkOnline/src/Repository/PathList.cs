using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BelneVel.WorkOnline.FileOperationsUtil;

namespace BelneVel.WorkOnline.Repository
{
    /// <summary>Represents a list of frequently requested file system paths for caching to provide high performance file system operations.</summary>
    public class PathList : ICollection<string>
    {
        private readonly object pathLock = new object();

        /// <summary>Initializes a new instance of the <see cref="T:System.Collections.Generic.HashSet`1" /> class that uses the specified <paramref name="initialPaths" />.</summary>
        /// <param name="initialPaths">Initial collection of paths in the path list.</param>
        public PathList(IEnumerable<string> initialPaths)
        {
            // Duplicate initial paths are collapsed by the set; comparison uses the default string
            // comparer, so case matters.
            this.paths = new HashSet<string>(initialPaths);
        }

        /// <summary>Initializes a new instance of the <see cref="T:System.Collections.Generic.HashSet`1" /> class.</summary>
        public PathList()
        {
            this.paths = new HashSet<string>();
        }

        /// <summary>Adds a path to the path list.</summary>
        /// <param name="path">Path to add to the path list.</param>
        public void Add(string path)
        {
            lock (this.pathLock)
            {
                // HashSet.Add already ignores duplicates, so this check does not change the
                // result.
                if (!this.paths.Contains(path)) { this.paths.Add(path); }
            }
        }

        /// <summary>Clears whole path list.</summary>
        public void Clear()
        {
            lock (this.pathLock)
            {
                this.paths.Clear();
            }
        }

        /// <summary>Check whether if given path is already in path list.</summary>
        /// <param name="path">Path to check if already in path list.</param>
        /// <returns>True if path is already in path list otherwise false.</returns>
        public bool Contains(string path)
        {
            lock (this.pathLock)
            {
                return this.paths.Contains(path);
            }
        }

        /// <summary>Copies path list to path array</summary>
        /// <param name="array">Array to copy path list to.</param>
        /// <param name="arrayIndex">Index where path list will be copied to.</param>
        public void CopyTo(string[] array, int arrayIndex)
        {
            lock (this.pathLock)
            {
                this.paths.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>Path list item count.</summary>
        public int Count
        {
            get
            {
                lock (this.pathLock)
                {
                    return this.paths.Count;
                }
            }
        }

        /// <summary>Always returns false.</summary>
        public bool IsReadOnly { get { return false; } }

        /// <summary>Removes given path from path list.</summary>
        /// <param name="path">Path to remove from path list.</param>
        /// <returns>True if path was removed otherwise false.</returns>
        public bool Remove(string path)
        {
            lock (this.pathLock)
            {
                return this.paths.Remove(path);
            }
        }

        /// <summary>Returns path list enumerator.</summary>
        /// <returns>Path list enumerator.</returns>
        public IEnumerator<string> GetEnumerator()
        {
            lock (this.pathLock)
            {
                // The enumerator walks a copy taken under the lock, so changes made by another
                // thread during enumeration do not affect it.
                return new List<string>(this.paths).GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>Replaces path in path list with new path.</summary>
        /// <param name="oldPath">Path to replace in path list.</param>
        /// <param name="fullPath">New path value.</param>
        public void Rename(string oldPath, string fullPath)
        {
            // The old prefix is cut by length, e.g. renaming C:\a to C:\bb turns C:\a\x.txt into
            // C:\bb\x.txt.
            int pathLength = oldPath.Length;
            lock (this.pathLock)
            {
                // Items are collected into a list first, because the set cannot be changed while
                // it is being enumerated.
                List<string> itemsToVisit = this.paths.Where(p => FileOperation.EqualsOrStartsWith(p, oldPath)).ToList();
                foreach (string item in itemsToVisit)
                {
                    this.paths.Remove(item);
                    string commonSubPath = item.Substring(pathLength);
                    string newPath = fullPath + commonSubPath;
                    this.paths.Add(newPath);
                }
            }
        }

        /// <summary>
        /// This initializer runs before each constructor body, and the constructor then replaces
        /// the set with a new one.
        /// </summary>
        private readonly HashSet<string> paths = new HashSet<string>();
    }
}

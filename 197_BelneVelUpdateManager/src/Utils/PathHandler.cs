/*
 * Wraps System.IO.Path behind IPath and adds a comparison of two paths.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace BelneVel.UpdateManager.Utils
{
    public class PathHandler : IPath
    {
        public string Combine(string firstPath, string secondPath)
        {
            return Path.Combine(firstPath, secondPath);
        }

        public string Combine(params string[] paths)
        {
            return Path.Combine(paths);
        }

        public string GetFileNameWithoutExtension(string @file)
        {
            return Path.GetFileNameWithoutExtension(file);
        }

        public string GetFullPath(string path)
        {
            return Path.GetFullPath(path);
        }

        /// <summary>
        /// Compares the full paths by exact, case-sensitive string equality. So "a\..\b" and "b"
        /// match after normalization, but names that differ only in letter case do not. Any
        /// exception from GetFullPath, for example on null or invalid input, makes the result
        /// false.
        /// </summary>
        public bool PathEquals(string path1, string path2)
        {
            try
            {
                return (GetFullPath(path1) == GetFullPath(path2));
            }
            catch(Exception)
            {
                //will thrown if paths has no access.
                return false;
            }
        }

        public string GetExtension(string fullName)
        {
            return Path.GetExtension(fullName);
        }
    }
}

/*
 * Implements the repository filter as a pass-through: initialization ignores its parameters, and
 * both filter methods return the given sequences unchanged, so every file and directory is kept.
 */
using System;
using System.Collections.Generic;
using BelneVel.WorkOnline.Contracts;
namespace BelneVel.WorkOnline
{
    public class NullFilter : IRepositoryFilter
    {
        public void Initialize(string parameterName, string parameterValue)
        {
        }

        public IEnumerable<T> FilterFiles<T>(IEnumerable<T> files, Func<T, string> pathSelector)
        {
            return files;
        }

        public IEnumerable<T> FilterDirectories<T>(IEnumerable<T> directories, Func<T, string> pathSelector)
        {
            return directories;
        }
    }
}

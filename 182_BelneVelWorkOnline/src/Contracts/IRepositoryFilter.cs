/*
 * Filters files or directories of any item type through a path selector, configured by one named
 * parameter through Initialize.
 */
using System;
using System.Collections.Generic;

namespace BelneVel.WorkOnline.Contracts
{
    public interface IRepositoryFilter
    {
        IEnumerable<T> FilterDirectories<T>(IEnumerable<T> directories, Func<T, string> pathSelector);
        IEnumerable<T> FilterFiles<T>(IEnumerable<T> files, Func<T, string> pathSelector);
        void Initialize(string parameterName, string parameterValue);
    }
}

#region Using Directives

using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using BelneVel.WorkOnline.Contracts;

#endregion

namespace BelneVel.WorkOnline
{
    /// <summary>
    /// Filters files and directories with regular expressions.
    /// Expressions fo both systems will be compiled 
    /// when they are added to improve the performance of the filtering.
    /// </summary>
    public class RegexFilter : IRepositoryFilter
    {
        #region Properties

        /// <summary>
        /// Processes the directory filters.
        /// </summary>
        internal IList<Regex> DirectoryExpressions
        {
            get { return this.directoryExpressions; }
        }

        /// <summary>
        /// Processes the file filters.
        /// </summary>
        internal IList<Regex> FileExpressions
        {
            get { return this.fileExpressions; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Stores all directory expressions that should be used to filter.
        /// </summary>
        private readonly IList<Regex> directoryExpressions = new List<Regex>();

        /// <summary>
        /// Stores all file expressions that should be used to filter.
        /// </summary>
        private readonly IList<Regex> fileExpressions = new List<Regex>();

        #endregion

        #region Interface Implementations

        /// <summary>
        /// Filters the given directories.
        /// </summary>
        /// <param name="directories">The directories to filter.</param>
        /// <param name="pathSelector"></param>
        /// <returns>The filtered directories.</returns>
        public IEnumerable<T> FilterDirectories<T>(IEnumerable<T> directories, Func<T, string> pathSelector)
        {
            // With no DirectoryPattern registered, the expression list is empty and no directory
            // passes.
            return this.GetMatching(directories, pathSelector, this.directoryExpressions);
        }

        /// <summary>
        /// Filters the given files.
        /// </summary>
        /// <param name="files">The files to filter.</param>
        /// <param name="pathSelector"></param>
        /// <returns>The filtered files.</returns>
        public IEnumerable<T> FilterFiles<T>(IEnumerable<T> files, Func<T, string> pathSelector)
        {
            return this.GetMatching(files, pathSelector, this.fileExpressions);
        }

        /// <summary>
        /// Initializes a RegexFilter instance. 
        /// </summary>
        /// <param name="parameterName"></param>
        /// <param name="parameterValue"></param>
        /// <exception cref="System.ArgumentException">
        /// Thrown when parameterName was unknown. Valid parameter names are FilePattern and DirectoryPattern.
        /// </exception>
        public void Initialize(string parameterName, string parameterValue)
        {
            // The pattern is compiled before the name is checked, so invalid regex text throws
            // even when the parameter name is unknown.
            var expr = new Regex(parameterValue, RegexOptions.Compiled);

            // Names are compared in the current culture, ignoring case, so "filepattern" is
            // accepted too.
            if (string.Equals(parameterName, "FilePattern", StringComparison.CurrentCultureIgnoreCase))
                this.fileExpressions.Add(expr);
            else if (string.Equals(parameterName, "DirectoryPattern", StringComparison.CurrentCultureIgnoreCase))
                this.directoryExpressions.Add(expr);
            else
            {
                throw new ArgumentException("Unknown parameter name " + parameterName + ". Valid names are FilePattern or DirectoryPattern.");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns all path objects which are filtered by any of the expressions.
        /// </summary>
        private IEnumerable<T> GetMatching<T>
            (
                IEnumerable<T> pathObjects,
                Func<T, string> pathSelector,
                IList<Regex> expressions
            )
        {
            foreach (T pathObject in pathObjects)
            {
                string path = pathSelector(pathObject);
                // Expressions are combined with OR: an item is yielded once, on its first matching
                // expression.
                foreach (Regex expr in expressions)
                {
                    if (expr.IsMatch(path))
                    {
                        yield return pathObject;
                        // The break stops the same item from being yielded again when several
                        // expressions match it.
                        break;
                    }
                }
            }
        }

        #endregion
    }
}

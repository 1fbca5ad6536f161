using System;
using System.Diagnostics.CodeAnalysis;

using BelneVel.CoreUtil.Logging;

namespace BelneVel.ProjectGenerator
{
    /// <summary>
    ///     Parses a BSI'ish file into several DataStructures
    /// </summary>
    public interface IBsiParser
    {
        /// <summary>
        ///     Parses a file to its corresponding data structure
        /// </summary>
        /// <typeparam name="T">Type of the datastructre expected by the user</typeparam>
        /// <param name="fileName">The filename to parse</param>
        /// <returns>The parsed file or null if no suitable type was found</returns>
        T Parse<T>(string fileName) where T : class;
    }
}

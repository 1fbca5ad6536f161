using System;
using BelneVel.Krl2.Contracts;
using System.Collections.Generic;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// A source file adds lookup of its functions by name or by line on top of the shared file
    /// contract.
    /// </summary>
    public interface ISourceFile : IKrlFile
    {
        /// <summary>
        /// Gets the specified sub.
        /// </summary>
        /// <param name="name">The name.</param>
        Function GetFunction(String name);

        /// <summary>
        /// Gets the function in line.
        /// </summary>
        /// <param name="lineNumber">The line number.</param>
        IKrlFunction GetFunction(Int32 lineNumber);

        /// <summary>
        /// Gets the main function.
        /// </summary>
        /// <value>
        /// The main function.
        /// </value>
        IKrlFunction MainFunction
        {
            // The main function is returned as the interface type, while name lookup and
            // enumeration return the concrete Function.
            get;
        }

        /// <summary>
        /// Gets all functions in this file.
        /// </summary>
        /// <returns>
        /// All functions.
        /// </returns>
        IEnumerable<Function> GetFunctions();
    }
}

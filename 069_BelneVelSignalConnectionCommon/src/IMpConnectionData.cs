using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Syritia.SignalConnection;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes the access to the variables of a multiprog project.
    /// </summary>
    public interface IMpConnectionData
    {
        /// <summary>
        /// Raised when the nodes have been changed.
        /// </summary>
        event EventHandler NodesChanged;

		/// <summary>
		/// Raised when the variables have been changed.
		/// </summary>
		event EventHandler VariablesChanged;

        /// <summary>
        /// Raised when a variable of the project is renamed.
        /// </summary>
        event EventHandler<MpVariableRenamedEventArgs> VariableRenamed;

        /// <summary>
        /// Gets a value indicating whether the project data are loaded and available.
        /// </summary>
        bool IsLoaded { get; }

        /// <summary>
        /// Gets the connection mode used.
        /// </summary>
        MpConnectionMode ConnectionMode { get; }

        /// <summary>
        /// Gets the project.
        /// </summary>
        IMpProjectData Project { get; }

        /// <summary>
        /// Gets the available root nodes.
        /// </summary>
        IEnumerable<ITreeItem> Nodes { get; }

        /// <summary>
        /// Gets all nodes.
        /// </summary>
        IEnumerable<IMpNode> AllNodes { get; }

        /// <summary>
        /// Gets all variables indexed by their full names.
        /// </summary>
        IDictionary<string, IMpVariable> AllVariables { get; }

        /// <summary>
        /// Gets a variable with the full name given.
        /// </summary>
        /// <param name="fullName">Full name of the variable.</param>
        /// <returns>The variable if found.</returns>
        IMpVariable GetVariable(string fullName);

        /// <summary>
        /// Gets the node a variable belongs to.
        /// </summary>
        /// <param name="variableFullName">Full name of the variable.</param>
        /// <returns>The node if found.</returns>
        IMpNode GetNode(string variableFullName);

        /// <summary>
        /// Waits until the variables have been read.
        /// </summary>
        /// <param name="progressPercentReporter">Method that reports the progress in percentage values.</param>
        void WaitForLoaded([SuppressMessage("Microsoft.Design", "CA1030", Justification = "No need for speciality")] Action<double> progressPercentReporter);
    }
}

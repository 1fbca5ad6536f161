using System;
using System.Collections.Generic;

// ReSharper disable MemberCanBeInternal

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes all data of a MultiProg project.
    /// </summary>
    public interface IMpProjectData
    {
        /// <summary>
        /// Raised when the IOconfiuration has been changed.
        /// </summary>
        event EventHandler TaskNamesChanged;

        /// <summary>
        /// Gets the variables.
        /// </summary>
        IMpConnectionData Variables
        {
            // Connection data for the variable-based connection mode.
            get;
        }

        /// <summary>
        /// Gets the segments.
        /// </summary>
        IMpConnectionData Segments
        {
            // Connection data for the segment-based connection mode; it is kept apart from
            // Variables.
            get;
        }

        /// <summary>
        /// Gets the data types.
        /// </summary>
        IDictionary<string, IMpDataType> DataTypes
        {
            // Data type descriptors keyed by type name.
            get;
        }

        /// <summary>
        /// Gets the list of task name.
        /// </summary>
        IList<string> TaskNames { get; }

        /// <summary>
        /// Gets the list of used libraries.
        /// </summary>
        IList<string> UsedLibraries { get; }

        /// <summary>
        /// Gets the ioconfiuration.
        /// </summary>
        IMpIOConfigurations IOConfiguration { get; }

    }
}

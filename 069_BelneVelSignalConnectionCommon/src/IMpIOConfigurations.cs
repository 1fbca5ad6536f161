using System;
using System.Collections.Generic;

namespace BelneVel.SignalConnection.Common
{
    /// <summary>
    /// Describes Io configurations of a MultiProg project.
    /// </summary>
    public interface IMpIOConfigurations: IEquatable<IMpIOConfigurations>
    {
        /// <summary>
        /// Gets the list of input configurations.
        /// </summary>
        IList<IMpIOConfiguration> InputConfigurations { get; }

        /// <summary>
        /// Gets the list of output configurations.
        /// </summary>
        IList<IMpIOConfiguration> OutputConfigurations { get; }
    }
}

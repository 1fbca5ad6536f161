using System;
using System.ComponentModel;

namespace BelneVel.ProjectAnalysis.Ioc
{
    /// <summary>
    /// The IFluentInterface defines the API for designing a fluent interface.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IFluentInterface
    {

        /// <summary>
        /// Gets the type of the interface.
        /// </summary>
        /// <returns>The type of the interface.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        new Type GetType();
    }
}

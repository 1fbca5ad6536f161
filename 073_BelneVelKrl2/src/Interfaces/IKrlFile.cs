using System;
using BelneVel.Krl2.Contracts;
using BelneVel.Krl2.ObjectModel;

namespace BelneVel.Krl2.Interfaces
{
    /// <summary>
    /// Enumerating a file yields its parts, so callers can walk the whole file without knowing
    /// whether it holds data or source.
    /// </summary>
    public interface IKrlFile : System.Collections.Generic.IEnumerable<IKrlFilePart>
    {
        /// <summary>
        /// Gets the element at the specified position.
        /// </summary>
        /// <param name="line">The line.</param>
        /// <param name="column">The column.</param>
        IKrlNode GetElementAt(Int32 line, Int32 column);

        /// <summary>
        /// Converts the content of this object to proper Krl code.
        /// </summary>
        String ToKrl();

        /// <summary>
        /// Renders the content for the given target version, so output can differ from the
        /// parameterless overload.
        /// </summary>
        String ToKrl(Version version);
    }
}

using System.Collections.Generic;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    /// <summary>
    /// Contains deserialization results and additional information for a deserialization of multiple files.
    /// </summary>
    /// <typeparam name="T">The type of the deserialized object.</typeparam>
    public class DeserializationResultList<T>
    {
        /// <summary>
        /// Gets or sets the list of deserialization results.
        /// </summary>
        public IEnumerable<DeserializationResult<T>> DeserializationResults { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether a schema file was found.
        /// </summary>
        public bool SchemaFound { get; set; }
    }
}

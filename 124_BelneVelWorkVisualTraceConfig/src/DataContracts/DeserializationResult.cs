using System.Xml.Schema;
using BelneVel.WorkVisual.Trace.Config.DataContracts.Enums;

namespace BelneVel.WorkVisual.Trace.Config.DataContracts
{
    /// <summary>
    /// Contains deserialization result and the error type if an error occured.
    /// </summary>
    /// <typeparam name="T">The type of the deserialized object.</typeparam>
    public class DeserializationResult<T>
    {
        /// <summary>
        /// Gets or sets the deserialized object.
        /// </summary>
        public T DeserializedObject { get; set; }

        /// <summary>
        /// Gets or sets the type of the error that occured while deserialization.
        /// </summary>
        public DeserializationErrorType ErrorType { get; set; }
    }
}

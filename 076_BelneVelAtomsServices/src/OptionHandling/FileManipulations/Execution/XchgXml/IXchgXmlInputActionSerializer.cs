using System.Collections.Generic;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    /// <summary>
    /// Interface XchgXmlInputActionSerializer
    /// </summary>
    public interface IXchgXmlInputActionSerializer
    {
        /// <summary>
        /// Serializes a xchgXmlInputAction object to a string.
        /// </summary>
        /// <param name="action">The action to serialize.</param>
        /// <returns>The serialized xchgXmlInputAction as string.</returns>
        string Serialize(XchgXmlInputAction action);

        /// <summary>
        /// Deserializes the given xchgXml content to a list of xchgXmlInputActions.
        /// </summary>
        /// <param name="content">The content to deserialize.</param>
        /// <returns>A list of deserialized xchgXmlInputActions</returns>
        List<XchgXmlInputAction> Deserialize(string content);
    }
}

using System.Collections.Generic;
using BelneVel.AtomsServices.Interfaces.FileManipulation;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile.XchgFileInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgFile
{
    /// <summary>
    /// Interface for xchg file input action serializer
    /// </summary>
    public interface IXchgFileInputActionSerializer
    {
        /// <summary>
        /// Deserializes XchgFileInputActions from a given file.
        /// </summary>
        /// <param name="filePath">The file path to deserialize.</param>
        /// <param name="additionalFiles">can be null</param>
        /// <returns>List of actions represented by <see cref="BaseXchgFileInputAction"/>.</returns>
        IEnumerable<BaseXchgFileInputAction> Deserialize(string filePath, IList<AdditionalFile> additionalFiles);

        /// <summary>
        /// Serializes a list of XchgFileInputActions into the given file.
        /// </summary>
        /// <param name="xchgFileInputActions">The actions to serialize.</param>
        /// <param name="filePath">The file path to write to.</param>
        void Serialize(List<BaseXchgFileInputAction> xchgFileInputActions, string filePath);
    }
}

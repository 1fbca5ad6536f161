using System.Xml;
using BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml.XchgXmlInputActionData;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    /// <summary>
    /// Interface for xml file reader.
    /// </summary>
    public interface IXmlFileValueReader
    {
        /// <summary>
        /// Reads the current value from the target file. The result from that read is used for file manipulations.
        /// </summary>
        /// <param name="action">Action for file manipulation.</param>
        /// <param name="targetFile">the target file</param>
        /// <returns>The read value.</returns>
        string GetValueToManipulateFromFile(XchgXmlInputAction action, string targetFile);

        /// <summary>
        /// Reads the position of a node to remove from target file. The result from that read is used for file manipulations.
        /// </summary>
        /// <param name="action">Action for file manipulation.</param>
        /// <param name="targetFile">the target file</param>
        /// <returns>The position of the node to removed.</returns>
        int GetPositionOfNodeToRemoveFromFile(XchgXmlRemoveNodeInputAction action, string targetFile);

        /// <summary>
        /// Gets a node from the target file with the given xpath.
        /// </summary>
        /// <remarks>This method is used primarily by the MasterCalsAndMeasureDisabled file manipulator-
        /// However, it can be generally used to select a child node by it's index in the children node collection of it's parent.</remarks>
        /// <param name="targetFile">The target file to select the node from</param>
        /// <param name="xpath">The special xpath. E.g.: "//CM/Line[2]" to select the first node inside a CM node at index 1 of the children collection of the CM node</param>
        /// <returns>The selected node from the target file. It can be null if the node wasn't selectable or the target file doesn't exist.</returns>
        XmlNode GetNodeFromFile(string targetFile, string xpath);
    }
}

using BelneVel.AtomsServices.Interfaces.FileManipulation;

namespace BelneVel.AtomsServices.OptionHandling.FileManipulations.Execution.XchgXml
{
    /// <summary>
    /// Interface for xml file writer.
    /// </summary>
    public interface IFileManipulationActionFileWriter
    {
        /// <summary>
        /// Writes the manipulation information into a xml file, which will run via the xchg.xml.
        /// </summary>
        /// <param name="action">The file manipulation action to serialize.</param>
        /// <param name="actionDirectory">the path to the action directory</param>
        void WriteActionContentToControlFile(FileManipulationAction action, string actionDirectory);

        /// <summary>
        /// Extracts the control file and additional files from the given <paramref name="fileManipulationAction"/>
        /// </summary>
        /// <param name="fileManipulationAction">the fileManipulationAction</param>
        /// <param name="actionDirectory">the actionDirectory</param>
        /// <param name="insertEmptyLinePlaceHolders">specifies whether to aggregate empty lines using placeholder tokens or not</param>
        /// <param name="emptyLinePlaceholder">the string used for placeholders instead of empty lines</param>
        void ExtractControlFileAndAdditionalFiles(FileManipulationAction fileManipulationAction, string actionDirectory, bool insertEmptyLinePlaceHolders, string emptyLinePlaceholder = null);

        /// <summary>
        /// Removes the first found match of the given regex pattern from the manipulated file
        /// </summary>
        /// <param name="targetFile">the manipulated file</param>
        /// <param name="regexPattern">the regex pattern to remove</param>
        void RemoveContentFromManipulatedFile(string targetFile, string regexPattern);

        /// <summary>
        /// Moves the dummy insert node in front of a node containing a marker comment (e.g. <!--M.C.B--> or <!--M.C.E-->)
        /// </summary>
        /// <remarks>This works on the assumption that all file manipulations will be removed in reverse-order (that means the last file manipulation gets removed first).</remarks>
        /// <param name="targetFile">the xml file the node should be moved in</param>
        void MoveDummyInsertNodeInFrontOfMarkerComments(string targetFile);
    }
}

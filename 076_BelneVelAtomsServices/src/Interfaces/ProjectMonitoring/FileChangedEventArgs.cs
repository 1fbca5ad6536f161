using System;
using Syritia.Archive;

namespace BelneVel.AtomsServices.Interfaces.ProjectMonitoring
{


    /// <summary>
    /// Event args for file add and remove from package right now in the 
    /// cell. 
    /// </summary>
    public class FileChangedEventArgs : EventArgs
    {
        #region Constructors

        /// <summary>
        /// Constructor to set the <see cref="ArchiveFile"/>
        /// that is added or removed from the package.
        /// </summary>
        /// <param name="archiveFile">Instance of <see cref="IArchiveFile"/>
        /// that is the data of the file to be added and removed.</param>
        /// <param name="mergeType">Source or Target merge</param>
        public FileChangedEventArgs(IArchiveFile archiveFile, MergeSource mergeType)
        {
            // Neither argument is checked; ArchiveFile may be null.
            ArchiveFile = archiveFile;
            MergeType = mergeType;
        }

        #endregion


        #region Public properties

        /// <summary>
        /// Data of the file that is to be ready to be added or removed
        /// from the package.
        /// </summary>
        public IArchiveFile ArchiveFile { get; private set; }

        /// <summary>
        /// Enum value telling about the source of the event.
        /// </summary>
        public MergeSource MergeType { get; private set; }

        #endregion
    }
}

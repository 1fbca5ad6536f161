namespace BelneVel.Krl2.Compare
{
    using System;

    /// <summary>
    /// The IDatFileMerger provides all functionalities that are necessary for a merge between two DatFiles.
    /// </summary>
    public interface IDatFileMerger
    {
        /// <summary>
        /// Merges the source KRL code into the file of the destination KRL code.
        /// </summary>
        /// <param name="destinationKrlCode">
        /// The KRL code of the destination data file.
        /// </param>
        /// <param name="sourceKrlCode">
        /// The KRL code from source data file.
        /// </param>
        /// <returns>
        /// Returns a merge run object.
        /// </returns>
        IMergeRun Merge(string destinationKrlCode, string sourceKrlCode);

        /// <summary>
        /// Merges the source KRL code into the file of the destination KRL code.
        /// </summary>
        /// <param name="destinationKrlCode">
        /// The KRL code of the destination data file.
        /// </param>
        /// <param name="sourceKrlCode">
        /// The KRL code from source data file.
        /// </param>
        /// <param name="destinationFilePath">
        /// The physical path of the destination KRL code. (This has to be a FullPath because it will be used
        /// by the code reference scanner).
        /// </param>
        /// <param name="sourceFilePath">
        /// The physical path of the source KRL code.
        /// </param>
        /// <returns>
        /// Returns a merge run object.
        /// </returns>
        IMergeRun Merge(string destinationKrlCode, string sourceKrlCode, string destinationFilePath, string sourceFilePath);

        /// <summary>
        /// Occurs when an error occurs in the merger.
        /// </summary>
        event EventHandler<MergeErrorEventArgs> MergeError;
    }
}

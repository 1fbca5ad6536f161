namespace BelneVel.FieldbusMerge.Interfaces
{
    /// <summary>
    /// The four merge kinds applied to a physical active node; each returns false when the kind is
    /// not carried out, and change and delete are described as not supported.
    /// </summary>
    internal interface IDtmMergeOperation
    {
        /// <summary>
        ///     Add methode for dtm physical active node.
        /// </summary>
        /// <returns>true if add is completed else false</returns>
        bool AddExecute();

        /// <summary>
        ///     Change methode for dtm physical active node (not supported).
        /// </summary>
        /// <returns>true if change is completed else false</returns>
        bool ChangeExecute();

        /// <summary>
        ///     Delete methode for dtm physical active node(not supported).
        /// </summary>
        /// <returns>true if change is completed else false</returns>
        bool DeleteExecute();

        /// <summary>
        ///     Replace methode for dtm physical active node .
        /// </summary>
        /// <returns>true if change is completed else false</returns>
        bool ReplaceExecute();
    }
}

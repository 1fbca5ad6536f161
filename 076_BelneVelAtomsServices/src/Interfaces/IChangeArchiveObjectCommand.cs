namespace BelneVel.AtomsServices.Interfaces
{
    /// <summary>
    /// Represents an command to modify an archive object (document).
    /// </summary>
    public interface IChangeArchiveObjectCommand
    {
        #region Properties

        /// <summary>
        /// Determines if the <see cref="ArcChangedCommand"/> has changes.
        /// </summary>
        bool Changed { get; set; }
        #endregion
    }
}

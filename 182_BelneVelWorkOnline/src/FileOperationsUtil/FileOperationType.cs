namespace BelneVel.WorkOnline.FileOperationsUtil
{
    /// <summary>
    ///     Defines the work(function) type of each file operation.
    /// </summary>
    public enum FileOperationType
    {
        /// <summary>The operation is a copying job.</summary>
        Copy = 0,

        /// <summary>The operation is a moving job.</summary>
        Move = 1,
    }
}

namespace BelneVel.ProjectGenerator
{
    public enum MessageCode
    {
        /// <summary>
        /// Default Value for the Tool ID -> 00.
        /// Error Messages can start at 01.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Values start at 1; 0 is reserved as Unknown.
        /// </summary>
        ItemAdded = 1,
    }
}

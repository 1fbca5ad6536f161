namespace BelneVel.Controls.TreeList
{
    /// <summary>
    /// Class which has a tag, nothing more.
    /// </summary>
    public interface ITaggedNode
    {
        /// <summary>
        /// Gets the tag, whatever this might be...
        /// </summary>
        object Tag { get; }
    }
}

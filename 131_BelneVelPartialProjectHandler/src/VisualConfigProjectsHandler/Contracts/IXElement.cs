namespace BelneVel.PartialProjectHandler.VisualConfigProjectsHandler.Contracts
{
    /// <summary>
    /// Represents a XELement
    /// </summary>
    public interface IXElement
    {
        /// <summary>
        /// Converts to XElement.
        /// </summary>
        /// <returns>XElement</returns>
        object ToXElement();
    }
}

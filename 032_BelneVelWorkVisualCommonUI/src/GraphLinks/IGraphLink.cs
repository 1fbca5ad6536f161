namespace BelneVel.WorkVisualCommonUI.GraphLinks
{
    /// <summary>
    /// Abstract interface for a connection in a graph (edge).
    /// </summary>
    public interface IGraphLink
    {
        /// <summary>
        /// Node from which the link leads to another node.
        /// </summary>
        IGraphNode FromNode { get; }

        /// <summary>
        /// Node to which the link connects.
        /// </summary>
        IGraphNode ToNode { get; }

        /// <summary>
        /// Allows the client to determine how this link should be presented.
        /// </summary>
        string WireTypePresentation { get; }
    }
}

namespace BelneVel.CellConfiguration.ViewModel
{
    /// <summary>
    /// when links are created or deleted temporarely to visualize them
    /// </summary>
    public class TemporaryLink
    {
        /// <summary>
        /// constructor
        /// </summary>
        public TemporaryLink()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="fromNode"></param>
        /// <param name="toNode"></param>
        public TemporaryLink(NodeViewModel fromNode, NodeViewModel toNode)
        {
            // The parameterless constructor leaves both nodes null until they are set.
            FromNode = fromNode;
            ToNode = toNode;
        }

        /// <summary>
        /// from node
        /// </summary>
        public NodeViewModel FromNode { get; set; }

        /// <summary>
        /// to node
        /// </summary>
        public NodeViewModel ToNode { get; set; }

        /// <summary>
        ///<see cref="Object.ToString()"/>
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null node is formatted as empty text, so the result stays printable before both
            // ends are known.
            return string.Format("FromNode: {0}, ToNode: {1}", FromNode, ToNode);
        }
    }
}

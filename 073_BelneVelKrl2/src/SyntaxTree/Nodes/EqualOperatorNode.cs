namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Node for the equals operator (==)
    /// </summary>
    internal class EqualOperatorNode : OperatorNode
    {
        /// <summary>
        /// Double equal sign used for comparison.
        /// </summary>
        public override string Text
        {
            get => "==";

            set => throw new System.NotSupportedException();
        }
    }
}

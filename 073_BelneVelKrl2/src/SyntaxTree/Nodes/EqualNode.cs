namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Node for the equal sign (=)
    /// </summary>
    internal class EqualNode : OperatorNode
    {
        /// <summary>
        /// Single assignment equal sign, not the comparison operator.
        /// </summary>
        public override string Text
        {
            get => "=";

            set => throw new System.NotSupportedException();
        }
    }
}

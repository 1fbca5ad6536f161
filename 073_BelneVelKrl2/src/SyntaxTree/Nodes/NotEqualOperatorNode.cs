namespace BelneVel.Krl2.SyntaxTree.Nodes
{
    /// <summary>
    /// Node for the not-equal operator (&lt;&gt;)
    /// </summary>
    internal class NotEqualOperatorNode : OperatorNode
    {
        public override string Text
        {
            // Fixed text; setting it throws.
            get => "<>";
            set => throw new System.NotSupportedException();
        }
    }
}

using System;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    /// <summary>
    /// Marks a transformer with the node kinds it handles.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class ModelTransformerAttribute : Attribute
    {
        public ModelTransformerAttribute(int nodeType)
        {
            NodeType = nodeType;
        }

        public int NodeType { get; }
    }
}

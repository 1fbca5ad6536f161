namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using System;
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Adds a NOT operator to the Negation being built, in source order so repeated NOTs are all
    /// kept.
    /// </summary>
    internal class ModelTransformerNot : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Negation negation = parent as Negation;
            if (negation != null)
            {
                UnaryOperator unaryOperator = new UnaryOperator
                {
                    Type = UnaryOperatorType.Not
                };
                negation.Operators.Add(unaryOperator);
                return unaryOperator;
            }

            return base.Transform(tree, parent);
        }
    }
}

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
    using Antlr.Runtime.Tree;
    using BelneVel.Krl2.Contracts;
    using BelneVel.Krl2.ObjectModel;

    /// <summary>
    /// Adds a parameter definition to a function, with a link back to that function, in declaration
    /// order.
    /// </summary>
    internal class ModelTransformerParameter : BaseModelTransformer 
    {
        /// <summary>
        /// Transforms the root tree and establishes the overall model.
        /// </summary>
        /// <param name="tree">Tree holding the respective statement.</param><param name="parent">Parent object in the KRL model to which a value may be given.</param>
        /// <returns>An object that may be the parent in the KRL model for sub elements.</returns>
        public override object Transform(CommonTree tree, object parent)
        {
            Function function = parent as Function;
            if (function != null)
            {
                ParameterDefinition parameterDefinition = new ParameterDefinition();
                function.ParameterDefinitions.Add(parameterDefinition);
                parameterDefinition.Function = function;
                return parameterDefinition;
            }

            return base.Transform(tree, parent);
        }
    }
}

using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	/// <summary>
	/// Adds a parameter to the function of an external declaration; the two P variants get
	/// ExternalParameterDefinition and the others a plain ParameterDefinition.
	/// </summary>
	internal class ModelTransformerExtParameterDefinition : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var ext = parent as Ext;
			if (ext != null)
			{
				var parameter = new ParameterDefinition();
				// Each parameter is appended to the list and linked back to its function, so
				// parameter order follows the source.
				ext.Function.ParameterDefinitions.Add(parameter);
				parameter.Function = ext.Function;
				return parameter;
			}
			var ext0 = parent as ExtFct;
			if (ext0 != null)
			{
				var parameter = new ParameterDefinition();
				ext0.Function.ParameterDefinitions.Add(parameter);
				parameter.Function = ext0.Function;
				return parameter;
			}
			var ext1 = parent as ExtP;
			if (ext1 != null)
			{
				var parameter = new ExternalParameterDefinition();
				ext1.Function.ParameterDefinitions.Add(parameter);
				parameter.Function = ext1.Function;
				return parameter;
			}
			var ext2 = parent as ExtFctP;
			if (ext2 != null)
			{
				var parameter = new ExternalParameterDefinition();
				ext2.Function.ParameterDefinitions.Add(parameter);
				parameter.Function = ext2.Function;
				return parameter;
			}
			return base.Transform(tree, parent);
		}
	}
}

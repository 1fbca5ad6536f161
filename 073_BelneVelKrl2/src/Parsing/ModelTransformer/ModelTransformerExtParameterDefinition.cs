/*
 * Adds one parameter to the Function held by an external-declaration parent and links the
 * parameter back to that Function. Ext and ExtFct parents get a plain ParameterDefinition, while
 * ExtP and ExtFctP parents get an ExternalParameterDefinition. Each call appends, so parameters
 * keep their source order. Other parents are passed to the base Transform.
 */
using Antlr.Runtime.Tree;
using BelneVel.Krl2.ObjectModel;
using BelneVel.Krl2.Contracts;

namespace BelneVel.Krl2.Parsing.ModelTransformer
{
	internal class ModelTransformerExtParameterDefinition : BaseModelTransformer
	{
		public override object Transform(CommonTree tree, object parent)
		{
			var ext = parent as Ext;
			if (ext != null)
			{
				var parameter = new ParameterDefinition();
				// Relies on ext.Function being set before its parameters are transformed.
				ext.Function.ParameterDefinitions.Add(parameter);
				parameter.Function = ext.Function;
				return parameter;
			}
			var extFct = parent as ExtFct;
			if (extFct != null)
			{
				var parameter = new ParameterDefinition();
				extFct.Function.ParameterDefinitions.Add(parameter);
				parameter.Function = extFct.Function;
				return parameter;
			}
			var extP = parent as ExtP;
			if (extP != null)
			{
				var parameter = new ExternalParameterDefinition();
				extP.Function.ParameterDefinitions.Add(parameter);
				parameter.Function = extP.Function;
				return parameter;
			}
			var extFctP = parent as ExtFctP;
			if (extFctP != null)
			{
				var parameter = new ExternalParameterDefinition();
				extFctP.Function.ParameterDefinitions.Add(parameter);
				parameter.Function = extFctP.Function;
				return parameter;
			}
			return base.Transform(tree, parent);
		}
	}
}

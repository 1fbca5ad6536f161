namespace LanviTix.ProgrammingCore.Transformation.KrlToModel
{
	using System;
	using System.ComponentModel.Composition;

	/// <summary>
	/// Represents a transformer for a krl module.
	/// </summary>
	[Export(typeof(IKrlModuleTransformer))]
	public class KrlModuleTransformer : IKrlModuleTransformer
	{
		private readonly IKrlFunctionToRoutineTransformer functionTransformer;

		[ImportingConstructor]
		public KrlModuleTransformer(IKrlFunctionToRoutineTransformer functionTransformer)
		{
			this.functionTransformer = functionTransformer ??
				throw new ArgumentNullException(nameof(functionTransformer));
		}

		/// <summary>Creates a KRL module transformer session.</summary>
		/// <returns>The transformer session.</returns>
		public IKrlModuleTransformerSession CreateKrlModuleTransformerSession()
		{
			// Each call returns a new session sharing the same function transformer.
			return new KrlModuleTransformerSession(this.functionTransformer);
		}
	}
}

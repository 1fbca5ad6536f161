using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
	/// <summary>
	/// Describes the code generation finalization context.
	/// </summary>
	public interface ICodeGenerationFinalizationContext : ICodeGenerationContextWithUserData
	{
		/// <summary>
		/// Returns the <see cref="IInlineForm"/> parameters.
		/// </summary>
		IDictionary<string, ICommandParameter> Parameters { get; }
	}
}

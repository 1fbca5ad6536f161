using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
	/// <summary>
	/// Describes the code generation initialization context.
	/// </summary>
	public interface ICodeGenerationInitializationContext : ICodeGenerationContextWithUserData
	{
		/// <summary>
		/// Returns the <see cref="IInlineForm"/> parameters.
		/// </summary>
		IDictionary<string, ICommandParameter> Parameters { get; }
	}
}

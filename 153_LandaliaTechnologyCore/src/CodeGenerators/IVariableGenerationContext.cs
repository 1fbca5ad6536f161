using BelneVel.Krl2.DataModel;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
	/// <summary>
	/// Context for creating variable declarations; ModuleVariables holds the variables of the
	/// module being generated.
	/// </summary>
	public interface IVariableGenerationContext : ICodeGenerationContextWithUserData
	{
		/// <summary>
		/// Returns the <see cref="IModuleVariables"/> that belong to the module.
		/// </summary>
		IModuleVariables ModuleVariables { get; }

		/// <summary>
		/// Returns the <see cref="IInlineForm"/> parameters.
		/// </summary>
		IDictionary<string, ICommandParameter> Parameters { get; }

		/// <summary>
		/// Returns a <see cref="IModuleVariables"/> for a given module path.
		/// The method returns <see cref="ModuleVariables"/> even if a module with the <paramref name="hintPath" />,
		/// does not exists if the <paramref name="hintPath" /> matches the path of <see cref="IKrlContext.Module" />.
		/// </summary>
		IModuleVariables GetModuleVariables(string hintPath);
	}
}

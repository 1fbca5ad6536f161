using System;
using System.Collections.Generic;

namespace Landalia.TechnologyCore.CodeGenerators
{
	/// <summary>
	/// Describes the context that is passed to a <see cref="IInlineFormCodeGenerator"/>.
	/// </summary>
	public interface ICodeGenerationContext : ICodeGenerationContextWithUserData, IDisposable
	{
		/// <summary>
		/// Returns the <see cref="ICodeGeneratorEnvironment"/>.
		/// </summary>
		ICodeGeneratorEnvironment Environment { get; }

		/// <summary>
		/// Returns the <see cref="IInlineForm"/> parameters.
		/// </summary>
		IDictionary<string, ICommandParameter> Parameters { get; }

		/// <summary>
		/// Returns the current <see cref="ICodeGenerationScope"/>;
		/// </summary>
		ICodeGenerationScope Scope { get; }

		/// <summary>
		/// Creates a snapshot of the generated code.
		/// </summary>
		string CreateSnapshot();

		/// <summary>
		/// Appends additional code.
		/// </summary>
		/// <param name="code">The code to append.</param>
		ICodeGenerationContext Append(string code);

		/// <summary>
		/// Appends additional code in a code scope.
		/// </summary>
		/// <param name="code">The code to append.</param>
		ICodeGenerationContext AppendInScope(string childScopeId, string code);

		/// <summary>
		/// Appends an empty line.
		/// </summary>
		ICodeGenerationContext AppendLine();

		/// <summary>
		/// Appends a line.
		/// </summary>
		/// <param name="code">The code to append.</param>
		ICodeGenerationContext AppendLine(string code);

		/// <summary>
		/// Closes the current scope.
		/// </summary>
		string CloseScope();

		/// <summary>
		/// Creates a scope to add code.
		/// </summary>
		/// <param name="scopeId">The identifier of the scope.</param>
		ICodeGenerationContext CreateScope(string scopeId);

		/// <summary>
		/// Remove all generated code and previously defined scopes. After invoking this methode the context is in its initial state.
		/// </summary>
		ICodeGenerationContext Destroy();

		/// <summary>
		/// Removes any previously added code and sets the code.
		/// </summary>
		/// <param name="code">The code.</param>
		ICodeGenerationContext Replace(string code);
	}
}

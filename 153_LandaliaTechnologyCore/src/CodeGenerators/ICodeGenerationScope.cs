namespace Landalia.TechnologyCore.CodeGenerators
{
	/// <summary>
	/// Defines the current code generation scope.
	/// </summary>
	public interface ICodeGenerationScope
	{
		/// <summary>
		/// Gets the scope identifier.
		/// </summary>
		string Id { get; }

		/// <summary>
		/// Returns the code generated in the scope.
		/// </summary>
		/// <remarks>
		/// Note that this code will be empty until <see cref="ICodeGenerationContext.CloseScope"/> is called.
		/// </remarks>
		string Code { get; }

		/// <summary>
		/// Returns the parent scope or <code>null</code> if the scope is the root scope.
		/// </summary>
		ICodeGenerationScope Parent { get; }

		/// <summary>
		/// Creates a snapshot of the generated code of this scope. This code is the joined code of all child scopes.
		/// </summary>
		string CreateSnapshot();
	}
}

namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Generates unique variable names from NamePattern for the referenced parameter.
	/// </summary>
	public interface IUniqueVariableNameBehaviour : IParameterAttribute
	{
		/// <summary>
		/// Gets or sets the pattern of the variable name.
		/// </summary>
		/// <value>The name pattern.</value>
		string NamePattern { get; set; }

		/// <summary>
		/// The variable parameter whose name must stay unique.
		/// </summary>
		IVariableCommandParameter ReferencedParameter { get; }
	}
}

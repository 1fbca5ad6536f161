namespace Landalia.TechnologyCore.ParameterAttributes
{
	/// <summary>
	/// Defines an interface a parameter value will be persisted by the command value persister.
	/// </summary>
	public interface IPersistent : IParameterAttribute
	{
        /// <summary>
        /// Gets or sets a value indicating whether [persistent].
        /// </summary>
        /// <value><c>true</c> if [persistent]; otherwise, <c>false</c>.</value>
        bool IsPersistent { get; set; }
	}
}

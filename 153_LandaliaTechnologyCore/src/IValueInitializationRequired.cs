namespace Landalia.TechnologyCore
{
	/// <summary>
	/// Defines an interface that the value must be initialized.
	/// </summary>

	public interface IValueInitializationRequired
	{
		/// <summary>
		/// Initializes this instance.
		/// </summary>
		void Initialize();
	}
}

namespace Syritia.ObjectStoreUI
{
	/// <summary>
	/// Command that closes the current solution.
	/// </summary>
	public interface IFileCloseCommand
	{
		/// <summary>
		/// Closes the current solution.
		/// </summary>
		/// <returns>True if closed successfully, otherwise false.</returns>
		bool Close();

		/// <summary>
		/// Prepares closing the current solution.
		/// </summary>
		/// <returns>True if the solution may be closed, otherwise false.</returns>
		bool Closing();
	}
}

namespace Syritia.ObjectStoreUI
{
	/// <summary>
	/// Command that saves the current solution.
	/// </summary>
	public interface IFileSaveCommand
	{
		/// <summary>
		/// Saves the current solution.
		/// </summary>
		/// <param name="onClosing">if set to <c>true</c> it means that we are in the case of closing the application.</param>
		/// <returns>True if saved successfully, otherwise false.</returns>
		bool Save(bool onClosing);
	}
}

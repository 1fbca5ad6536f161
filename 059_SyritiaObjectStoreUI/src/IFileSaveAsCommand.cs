namespace Syritia.ObjectStoreUI
{
	/// <summary>
	/// Command that saves the current solution using a new name.
	/// </summary>
	public interface IFileSaveAsCommand
	{
		/// <summary>
		/// Saves the current solution using a new name.
		/// </summary>
		/// <returns>True if saved successfully, otherwise false.</returns>
		bool SaveAs();
	}
}

namespace Syritia.ObjectStore
{
	/// <summary>
	/// A named change of the object store.
	/// </summary>
	public interface ICommand
	{
		string CommandName { get; }
		string CommandDescription { get; }
		void Execute();
	}
}

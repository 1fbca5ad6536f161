namespace Syritia.ObjectStore
{
	/// <summary>
	/// One named group of changes.
	/// </summary>
	public interface ITransaction
	{
		string Name { get; }
		ITransactionDomain Domain { get; }
	}
}

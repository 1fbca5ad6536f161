namespace Syritia.ObjectStore
{
	/// <summary>
	/// Groups changes of an object store into undo-able transactions.
	/// </summary>
	public interface ITransactionDomain
	{
		ITransaction NextUndo { get; }
		ITransaction NextRedo { get; }
		ITransaction StartTransaction(string name);
		void CommitTransaction();
		void RollbackTransaction();
		void Undo();
		void Redo();
	}
}

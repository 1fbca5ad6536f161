namespace Syritia.ObjectStore
{
	/// <summary>
	/// Groups changes of an object store into undo-able transactions.
	/// </summary>
	public interface ITransactionDomain
	{
		ITransaction NextUndo { get; }
		ITransaction NextRedo { get; }
		bool IsTransactionActive { get; }
		ITransaction CurrentTransaction { get; }
		ITransaction StartTransaction(string name);
		void CommitTransaction();
		void RollbackTransaction();
		bool StartTransactionIf(string name);
		void CommitTransaction(bool started);
		void RollbackTransaction(bool started);
		void Undo();
		void Redo();
		void ClearTransactions();

		/// <summary>Raised when the undo history changed (commit, undo, redo, clear).</summary>
		event System.EventHandler<UndoRedoChangedEventArgs> UndoRedoChanged;

		event System.EventHandler<UndoRedoEventArgs> UndoingTransaction;

		event System.EventHandler<UndoRedoEventArgs> UndoneTransaction;

		event System.EventHandler<UndoRedoEventArgs> RedoingTransaction;

		event System.EventHandler<UndoRedoEventArgs> RedoneTransaction;
	}
}

using System;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// The transaction a transaction domain is undoing or redoing, or has undone or redone.
	/// </summary>
	public class UndoRedoEventArgs : EventArgs
	{
		public UndoRedoEventArgs(ITransaction transaction)
		{
			this.Transaction = transaction;
		}

		public ITransaction Transaction { get; }
	}
}

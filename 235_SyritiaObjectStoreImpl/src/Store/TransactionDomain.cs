/*
 * Keeps a depth counter so that only the outermost start creates a transaction and only the
 * outermost commit pushes it onto the undo stack. Undo and redo move committed transactions
 * between two stacks. Rollback, undo and redo all run steps through Replay, which sets Replaying.
 * Each completed operation ends with a call to the finished callback.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// Records the changes made between <see cref="StartTransaction"/> and <see cref="CommitTransaction"/>
	/// so they can be rolled back, undone and redone; nested starts join the outer transaction.
	/// </summary>
	internal class TransactionDomain : ITransactionDomain
	{
		private readonly Stack<Transaction> undo = new Stack<Transaction>();
		private readonly Stack<Transaction> redo = new Stack<Transaction>();
		/// <summary>
		/// Called with true after a commit, undo or redo and with false after a rollback; a commit
		/// of a transaction without steps still calls it.
		/// </summary>
		private readonly Action<bool> finished;
		private int depth;

		internal TransactionDomain(Action<bool> finished)
		{
			this.finished = finished;
		}

		public event EventHandler<UndoRedoChangedEventArgs> UndoRedoChanged;

		public event EventHandler<UndoRedoEventArgs> UndoingTransaction;

		public event EventHandler<UndoRedoEventArgs> UndoneTransaction;

		public event EventHandler<UndoRedoEventArgs> RedoingTransaction;

		public event EventHandler<UndoRedoEventArgs> RedoneTransaction;

		public ITransaction NextUndo => this.undo.Count > 0 ? this.undo.Peek() : null;

		public ITransaction NextRedo => this.redo.Count > 0 ? this.redo.Peek() : null;

		internal Transaction Current { get; private set; }

		public bool IsTransactionActive => this.Current != null;

		public ITransaction CurrentTransaction => this.Current;

		internal bool Replaying { get; private set; }

		public ITransaction StartTransaction(string name)
		{
			// A nested start returns the transaction already open, and its name is ignored.
			if (this.depth++ == 0)
			{
				this.Current = new Transaction(name, this);
			}

			return this.Current;
		}

		public void CommitTransaction()
		{
			// A commit with nothing open does nothing, and an inner commit only lowers the depth;
			// for example, after two starts the first commit leaves depth 1 and records nothing.
			if (this.depth == 0 || --this.depth > 0)
			{
				return;
			}

			var transaction = this.Current;
			this.Current = null;
			// Transactions without steps are dropped, so they never enter the undo history;
			// recording one discards everything that could be redone.
			if (transaction.Steps.Count > 0)
			{
				this.undo.Push(transaction);
				this.redo.Clear();
				this.OnUndoRedoChanged();
			}

			this.finished(true);
		}

		public void RollbackTransaction()
		{
			if (this.depth == 0)
			{
				return;
			}

			// Rolling back at any depth ends the outermost transaction too, so the outer callers'
			// later commits find depth 0 and do nothing.
			this.depth = 0;
			var transaction = this.Current;
			this.Current = null;
			this.Replay(transaction.Undo);
			this.finished(false);
		}

		/// <summary>Starts a transaction unless one is running; the result is handed to the commit or rollback.</summary>
		public bool StartTransactionIf(string name)
		{
			if (this.IsTransactionActive)
			{
				return false;
			}

			this.StartTransaction(name);
			return true;
		}

		public void CommitTransaction(bool started)
		{
			if (started)
			{
				this.CommitTransaction();
			}
		}

		public void RollbackTransaction(bool started)
		{
			if (started)
			{
				this.RollbackTransaction();
			}
		}

		/// <summary>Forgets every transaction, so nothing can be undone or redone.</summary>
		public void ClearTransactions()
		{
			this.undo.Clear();
			this.redo.Clear();
			this.OnUndoRedoChanged();
		}

		public void Undo()
		{
			if (this.undo.Count == 0 || this.Current != null)
			{
				return;
			}

			var transaction = this.undo.Pop();
			this.UndoingTransaction?.Invoke(this, new UndoRedoEventArgs(transaction));
			// If a step throws, the transaction has already been popped and is not pushed onto
			// redo, and finished is not called; Replay still resets Replaying.
			this.Replay(transaction.Undo);
			this.redo.Push(transaction);
			this.UndoneTransaction?.Invoke(this, new UndoRedoEventArgs(transaction));
			this.OnUndoRedoChanged();
			this.finished(true);
		}

		public void Redo()
		{
			if (this.redo.Count == 0 || this.Current != null)
			{
				return;
			}

			var transaction = this.redo.Pop();
			this.RedoingTransaction?.Invoke(this, new UndoRedoEventArgs(transaction));
			this.Replay(transaction.Redo);
			this.undo.Push(transaction);
			this.RedoneTransaction?.Invoke(this, new UndoRedoEventArgs(transaction));
			this.OnUndoRedoChanged();
			this.finished(true);
		}

		private void OnUndoRedoChanged()
		{
			// The stack enumerates the newest entry first, and inserting at 0 reverses that, so
			// commits A, B, C give the history [A, B, C], oldest first.
			var history = new List<string>();
			foreach (var transaction in this.undo)
			{
				history.Insert(0, transaction.Name);
			}

			this.UndoRedoChanged?.Invoke(this, new UndoRedoChangedEventArgs(history));
		}

		private void Replay(Action action)
		{
			// Replaying is true only while a rollback, undo or redo runs its steps; the finally
			// block resets it even when a step throws.
			this.Replaying = true;
			try
			{
				action();
			}
			finally
			{
				this.Replaying = false;
			}
		}
	}
}

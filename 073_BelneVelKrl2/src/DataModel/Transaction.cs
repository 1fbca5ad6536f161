using System;
using System.Collections.Generic;
using BelneVel.Krl2.Annotations;

namespace BelneVel.Krl2.DataModel
{
	/// <summary>
	/// Allows batching of multiple changes.
	/// </summary>
	public class Transaction : ITransaction
	{
        private readonly IList<ITransaction> children = new List<ITransaction>();
        private bool disposed;

        /// <inheritdoc />
        public event EventHandler<TransactionClosedEventArgs> Closed;

        /// <inheritdoc />
        public void Close(bool commitChanges)
        {
            CloseInternal(commitChanges);
        }

        /// <inheritdoc />
        public ITransaction CreateTransaction()
        {
            // The child is registered so the parent refuses to close until the child is closed.
            var child = CreateChildTransaction();
            AddChildTransaction(child);
            return child;
        }

        #region IDispose implementation

	    /// <inheritdoc />
	    public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

        #endregion
        
        /// <inheritdoc />
		public void Commit()
		{
			// Commit and Revert throw when called twice, while Close and Dispose are silent.
			EnsureNotClosed();
			CloseInternal(true);
		}

        /// <inheritdoc />
        public void Revert()
		{
			EnsureNotClosed();
			CloseInternal(false);
		}

        /// <summary>
        /// Gets or sets a value indicating whether the transaction is closed.
        /// </summary>
        /// <value><c>True</c> if this transaction is closed; otherwise, <c>false</c>.</value>
        protected bool IsClosed { get; set; }

        /// <inheritdoc/>
        public bool CommitChanges { get; private set; }

	    /// <summary>
	    /// Creates the child transaction.
	    /// </summary>
	    protected virtual Transaction CreateChildTransaction()
	    {
	        return new Transaction();
	    }

        #region Dispose implementation

        /// <summary>
        /// Releases all resources used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					// Disposing an open transaction reverts it.
					CloseInternal(false);
				}
			}
			disposed = true;
		}

        #endregion

        #region Implementation

        private void CloseInternal(bool saveChanges)
		{
			// Guards against closing twice, so Closed is raised at most once.
			if (IsClosed)
			{
				return;
			}
			// Set before Closing so handlers and overrides see the chosen outcome; if Closing
			// throws, the transaction stays open.
			CommitChanges = saveChanges;
			Closing(saveChanges);
			OnClose(saveChanges);
			// Marked closed before Closed is raised, so handlers that close again do nothing.
			IsClosed = true;
			Closed?.Invoke(this, new TransactionClosedEventArgs(this, saveChanges));
		}

		/// <summary>
		/// Called before the transaction is closed.
		/// </summary>
		/// <param name="commitChanges">if set to <c>true</c> the transaction will commit the changes; otherwise revert the to initial values.</param>
		protected virtual void Closing(bool commitChanges)
		{
			// Open children make the close throw; CloseChildren must run first if they are meant
			// to close together.
			if (HasOpenChildren())
			{
				throw new InvalidOperationException("There are still open child transactions.");
			}
		}

		/// <summary>
		/// Closes all child transactions
		/// </summary>
		/// <param name="commitChanges">Children will be committed if true, otherwise changes will be reverted</param>
		protected void CloseChildren(bool commitChanges)
		{
			while (HasOpenChildren())
			{
				// Removed before closing, so the removal in OnChildTransactionClosed finds nothing
				// left to remove.
				var child = children[0];
				children.RemoveAt(0);
				if (commitChanges)
				{
					child.Commit();
				}
				else
				{
					child.Revert();
				}
			}
		}

		/// <summary>
		/// Checks if there are open children
		/// </summary>
		protected bool HasOpenChildren()
		{
			return children.Count > 0;
		}

		/// <summary>
		/// Implements custom logic when a transaction is closed
		/// </summary>
		/// <param name="commitChanges">True when changes were commited, false otherwise</param>
		protected virtual void OnClose(bool commitChanges)
		{
			// No-op implementation
		}

		private void EnsureNotClosed()
		{
			if (IsClosed)
			{
				throw new InvalidOperationException("Transaction was already closed.");
			}
		}

		private void OnChildTransactionClosed(object sender, TransactionClosedEventArgs e)
		{
			var transaction = e.Transaction as Transaction;
			if (transaction != null)
			{
				transaction.Closed -= OnChildTransactionClosed;
			}
			// ITransaction children that are not a Transaction never raise this and stay in the
			// list until CloseChildren removes them.
			children.Remove(e.Transaction);
		}

		/// <summary>
		/// Adds a child transaction
		/// </summary>
		/// <param name="child">The transaction which will be registered as child</param>
		public void AddChildTransaction([NotNull] ITransaction child)
		{
			if (child == null)
			{
				throw new ArgumentNullException("child");
			}
			children.Add(child);
			var transaction = child as Transaction;
			if (transaction != null)
			{
				transaction.Closed += OnChildTransactionClosed;
			}
		}

        #endregion
    }
}

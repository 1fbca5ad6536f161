using System;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// Runs <see cref="DoExecute"/> as one transaction of the store's current transaction domain (or a given one):
	/// committed when it returns, rolled back when it throws.
	/// </summary>
	public abstract class CommandBase : ICommand
	{
		protected CommandBase(IObjectStore objectStore)
		{
			this.ObjectStore = objectStore;
		}

		public IObjectStore ObjectStore { get; }

		public abstract string CommandName { get; }

		public virtual string CommandDescription => this.CommandName;

		public virtual void Execute()
		{
			this.Execute(this.ObjectStore?.CurrentTransactionDomain);
		}

		/// <summary>Runs <see cref="DoExecute"/> as one transaction of the given domain (without one when it is null).</summary>
		public void Execute(ITransactionDomain domain)
		{
			if (domain == null)
			{
				this.DoExecute();
				return;
			}

			var transaction = domain.StartTransaction(this.CommandName);
			try
			{
				this.DoExecute();
			}
			catch
			{
				domain.RollbackTransaction();
				throw;
			}

			domain.CommitTransaction();
			this.Committed(transaction);
		}

		public virtual void Committed(ITransaction transaction)
		{
		}

		protected abstract void DoExecute();
	}
}

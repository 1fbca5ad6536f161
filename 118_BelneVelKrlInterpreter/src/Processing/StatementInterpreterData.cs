/*
 * Pairs an interpreter step with its context and lets listeners learn when that pairing ends.
 * Disposing drops both references and raises Disposed.
 */
namespace BelneVel.KrlInterpreter.Processing
{
	using System;

	using BelneVel.Krl2.Contracts;
	using BelneVel.Krl2.ObjectModel;
	using BelneVel.KrlInterpreter.Processing;
	using BelneVel.KrlInterpreter.Processing.Evaluators;
	using BelneVel.KrlInterpreter.Processing.Statements;
	using BelneVel.KrlInterpreter.Processing.SystemCalls;
	using BelneVel.KrlInterpreter.Stacks;

	internal class StatementInterpreterData : IStatementInterpreterData
	{
		private bool disposed;

		public IMutableInterpreterStep Step { get; private set; }

		public IInterpreterContext Context { get; private set; }

		public event EventHandler Disposed;

		public StatementInterpreterData(IMutableInterpreterStep step, IInterpreterContext context)
		{
			this.Step = step ?? throw new ArgumentNullException(nameof(step));
			this.Context = context ?? throw new ArgumentNullException(nameof(context));
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposed fires only on the first Dispose() call, after Step and Context are already
		/// null, so handlers cannot read them through this object. Later calls only reassign the
		/// flag.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					this.Step = null;
					this.Context = null;

					this.Disposed?.Invoke(this, EventArgs.Empty);
				}
			}

			this.disposed = true;
		}

	}

}

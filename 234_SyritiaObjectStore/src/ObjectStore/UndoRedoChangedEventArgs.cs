using System;
using System.Collections.Generic;

namespace Syritia.ObjectStore
{
	/// <summary>
	/// The undo history of a transaction domain after it changed: the names of the transactions that can
	/// be undone, oldest first.
	/// </summary>
	public class UndoRedoChangedEventArgs : EventArgs
	{
		private readonly IList<string> history;

		public UndoRedoChangedEventArgs(IList<string> history)
		{
			this.history = history ?? new List<string>();
		}

		/// <summary>The number of transactions that can be undone.</summary>
		public int Count => this.history.Count;

		public IList<string> GetHistory()
		{
			return new List<string>(this.history);
		}
	}
}

/*
 * Holds one named transaction's recorded steps, each a pair of an undo action (Key) and a redo
 * action (Value), and replays them backwards to undo or forwards to redo.
 */
using System;
using System.Collections.Generic;
using Syritia.ObjectStore;

namespace Syritia.Internal.ObjectStore.Model
{
	/// <summary>
	/// The undo and redo steps of one named group of changes.
	/// </summary>
	internal class Transaction : ITransaction
	{
		internal Transaction(string name, ITransactionDomain domain)
		{
			this.Name = name;
			this.Domain = domain;
		}

		public string Name { get; }

		public ITransactionDomain Domain { get; }

		internal List<KeyValuePair<Action, Action>> Steps { get; } = new List<KeyValuePair<Action, Action>>();

		internal HashSet<AutomationObject> Mementos { get; } = new HashSet<AutomationObject>();

		internal void Undo()
		{
			// Runs the undo halves last step first, so with steps s1, s2, s3 it calls s3, s2, s1
			// and each undo meets the state its own step left behind.
			for (var i = this.Steps.Count - 1; i >= 0; i--)
			{
				this.Steps[i].Key();
			}
		}

		internal void Redo()
		{
			foreach (var step in this.Steps)
			{
				step.Value();
			}
		}
	}
}

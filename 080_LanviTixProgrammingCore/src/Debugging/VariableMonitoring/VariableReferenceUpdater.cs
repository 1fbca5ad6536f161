/*
 * Shares one controller variable monitor among every VariableReference watching the same variable.
 * It copies the monitor's error, value and state into each reference once when that reference is
 * added and again whenever the monitor raises Changed. The updater owns the monitor: disposing the
 * updater unsubscribes from it and disposes it.
 */
using System;
using System.Collections.Generic;

namespace LanviTix.ProgrammingCore.Debugging.VariableMonitoring
{
	internal class VariableReferenceUpdater : IDisposable
	{
		private readonly List<VariableReference> variableReferences;
		private bool disposed;

		public VariableReferenceUpdater(BelneVel.KrlController.Core.Memory.IVariableMonitor variableMonitor)
		{
			VariableMonitor = variableMonitor ?? throw new ArgumentNullException(nameof(variableMonitor));
			variableReferences = new List<VariableReference>();

			VariableMonitor.Changed += OnVariableChanged;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public BelneVel.KrlController.Core.Memory.IVariableMonitor VariableMonitor { get; }

		public IReadOnlyList<VariableReference> VariableReferences => variableReferences;

		/// <summary>
		/// Pushes the monitor's current state at once, so a new reference does not wait for the
		/// next Changed. Duplicates are not rejected.
		/// </summary>
		public void Add(VariableReference variable)
		{
			variableReferences.Add(variable);
			Update(variable);
		}

		/// <summary>
		/// Removes every occurrence matched by reference. The monitor stays alive even when the
		/// list becomes empty.
		/// </summary>
		public void Remove(IVariableReference reference)
		{
			for(var i = variableReferences.Count - 1; i >= 0; i--)
			{
				if(ReferenceEquals(variableReferences[i], reference))
				{
					variableReferences.RemoveAt(i);
				}
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if(!disposed && disposing)
			{
				VariableMonitor.Changed -= OnVariableChanged;
				VariableMonitor.Dispose();
			}

			disposed = true;
		}

		private void OnVariableChanged(object sender, EventArgs e)
		{
			Update();
		}

		private void Update()
		{
			foreach(var variableReference in VariableReferences)
			{
				Update(variableReference);
			}
		}

		/// <summary>
		/// Precedence is a non-empty error message, then a null variable, then a variable whose
		/// State equals 0, and otherwise Read with the current value.
		/// </summary>
		private void Update(VariableReference variableReference)
		{
			if(!string.IsNullOrEmpty(VariableMonitor.ErrorMessage))
			{
				UpdateVariable(variableReference, VariableMonitor.ErrorMessage, VariableState.UnknownError, null);
				return;
			}

			var value = VariableMonitor.Variable;
			if(value is null)
			{
				UpdateVariable(variableReference, null, VariableState.VariableNotExists, null);
				return;
			}

			if(value.State == 0)
			{
				UpdateVariable(variableReference, null, VariableState.NotInitialized, null);
				return;
			}

			UpdateVariable(variableReference, null, VariableState.Read, value.Value);
		}

		/// <summary>
		/// Value and error are set before State, so StateChanged handlers see them. Type is
		/// recomputed last, from the new value.
		/// </summary>
		private void UpdateVariable(VariableReference variable, string errorDescription, VariableState state, object value)
		{
			variable.ErrorDescription = errorDescription;
			variable.Value = value;
			variable.State = state;
			variable.UpdateType();
		}
	}
}

using System;
using BelneVel.Krl2.Contracts;

namespace BelneVel.KrlInterpreter.Memory.Spline
{
	// There is a mechanism that replaces the original memory scope of the function or subprogram
	// (original) that is called in a spline segment with the spline segment's memory scope. This
	// causes the values in the spline memory scope to be used during the execution of a cartesian
	// spline and the values in the original scope to be used if not in a cartesian spline.
	//
	// Additionally it enables variable specific, temporary assignments of variables.
	//
	// The operator "=" is overloaded for spline temp variables and looks up the memory value in
	// the original scope if the variable is in the spline memory scope.

	/// <summary>
	/// Accessor for values assigned in a spline segment.
	/// </summary>
	/// <remarks>If a value is not assigned in a spline segment a temporary value is created if needed. Assignment via
	/// "=" at the point of use will look for the value in the original scope.</remarks>
	internal class SplineSegmentMemoryValue : IMemoryValue, IDisposable
	{
		/// <summary>
		/// Holds a segment-local copy of a variable. Writes never reach the original value; reads
		/// return the written value first, then a clone taken on first read, and otherwise the live
		/// value.
		/// </summary>
		private bool valueWasWritten;
		private object writtenValue;
		private bool valueWasCloned;
		private object clonedValue;

		public SplineSegmentMemoryValue(IMemoryValue originalMemoryValue)
		{
			this.MemoryValue = originalMemoryValue;
			valueWasWritten = false;
		}

		/// <summary>
		/// Temporaries raise no change notifications, so any subscription attempt fails loudly
		/// instead of silently never firing.
		/// </summary>
		event EventHandler IMemoryValue.Changed
		{
			add
			{
				throw new NotSupportedException("Change registration is not supported for temp memory values.");
			}
			remove
			{
				throw new NotSupportedException("Change registration is not supported for temp memory values.");
			}
		}

		public string Name
		{
			get { return this.MemoryValue.Name; }
		}

		public MemoryValueState GetState(IRequester requester)
		{
			AccessRule?.EnsureReadAccess(requester, Name, default(object));
			return MemoryValue.GetState(requester);
		}

		public object GetValue(IRequester requester)
		{
			AccessRule?.EnsureReadAccess(requester, Name, default(object));

			if (this.valueWasWritten)
			{
				return this.writtenValue;
			}

			if (this.valueWasCloned)
			{
				return this.clonedValue;
			}

			// Cloneable values are copied once so that later member edits stay local.
			// Non-cloneable values are read live on every call until written.
			var value = this.MemoryValue.GetValue(requester);
			var cloneableValue = value as ICloneable;
			if (cloneableValue != null)
			{
				this.clonedValue = cloneableValue.Clone();
				this.valueWasCloned = true;

				var structure = value as IStructure;
				if (structure != null)
				{
					((IStructure)this.clonedValue).AssignmentBehavior = structure.AssignmentBehavior;
				}
				return this.clonedValue;
			}
			return value;
		}

		public T GetValue<T>(IRequester requester)
		{
			return KrlConvert.ChangeType<T>(GetValue(requester));
		}

		/// <summary>
		/// Structure writes go into the local clone by content exchange; other values are stored as
		/// given. Either way, later reads no longer consult the original.
		/// </summary>
		public void SetValue(object value, IRequester requester)
		{
			AccessRule?.EnsureWriteAccess(requester, Name, value, default(object));

			var otherStructure = value as IStructure;
			if (otherStructure != null)
			{
				var thisStructure = (IStructure)GetValue(Requesters.System);
				Structure.ExchangeStructureContent(thisStructure, otherStructure);
				this.writtenValue = thisStructure;
			}
			else
			{
				this.writtenValue = value;
			}

			this.valueWasWritten = true;
		}

		public IKrlDeclaration Declaration => this.MemoryValue.Declaration;

		public IMemoryScope Scope => this.MemoryValue.Scope;

		public IAccessRule AccessRule => this.MemoryValue.AccessRule;

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		public IMemoryValue MemoryValue { get; }

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}

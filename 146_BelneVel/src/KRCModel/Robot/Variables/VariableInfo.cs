using BelneVel.KRLDom;
using System;

namespace BelneVel.KRCModel.Robot.Variables {
	/// <summary>
	/// Represents the information associated with a variable.
	/// Refresh has also to be defined for this instance.
	/// </summary>
	public abstract class VariableInfo : IDisposable {
		/// <summary>
		/// Set by Dispose() before Dispose(bool) runs. On the finalizer path it stays false.
		/// </summary>
		protected bool disposed;

		/// <summary>
		/// Ocurrs, when changes have been detected for variable.
		/// In this case information will be refreshed from KRC.
		/// </summary>
		public abstract event EventHandler Changed;

		/// <summary>
		/// KRL-style representation of variable.
		/// </summary>
		public abstract ADSValue ADSValue { get; set; }

		/// <summary>
		/// Name of variable.
		/// </summary>
		public abstract string Name { get; }

		/// <summary>
		/// Represents the raw value of variable as received from KCP.
		/// </summary>
		public abstract object RawValue { get; set; }

		/// <summary>
		/// Converts value to given type. Type must be handled by ConvertTo(...)-method.
		/// </summary>
		public abstract object ConvertTo(Type type, bool refresh);

		/// <summary>
		/// Refreshes value of variable with KCP information from related object.
		/// </summary>
		public abstract VariableInfo Refresh();

		#region IDisposable Member

		/// <summary>
		/// Receives false from the finalizer, where other managed objects must not be touched.
		/// </summary>
		protected abstract void Dispose(bool disposing);

		#endregion IDisposable Member

		~VariableInfo() {
			this.Dispose(false);
		}

		#region Methods

		/// <summary>
		/// Converts value to <paramref name="type"/>, if the correct <see cref="ConvertTo(Type, bool)"/> method exists.
		/// </summary>
		public object ConvertTo(Type type) {
			// Uses the cached value without refreshing.
			return this.ConvertTo(type, false);
		}

		/// <summary>
		/// Returns value as <see cref="bool"/>.
		/// </summary>
		public bool ConvertToBoolean(bool refresh) {
			// The cast throws InvalidCastException if the subclass conversion returns a different
			// type.
			return (bool)this.ConvertTo(typeof(bool), refresh);
		}

		/// <summary>
		/// Returns value as <see cref="double"/>.
		/// </summary>
		public double ConvertToDouble(bool refresh) {
			return (double)this.ConvertTo(typeof(double), refresh);
		}

		/// <summary>
		/// Returns value as <see cref="int"/>.
		/// </summary>
		public int ConvertToInt32(bool refresh) {
			return (int)this.ConvertTo(typeof(int), refresh);
		}

		/// <summary>
		/// Returns value as <see cref="string"/>.
		/// KCP returns strings with lag quotation marks, which are removed by this function.
		/// </summary>
		public string ConvertToString(bool refresh) {
			// Strips spaces and double quotes from both ends, so "\"ROB1\" " becomes ROB1. A null
			// conversion result throws.
			return ((string)this.ConvertTo(typeof(string), refresh)).Trim(' ', '"');
		}

		/// <summary>
		/// Frees associated resources of instance.
		/// Override Dispose(bool) instead of this method in subclasses.
		/// </summary>
		public void Dispose() {
			if (this.disposed) {
				return;
			}
			// Marked before cleanup, so a second call returns immediately.
			this.disposed = true;
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion Methods
	} // VariableInfo
} // namespace BelneVel.KRCModel.Robot.Variables

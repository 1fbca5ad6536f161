using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// This class defines an operand that may be written to
	/// (either on of the outputs or a merker).
	/// </summary>
	public abstract class WritableOperand : ElementOperand
	{
		/// <summary>
		/// Write a value to the signal 
		/// </summary>
		/// <param name="callbackSet">The operand set number to use for callbacks</param>
		/// <param name="newValue">The new value</param>
		public abstract void WriteValue(int callbackSet,int newValue);

		/// <summary>
		/// The class constructor
		/// </summary>
		/// <param name="indexNumber">Index value for this element</param>
		public WritableOperand(ushort indexNumber)
			: base(indexNumber)
		{}

		/// <summary>
		/// Write the value of this operand
		/// </summary>
		/// <param name="callbackSet">The callback set number to use</param>
		/// <param name="newValue">The new signal value</param>
		/// <param name="writeCallbacks">Reference to an ArrayList callback array</param>
		protected void WriteValue
			(
			int callbackSet,
			int newValue,
			ArrayList writeCallbacks
			)
		{
			// An unregistered or null-padded set makes the write a silent no-op; a negative set
			// throws from the indexer.
			if (callbackSet<writeCallbacks.Count 
				&& writeCallbacks[callbackSet]!=null)
				((WriteOperandDelegate)writeCallbacks[callbackSet])
					(this,newValue);

			// The delegate receives the operand itself, so it can read Index and the concrete
			// type.
			return;
		}

		/// <summary>
		/// Set the WriteOperand callback
		/// </summary>
		/// <param name="callback">The callback function to call</param>
		/// <param name="callbackSet">A number defining the set to 
		/// use for callbacks</param>
		/// <param name="writeCallbacks">An arraylist with callback functions</param>
		protected static void SetWriteOperandCallback
			(
			WriteOperandDelegate callback,
			int callbackSet,
			ArrayList writeCallbacks
			)
		{
			// Enlarge array if necessary
			if (callbackSet>=writeCallbacks.Count)
			{
				// Pads with nulls up to and including callbackSet, as in the read registration.
				for (int i=writeCallbacks.Count;i<=callbackSet;i++)
					writeCallbacks.Add(null);
			}

			// Assign value
			writeCallbacks[callbackSet]=callback;

			// Registering again replaces the callback for that set; null clears it.
			return;
		}
	}
}

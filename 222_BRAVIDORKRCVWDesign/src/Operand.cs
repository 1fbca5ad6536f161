using System;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
{
	/// <summary>
	/// Operand is a base class that defines the possible types of operands
	/// </summary>
	public abstract class Operand : ExpressionToken
	{
		/// <summary>
		/// Return the value of the operand (in an Expression context)
		/// </summary>
		/// <param name="callbackSet">The operand set number to use for callbacks</param>
		/// <returns>The value for this token.</returns>
		public abstract override int ReadValue(int callbackSet);

		/// <summary>
		/// The class constructor
		/// </summary>
		public Operand()
		{}

		/// <summary>
		/// Read the value of this operand
		/// </summary>
		/// <param name="callbackSet">The callback set number to use</param>
		/// <param name="readCallbacks">Reference to an ArrayList callback array</param>
		/// <returns></returns>
		protected int ReadValue
			(
			int callbackSet,
			ArrayList readCallbacks
			)
		{
			// Sets never registered read as 0, the same value an unregistered slot inside the list
			// gives.
			if (callbackSet < readCallbacks.Count)
			{
				// A slot can be null when a higher set number was registered first, because the
				// list is padded with nulls.
				if (readCallbacks[callbackSet]!=null)
					return
						((ReadOperandDelegate)readCallbacks[callbackSet])
						(this);
				else
					return 0;
			}

			// A negative callbackSet passes the bounds check and makes the indexer throw
			// ArgumentOutOfRangeException.
			return 0;
		}

		/// <summary>
		/// Set the ReadOperand callback
		/// </summary>
		/// <param name="callback">The callback function to call</param>
		/// <param name="callbackSet">A number defining the set to 
		/// use for callbacks</param>
		/// <param name="readCallbacks">An arraylist with callback functions</param>
		protected static void SetReadOperandCallback
			(
			ReadOperandDelegate callback,
			int callbackSet,
			ArrayList readCallbacks
			)
		{
			// Enlarge array if necessary
			if (callbackSet>=readCallbacks.Count)
			{
				// Pads with nulls up to and including callbackSet. Example: with Count 1 and set
				// 3, this adds slots 1, 2 and 3.
				for (int i=readCallbacks.Count;i<=callbackSet;i++)
					readCallbacks.Add(null);
			}

			// Assign value
			readCallbacks[callbackSet]=callback;

			// Registering again replaces the previous callback for that set; passing null removes
			// it.
			return;
		}
	}
}

using System.Collections.Specialized;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines an external axis operand.
	/// </summary>
	public class ExternalAxis : ElementOperand
		{
		/// <summary>
		/// The maximum axis number that can be used with the external axis operand.
		/// </summary>
		public const int MaxIndex = 6;

		/// <summary>
		/// Creates a new operator equal to the number of axes on the external axis.
		/// </summary>
		public ExternalAxis(byte axisNumber) : base (axisNumber)
			{
			// The range is 1..6, the same as Axis, but the error names "External Axis Number". The
			// base constructor has already run with the unchecked value.
			if (axisNumber < 1 || axisNumber > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("External Axis Number");
				scErr.Add(axisNumber.ToString());
				scErr.Add("1");
				scErr.Add(MaxIndex.ToString());
				throw new VWProgramException(VWProgramError.XXOutOfRange, scErr);
				}
			}


		// Arraylist to Hold Read Callbacks.
		private static ArrayList MyReadCallbacks = new ArrayList(2);

		/// <summary>
		/// Sets the read callback for the given callback set.  
		/// </summary>
		/// <param name="callback">The callback to the method.</param>
		/// <param name="callbackSet">The number of the callback set.</param>
		public static void SetReadOperandCallback (ReadOperandDelegate callback, int callbackSet)
			{
			// The list is separate from the one in Axis, so each class needs its own registration
			// per set.
			Operand.SetReadOperandCallback (callback, callbackSet, MyReadCallbacks);
			}

		/// <summary>
		/// Reads the value through the callback of the given set. 
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// Resolves the value through the read callback of this class for the set.
			return ReadValue (callbackSet, MyReadCallbacks);
			}
		}
		
	}

using System.Collections.Specialized;
using System.Collections;
using System.Globalization;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a specific instance of a digital output operator.
	/// </summary>
	public class DigitalOutput : WritableOperand
		{
		/// <summary>
		/// The maximum index that can be used with the digital output operator.
		/// </summary>
		public const int MaxIndex = 8192;
		
		
		/// <summary>
		/// Creates a new operator equal to the indexed digital output.
		/// </summary>
		public DigitalOutput(ushort outputNumber) : base (outputNumber)
			{
			// The range is 1..8192 and the error is InvalidXXIndex rather than XXOutOfRange.
			// Numbers are formatted with the invariant culture so the message does not depend on
			// locale.
			if (outputNumber < 1 || outputNumber > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Output");
				scErr.Add(outputNumber.ToString(CultureInfo.InvariantCulture));
				scErr.Add("1");
				scErr.Add(MaxIndex.ToString(CultureInfo.InvariantCulture));
				throw new VWProgramException(VWProgramError.InvalidXXIndex, scErr);
				}
			}

		// Arraylist to Hold Read Callbacks.
		private static readonly ArrayList MyReadCallbacks = new ArrayList(2);

		/// <summary>
		/// Sets the read callback for the given callback set.  
		/// </summary>
		/// <param name="callback">The callback to the method.</param>
		/// <param name="callbackSet">The number of the callback set.</param>
		public static void SetReadOperandCallback (ReadOperandDelegate callback, int callbackSet)
			{
			// Read and write callbacks are kept in separate lists, so each must be registered on
			// its own.
			Operand.SetReadOperandCallback (callback, callbackSet, MyReadCallbacks);
			}

		// Arraylist to Hold Write Callbacks.
		private static readonly ArrayList MyWriteCallbacks = new ArrayList(2);

		/// <summary>
		/// Sets the write callback for the given callback set.  
		/// </summary>
		/// <param name="callback">The callback to the method.</param>
		/// <param name="callbackSet">The number of the callback set.</param>
		public static void SetWriteOperandCallback (WriteOperandDelegate callback, int callbackSet)
			{
			// Without a write callback for the set, writes from assignments go to whatever
			// WritableOperand does in that case.
			WritableOperand.SetWriteOperandCallback (callback, callbackSet, MyWriteCallbacks);
			}

		/// <summary>
		/// Reads the value through the callback of the given set. 
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// Reads through this class's read list only.
			return ReadValue (callbackSet, MyReadCallbacks);
			}

		/// <summary>
		/// Writes the value through the callback of the given set. 
		/// </summary>
		public override void WriteValue (int callbackSet, int newValue)
			{
			// Passes the value through unchanged; any boolean-to-int meaning is left to the
			// callback.
			WriteValue (callbackSet, newValue, MyWriteCallbacks);
			}
		}
		
	}

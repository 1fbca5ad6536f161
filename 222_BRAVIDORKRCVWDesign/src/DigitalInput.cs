using System.Collections.Specialized;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a specific instance of a digital input operator.
	/// </summary>
	public class DigitalInput : ElementOperand
		{
		/// <summary>
		/// The maximum index that can be used with the digital input index.
		/// </summary>
		public const int MaxIndex = 8192;

		/// <summary>
		/// Creates a new operator equal to the indexed digital input.
		/// </summary>
		public DigitalInput(ushort inputNumber) : base (inputNumber)
			{
			// Same 1..8192 range as DigitalOutput, but numbers use the current culture formatting.
			// Inputs are read-only, so there are no write callbacks.
			if (inputNumber < 1 || inputNumber > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Input");
				scErr.Add(inputNumber.ToString());
				scErr.Add("1");
				scErr.Add(MaxIndex.ToString());
				throw new VWProgramException(VWProgramError.InvalidXXIndex, scErr);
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
			// This list is separate from the one in DigitalOutput.
			Operand.SetReadOperandCallback (callback, callbackSet, MyReadCallbacks);
			}

		/// <summary>
		/// Reads the value through the callback of the given set. 
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// Resolves the input's value through the callback of the set.
			return ReadValue (callbackSet, MyReadCallbacks);
			}
		}
		
	}

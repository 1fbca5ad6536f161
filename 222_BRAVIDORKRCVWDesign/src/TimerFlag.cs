using System.Collections.Specialized;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a specific instance of a timer flag operator.
	/// </summary>
	public class TimerFlag : ElementOperand
		{
		/// <summary>
		/// The maximum index that can be used with the timer flag operator.
		/// </summary>
		public const int MaxIndex = 60;


		/// <summary>
		/// Creates a new operator equal to the indexed timer flag.
		/// </summary>
		public TimerFlag(ushort timerFlagNumber) : base (timerFlagNumber)
			{
			// Timer flags are limited to 1..60 and are read-only operands.
			if (timerFlagNumber < 1 || timerFlagNumber > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Timer Flag");
				scErr.Add(timerFlagNumber.ToString());
				scErr.Add("1");
				scErr.Add(MaxIndex.ToString());
				throw new VWProgramException(VWProgramError.InvalidXXIndex, scErr);
				}
			}


		#region Static Callback Interface

		// Arraylist to Hold Read Callbacks.
		private static ArrayList MyReadCallbacks = new ArrayList(2);

		/// <summary>
		/// Sets the read callback for the given callback set.  
		/// </summary>
		/// <param name="callback">The callback to the method.</param>
		/// <param name="callbackSet">The number of the callback set.</param>
		public static void SetReadOperandCallback (ReadOperandDelegate callback, int callbackSet)
			{
			// Only a read path exists, so timer flags cannot be assignment targets.
			Operand.SetReadOperandCallback (callback, callbackSet, MyReadCallbacks);
			}

		/// <summary>
		/// Reads the value through the callback of the given set. 
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// Reads through the timer flag list for the set.
			return ReadValue (callbackSet, MyReadCallbacks);
			}

		#endregion

		}
		
	}

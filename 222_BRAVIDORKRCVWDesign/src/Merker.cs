using System.Collections.Specialized;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a specific instance of a merker operator.
	/// </summary>
	public class Merker : WritableOperand
		{
		/// <summary>
		/// The maximum index that can be used with the merker operator.
		/// </summary>
		public const int MaxIndex = 250;


		/// <summary>
		/// Creates a new operator equal to the indexed merker.
		/// </summary>
		public Merker(ushort merkerNumber) : base (merkerNumber)
			{
			// Merkers are limited to 1..250.
			if (merkerNumber < 1 || merkerNumber > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Merker");
				scErr.Add(merkerNumber.ToString());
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
			// Merker keeps its own read list, separate from Flag even though the interface is the
			// same.
			Operand.SetReadOperandCallback (callback, callbackSet, MyReadCallbacks);
			}

		// Arraylist to Hold Write Callbacks.
		private static ArrayList MyWriteCallbacks = new ArrayList(2);

		/// <summary>
		/// Sets the write callback for the given callback set.  
		/// </summary>
		/// <param name="callback">The callback to the method.</param>
		/// <param name="callbackSet">The number of the callback set.</param>
		public static void SetWriteOperandCallback (WriteOperandDelegate callback, int callbackSet)
			{
			// Writes need their own registration. BooleanTriggeredAssignment rejects Merker
			// targets, but BooleanAssignment accepts them.
			WritableOperand.SetWriteOperandCallback (callback, callbackSet, MyWriteCallbacks);
			}

		/// <summary>
		/// Reads the value through the callback of the given set. 
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// Reads through the merker read list for the set.
			return ReadValue (callbackSet, MyReadCallbacks);
			}

		/// <summary>
		/// Writes the value through the callback of the given set. 
		/// </summary>
		public override void WriteValue (int callbackSet, int newValue)
			{
			// Writes through the merker write list for the set.
			WriteValue (callbackSet, newValue, MyWriteCallbacks);
			}
		#endregion

		}
		
	}

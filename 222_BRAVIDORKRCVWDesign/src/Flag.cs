using System.Collections.Specialized;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a specific instance of a flag operator.
	/// </summary>
	public class Flag : WritableOperand
		{
		/// <summary>
		/// The maximum index that can be used with the flag operator.
		/// </summary>
		public const int MaxIndex = 1024;


		/// <summary>
		/// Creates a new operator equal to the indexed flag.
		/// </summary>
		public Flag(ushort flagNumber) : base (flagNumber)
			{
			// Flags are limited to 1..1024, and the error is InvalidXXIndex with "Flag" as the
			// item name.
			if (flagNumber < 1 || flagNumber > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Flag");
				scErr.Add(flagNumber.ToString());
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
			// Flags are writable, so reads and writes each need their own registration per set.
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
			// BooleanTriggeredAssignment and PositionFlag write flags through this list.
			WritableOperand.SetWriteOperandCallback (callback, callbackSet, MyWriteCallbacks);
			}

		/// <summary>
		/// Reads the value through the callback of the given set. 
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// Reads through the flag read list for the set.
			return ReadValue (callbackSet, MyReadCallbacks);
			}

		/// <summary>
		/// Writes the value through the callback of the given set. 
		/// </summary>
		public override void WriteValue (int callbackSet, int newValue)
			{
			// Writes through the flag write list for the set.
			WriteValue (callbackSet, newValue, MyWriteCallbacks);
			}
		#endregion

		}
		
	}

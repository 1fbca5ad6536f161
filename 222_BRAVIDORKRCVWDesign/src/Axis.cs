using System.Collections.Specialized;
using System.Collections;

namespace BRAVIDOR.KRC.VW.Design
	{
	/// <summary>
	/// Defines a robot axis operand.
	/// </summary>
	public class Axis : ElementOperand
		{
		/// <summary>
		/// The maximum axis number that can be used with the axis operand.
		/// </summary>
		public const int MaxIndex = 6;

		/// <summary>
		/// Creates a new operator equal to the number of axes in the robot.
		/// </summary>
		public Axis(byte axisNumber) : base (axisNumber)
			{
			// The lower bound of 1 is hard-coded in both the test and the error text, while the
			// upper bound comes from MaxIndex. Because the base constructor runs first, it sees
			// the unchecked number.
			if (axisNumber < 1 || axisNumber > MaxIndex)
				{
				StringCollection scErr = new StringCollection();
				scErr.Add("Axis Number");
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
			// The read callbacks are static per class, so registering here affects every Axis node
			// in the set.
			Operand.SetReadOperandCallback (callback, callbackSet, MyReadCallbacks);
			}

		/// <summary>
		/// Reads the value through the callback of the given set. 
		/// </summary>
		public override int ReadValue(int callbackSet)
			{
			// Reads through the callback registered for this set; Axis is read-only, so it offers
			// no write path.
			return ReadValue (callbackSet, MyReadCallbacks);
			}
		}
		
	}
